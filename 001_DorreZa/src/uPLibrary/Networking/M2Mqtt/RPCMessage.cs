namespace uPLibrary.Networking.M2Mqtt
{
    
    /// <summary>
    /// The MQTT client talks to the network only through this channel. Swapping the implementation,
    /// for example between plain TCP and TLS, leaves the client code unchanged.
    /// </summary>
    public interface IMqttNetworkChannel
    {
        /// <summary>
        /// A reader can poll this and call Receive only when it is true, so the read loop does not
        /// block.
        /// </summary>
        bool DataAvailable { get; }

        /// <summary>
        /// Receive fills the given buffer and returns the number of bytes it read. Send returns the
        /// number of bytes written. Callers should use the returned count, not buffer.Length.
        /// </summary>
        int Receive(byte[] buffer);
        int Send(byte[] buffer);
        void Close();
        void Connect();
    }
}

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
