namespace uPLibrary.Networking.M2Mqtt.Messages
{
    /// <summary>
    /// Message flow 
    /// </summary>
    public enum MqttMsgFlow
    {
        /// <summary>
        /// Message to publish
        /// </summary>
        ToPublish = 0x00,

        /// <summary>
        /// Message to acknowledge
        /// </summary>
        ToAcknowledge = 0x01
    }
}
