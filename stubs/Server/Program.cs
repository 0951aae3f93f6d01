// Stand-in for the app's cloud, its MQTT broker and the home gateways, as a console program:
//   Server [--port N] [--mqtt-port N]      (0 or missing: a free port)
//          [--partner-id ID] [--partner-password PW]   (what the partner cloud's cloudinit accepts)
// prints the base URL and the settings the client reads, then serves until standard input closes or Ctrl+C.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace CloudStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            int mqttPort = 0;
            string partnerId = null, partnerPassword = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length)
                    port = int.Parse(args[++i]);
                else if (args[i] == "--mqtt-port" && i + 1 < args.Length)
                    mqttPort = int.Parse(args[++i]);
                else if (args[i] == "--partner-id" && i + 1 < args.Length)
                    partnerId = args[++i];
                else if (args[i] == "--partner-password" && i + 1 < args.Length)
                    partnerPassword = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: Server [--port N] [--mqtt-port N] [--partner-id ID] [--partner-password PW]");
                    return 2;
                }
            }

            using (CloudServer server = new CloudServer())
            {
                server.PartnerId = partnerId ?? server.PartnerId;
                server.PartnerPassword = partnerPassword ?? server.PartnerPassword;
                server.Start(port, mqttPort);
                Console.WriteLine("Cloud stand-in at " + server.BaseUrl + ", MQTT broker at " + server.MqttAddress);
                Console.WriteLine("Settings for the client:");
                foreach (KeyValuePair<string, string> setting in server.Environment)
                    Console.WriteLine("export " + setting.Key + "=" + setting.Value);
                // The memory state starts afresh each run, so the client gets a fresh data folder too.
                Console.WriteLine("export DORREZA_DATA=" + Path.Combine(Path.GetTempPath(), "dorreza-data-" + server.Port));
                Console.Out.Flush();

                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                Thread input = new Thread(() =>
                {
                    while (Console.In.ReadLine() != null)
                    {
                    }
                    stop.Set();
                });
                input.IsBackground = true;
                input.Start();
                stop.WaitOne();
            }
            return 0;
        }
    }
}
