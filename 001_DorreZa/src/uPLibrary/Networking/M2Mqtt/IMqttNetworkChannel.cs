/*
 * Byte-level channel contract: connect, send, receive into a buffer, close.
 */
namespace uPLibrary.Networking.M2Mqtt
{
    
    public interface IMqttNetworkChannel
    {
        bool DataAvailable { get; }

        int Receive(byte[] buffer);
        int Send(byte[] buffer);
        void Close();
        void Connect();
    }
}
