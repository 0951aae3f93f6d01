// Stand-in for the app's MQTT broker: an MQTTnet server on 127.0.0.1 (IPv4 only). The gateways publish their devices' state
// through it on "{gwID}/{device_childId}".
using System.Net;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Server;

namespace CloudStandIn
{
    public sealed class Broker
    {
        MqttServer server;

        public int Port { get; private set; }

        public void Start(int port)
        {
            MqttServerFactory factory = new MqttServerFactory();
            MqttServerOptions options = factory.CreateServerOptionsBuilder()
                .WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback)
                .WithDefaultEndpointBoundIPV6Address(IPAddress.None)
                .WithDefaultEndpointPort(port)
                .Build();
            server = factory.CreateMqttServer(options);
            server.StartAsync().GetAwaiter().GetResult();
            Port = port;
        }

        // Sent to the subscribed clients as coming from the broker itself.
        public Task Publish(string topic, string payload)
        {
            MqttApplicationMessage message = new MqttApplicationMessageBuilder().WithTopic(topic).WithPayload(payload).Build();
            return server.InjectApplicationMessage(new InjectedMqttApplicationMessage(message) { SenderClientId = "gateway" });
        }

        public void Stop()
        {
            if (server == null)
                return;
            server.StopAsync().GetAwaiter().GetResult();
            server.Dispose();
            server = null;
        }
    }
}
