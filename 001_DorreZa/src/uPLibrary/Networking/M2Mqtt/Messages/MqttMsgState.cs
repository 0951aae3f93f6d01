/*
 * Numbers the steps of MQTT publish, subscribe and unsubscribe exchanges from 0x00 to 0x0C. The
 * three QueuedQos values equal their QoS levels 0, 1 and 2.
 */
namespace uPLibrary.Networking.M2Mqtt.Messages
{
    /// <summary>
    /// State for published messages
    /// </summary>
    public enum MqttMsgState
    {
        QueuedQos0 = 0x00,
        QueuedQos1 = 0x01,
        QueuedQos2 = 0x02,
        WaitForPuback = 0x03,
        WaitForPubrec = 0x04,
        WaitForPubrel = 0x05,
        WaitForPubcomp = 0x06,
        SendPubrec = 0x07,
        SendPubrel = 0x08,
        SendPubcomp = 0x09,
        SendPuback = 0x0A,
        WaitForSuback = 0x0B,
        WaitForUnsuback = 0x0C
    }
}
