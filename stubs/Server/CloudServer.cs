// Stand-in for the app's cloud, its MQTT broker and the home gateways: one object holding the HTTP side (System.Net.HttpListener
// on 127.0.0.1), the broker and the state. Used by Program and, in-process, by the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace CloudStandIn
{
    public sealed partial class CloudServer : IDisposable
    {
        public readonly CloudState State;
        public readonly Routes Routes = new Routes();
        public readonly Broker Broker = new Broker();

        // The cloud's API paths: the app's own (result in STATUS), the older SDK's (AppV3, result in "status", the same header)
        // and the partner cloud's.
        static readonly string[] Servlets =
        {
            "AppProject/servlet/DesignApp", "AppProject/servlet/Version", "AppProject/servlet/Photo", "DeviceSystem/servlet/Devices",
            "AppV3/servlet/DesignApp", "AppV3/servlet/Version", "AppV3/servlet/Devices", "AppV3/servlet/Photo",
            "AMS/cloud", "OMS/cloud"
        };

        HttpListener listener;

        // Reads gateways.json beside the program.
        public CloudServer()
            : this(Path.Combine(AppContext.BaseDirectory, "gateways.json"))
        {
        }

        public CloudServer(string gatewaysFile)
        {
            State = CloudState.Load(gatewaysFile);
            foreach (string servlet in Servlets)
                Routes.Servlet(servlet);
            VersionApi.Register(this);
            AccountsApi.Register(this);
            RoomsApi.Register(this);
            DevicesApi.Register(this);
            ObnoLixApi.Register(this);
            CatalogueApi.Register(this);
            ControlApi.Register(this);
            PartnerCloud.Register(this);
        }

        public int Port { get; private set; }

        public int MqttPort
        {
            get { return Broker.Port; }
        }

        // The form the client appends its servlet paths to (WebServiceTools.WL_URL + "AppProject/servlet/...").
        public string BaseUrl
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        public string MqttAddress
        {
            get { return "127.0.0.1:" + MqttPort; }
        }

        // The settings the client reads to reach this server. DORREZA_DATA (the client's own folder) is not among them.
        public IDictionary<string, string> Environment
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "DORREZA_SERVER", BaseUrl },
                    { "VALNEREX_SERVER", BaseUrl },
                    // The partner cloud's paths start with a slash ("/AMS/cloud").
                    { "VALNEREX_CLOUD", "http://127.0.0.1:" + Port },
                    { "DORREZA_MQTT", MqttAddress }
                };
            }
        }

        // Starts HTTP on port (0: a free one) and the broker on mqttPort (0: a free one); returns the HTTP port.
        public int Start(int port, int mqttPort = 0)
        {
            Broker.Start(mqttPort == 0 ? FreePort() : mqttPort);
            Port = port == 0 ? FreePort() : port;
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            Task.Run(Accept);
            return Port;
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }
            Broker.Stop();
        }

        public void Dispose()
        {
            Stop();
        }

        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        async Task Accept()
        {
            HttpListener l = listener;
            while (l.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await l.GetContextAsync();
                }
                catch (Exception) when (!l.IsListening)
                {
                    return;
                }
                _ = Task.Run(() => Serve(context));
            }
        }

        void Serve(HttpListenerContext context)
        {
            HttpListenerRequest http = context.Request;
            MemoryStream body = new MemoryStream();
            http.InputStream.CopyTo(body);
            Request request = new Request
            {
                Method = http.HttpMethod,
                Path = Uri.UnescapeDataString(http.Url.AbsolutePath.TrimStart('/')),
                Cmd = http.Headers["cmd"],
                Type = http.Headers["Type"],
                Headers = http.Headers,
                Body = body.ToArray(),
                BaseUrl = http.Url.GetLeftPart(UriPartial.Authority) + "/"
            };

            Reply reply;
            // One request at a time changes the state.
            lock (State)
            {
                try
                {
                    reply = Routes.Dispatch(request);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("server: " + request.Path + " " + request.Cmd + "/" + request.Type + ": " + e);
                    reply = new Reply { HttpStatus = 500, Status = "500" };
                }
            }

            HttpListenerResponse response = context.Response;
            response.StatusCode = reply.HttpStatus;
            response.Headers["STATUS"] = reply.Status;
            response.ContentType = reply.ContentType;
            response.ContentLength64 = reply.Body.Length;
            response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
            response.Close();
        }
    }
}
