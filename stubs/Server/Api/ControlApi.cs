// Stand-in for the home gateways' devices as the app's 3D panels drive them: the reports a device makes for the commands that
// ObnoLixApi.Apply does not model (the colour light's colour cycling, the adjustable curtains' open and close, the door lock's
// PIN), in the format ControlUtils.GetEpData decodes; and, in the model bundle, the scripts the lamp and curtain models carry
// (ControlLight, ControlCurtain), on the bundle line after a tab as the engine stand-in's AssetBundle reads them.
using System.Linq;
using System.Text.Json.Nodes;

namespace CloudStandIn
{
    public sealed partial class DeviceRecord
    {
        // A lock's PIN, from gateways.json; read only, never reported.
        public string pin { private get; set; }

        public bool Unlocks(string entered)
        {
            return !string.IsNullOrEmpty(pin) && pin == entered;
        }
    }

    public static class ControlApi
    {
        public static void Register(CloudServer server)
        {
            CloudState state = server.State;
            foreach (JsonNode rm in state.Catalogue["RM"].AsArray())
            {
                string scripts = (string)rm["TopTypename"] == "Lamp" ? "ControlLight rawValue=1"
                    : (string)rm["TopTypename"] == "Curtain" ? "ControlCurtain type=SingleX" : null;
                string model = rm["ModelFileName"] + ".prefab";
                if (scripts != null && state.ModelAssets.Remove(model))
                    state.ModelAssets.Add(model + "\t" + scripts);
            }
        }

        // The device's new report for a command, or null when the command is not one of these.
        public static string Report(DeviceRecord device, string command)
        {
            switch (device.deviceType)
            {
                // Colour cycling on ("91") or off ("90"): mode 9, the 4th digit its state.
                case "90":
                    if (command == "91" || command == "90")
                        return "090" + command[1];
                    break;
                // Open ("01..") or close ("00.."): the state byte, then the opening in percent (hex).
                case "80":
                case "81":
                    if (command.Length == 4 && command.StartsWith("01"))
                        return "0164";
                    if (command.Length == 4 && command.StartsWith("00"))
                        return "0000";
                    break;
                // "9", the PIN's length, the PIN: verified (144) or refused (145).
                case "69":
                case "70":
                    if (command.Length > 2 && command[0] == '9' && command.Length - 2 == command[1] - '0')
                        return device.Unlocks(command.Substring(2)) ? "144" : "145";
                    break;
            }
            return null;
        }
    }
}
