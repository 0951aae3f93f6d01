// Stand-in for the app's cloud (its data): what the cloud keeps, in memory for the life of the process. The home gateways and
// their child devices come from a data file (gateways.json beside the program); the downloadable bundles are listed here.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace CloudStandIn
{
    public sealed partial class CloudState
    {
        public List<GatewayRecord> Gateways = new List<GatewayRecord>();

        // The resource bundles the client downloads: a version each (the client keeps one saved copy per version) and the asset
        // names they hold.
        public int ModelVersion = 1;
        public int ImageVersion = 1;
        public SortedSet<string> ModelAssets = new SortedSet<string>();
        public SortedSet<string> ImageAssets = new SortedSet<string>();

        public static CloudState Load(string gatewaysFile)
        {
            CloudState state = new CloudState();
            GatewaysFile file = JsonSerializer.Deserialize<GatewaysFile>(File.ReadAllText(gatewaysFile));
            state.Gateways = file.gateways ?? new List<GatewayRecord>();
            // Device icons are looked up as "UI_" + a device or endpoint type, "UI_000" when the type has none.
            state.ImageAssets.Add("UI_000.png");
            foreach (GatewayRecord gw in state.Gateways)
            {
                foreach (DeviceRecord device in gw.device_childs)
                {
                    state.ImageAssets.Add("UI_" + device.deviceType + ".png");
                    foreach (EndpointRecord ep in device.data)
                        state.ImageAssets.Add("UI_" + ep.epType + ".png");
                }
            }
            return state;
        }

        public GatewayRecord FindGateway(string gwID)
        {
            return Gateways.Find(g => g.gwID == gwID);
        }

        // A bundle file as the engine stand-in reads it: the line "UnityFS", then one asset name a line.
        public static byte[] Bundle(IEnumerable<string> assets)
        {
            StringBuilder text = new StringBuilder("UnityFS\n");
            foreach (string asset in assets)
                text.Append(asset).Append('\n');
            return Encoding.UTF8.GetBytes(text.ToString());
        }
    }

    // gateways.json: { "gateways": [ GatewayRecord... ] }. Field names are the ones the client's data classes read.
    public sealed class GatewaysFile
    {
        public List<GatewayRecord> gateways { get; set; }
    }

    public sealed class GatewayRecord
    {
        public string gwID { get; set; }
        public string password { get; set; }
        public string deviceName { get; set; }
        public string deviceModel { get; set; }
        // "1" online.
        public string status { get; set; }
        public List<DeviceRecord> device_childs { get; set; } = new List<DeviceRecord>();
        // Devices in pairing mode near the gateway: the next one joins when the gateway is told to let a device join.
        public List<DeviceRecord> waiting { get; set; } = new List<DeviceRecord>();
    }

    public sealed partial class DeviceRecord
    {
        public string device_childId { get; set; }
        // A device type code of the client's ControlUtils/GwView ("11" light switch, "12" curtain, "90" touch switch, ...).
        public string deviceType { get; set; }
        // Empty: the client shows the type's name.
        public string deviceName { get; set; }
        // "1" online.
        public string status { get; set; }
        public List<EndpointRecord> data { get; set; } = new List<EndpointRecord>();
    }

    public sealed class EndpointRecord
    {
        public string ep { get; set; }
        public string epType { get; set; }
        public string epName { get; set; }
        // The endpoint's state in the device's own report format (decoded by ControlUtils.GetEpData).
        public string epData { get; set; }
        public string epStatus { get; set; }
    }
}
