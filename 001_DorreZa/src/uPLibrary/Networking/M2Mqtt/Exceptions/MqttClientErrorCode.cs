namespace uPLibrary.Networking.M2Mqtt.Exceptions
{
    /// <summary>
    /// MQTT client exception codes
    /// </summary>
    public enum MqttClientErrorCode
    {
        /// <summary>
        /// Will Topic is wrong
        /// </summary>
        WillTopicWrong = 1,

        /// <summary>
        /// Keep Alive value is wrong
        /// </summary>
        KeepAliveWrong = 2,

        /// <summary>
        /// Topic composed of only wildcard chars
        /// </summary>
        TopicWildcard,

        /// <summary>
        /// Topic length is exceeding max topic length (65535)
        /// </summary>
        TopicLength,

        /// <summary>
        /// QoS level not allowed
        /// </summary>
        QosNotAllowed,

        /// <summary>
        /// Topics' list is empty
        /// </summary>
        TopicsEmpty,

        /// <summary>
        /// QoSLevels'list is empty
        /// </summary>
        QosLevelsEmpty,

        /// <summary>
        /// Topics and QosLevels aren't matching
        /// </summary>
        TopicsQosLevelsNotMatch,

        /// <summary>
        /// Invalid message (wrong decoding, broker not conformed to protocol)
        /// </summary>
        WrongBrokerMessage,

        /// <summary>
        /// Wrong message id
        /// </summary>
        WrongMessageId
    }
}
