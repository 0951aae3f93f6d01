// Stand-in for the app's cloud (devices) and the home gateways' side of it: the device models (DesignApp cmd=equip Type=product),
// the gateways' device lists (DeviceSystem/servlet/Devices cmd=room Type=refresh) and the commands a gateway carries out
// (Type=control, the command in the body's "cmd": 59 lets the next waiting device of gateways.json join, 58 makes a device blink,
// 21 renames a device and a port, 12 sets a port). A changed device is published on MQTT as the gateway reports it:
// "{gwID}/{device_childId}", the device in the Device_childs shape.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CloudStandIn
{
    public sealed partial class CloudState
    {
        // The devices told to blink (find a device), oldest first.
        public List<Blink> Blinks = new List<Blink>();
    }

    public sealed class Blink
    {
        public string gwID;
        public string deviceID;
        public int Seconds;
    }

    public static class DevicesApi
    {
        public static void Register(CloudServer server)
        {
            CloudState state = server.State;
            // The plan shows a placed device by its type's icon "UI_" + type + "T".
            foreach (GatewayRecord gw in state.Gateways)
                foreach (DeviceRecord device in gw.device_childs.Concat(gw.waiting))
                {
                    state.ImageAssets.Add("UI_" + device.deviceType + ".png");
                    state.ImageAssets.Add("UI_" + device.deviceType + "T.png");
                }

            // The device models (catalogue.json's Goods_Device): per type its size, how it is placed (LevelType) and its products.
            server.Routes.Handle(AccountsApi.DesignApp, "equip", "product", request =>
                Reply.Json(new JsonObject { ["Goods_Device"] = state.Catalogue["Goods_Device"].DeepClone() }));

            // {"gwID": [ids]} -> {"DeviceInfo": [{gwID, device_childs}]}; 2019 for a gateway that does not exist.
            server.Routes.Handle(AccountsApi.Devices, "room", "refresh", request =>
            {
                JsonArray ids = request.Json == null ? null : request.Json["gwID"] as JsonArray;
                if (ids == null)
                    return Reply.Error(AccountsApi.EmptyParameter);
                JsonArray info = new JsonArray();
                foreach (JsonNode id in ids)
                {
                    GatewayRecord gw = state.FindGateway(id == null ? null : id.ToString());
                    if (gw == null)
                        return Reply.Error(ObnoLixApi.GatewayGone);
                    info.Add(new JsonObject { ["gwID"] = gw.gwID, ["device_childs"] = new JsonArray(gw.device_childs.Select(d => Node(gw, d)).ToArray()) });
                }
                return Reply.Json(new JsonObject { ["DeviceInfo"] = info });
            });

            server.Routes.Handle(AccountsApi.Devices, "room", "control", request =>
            {
                GatewayRecord gw = state.FindGateway(request.Field("gwID"));
                if (gw == null || gw.status != "1")
                    return Reply.Error(ObnoLixApi.GatewayGone);
                string command = request.Field("cmd");
                if (command == "59")
                {
                    if (gw.waiting.Count > 0)
                    {
                        DeviceRecord joined = gw.waiting[0];
                        gw.waiting.RemoveAt(0);
                        gw.device_childs.Add(joined);
                        Publish(server, gw, joined);
                    }
                    return Reply.Json(new JsonObject());
                }
                if (command == "12")
                {
                    string refusal = ObnoLixApi.Control(server, gw.gwID, request.Field("deviceID"), request.Field("ep"), request.Field("epData"));
                    return refusal == null ? Reply.Json(new JsonObject()) : Reply.Error(refusal);
                }
                DeviceRecord found = gw.device_childs.Find(d => d.device_childId == request.Field("deviceID"));
                if (found == null || (command != "21" && command != "58"))
                    return Reply.Error(found == null ? ObnoLixApi.NoDevice : Routes.UnknownOperation);
                if (command == "58")
                {
                    if (found.status != "1")
                        return Reply.Error(ObnoLixApi.NoDevice);
                    int seconds;
                    int.TryParse(request.Field("data"), out seconds);
                    state.Blinks.Add(new Blink { gwID = gw.gwID, deviceID = found.device_childId, Seconds = seconds });
                    return Reply.Json(new JsonObject());
                }
                found.deviceName = request.Field("name") ?? "";
                EndpointRecord endpoint = found.data.Find(e => e.ep == request.Field("ep"));
                if (endpoint != null)
                    endpoint.epName = request.Field("epName") ?? "";
                Publish(server, gw, found);
                return Reply.Json(new JsonObject());
            });
        }

        // The gateway goes offline or comes back: its devices are reported offline, or with their own state again.
        public static void SetOnline(CloudServer server, string gwID, bool online)
        {
            lock (server.State)
            {
                GatewayRecord gw = server.State.FindGateway(gwID);
                gw.status = online ? "1" : "0";
                foreach (DeviceRecord device in gw.device_childs)
                    Publish(server, gw, device);
            }
        }

        // A device as the client reads it; a device behind an offline gateway is offline.
        static JsonNode Node(GatewayRecord gw, DeviceRecord device)
        {
            JsonNode node = JsonSerializer.SerializeToNode(device);
            if (gw.status != "1")
                node["status"] = "0";
            return node;
        }

        static void Publish(CloudServer server, GatewayRecord gw, DeviceRecord device)
        {
            server.Broker.Publish(gw.gwID + "/" + device.device_childId, Node(gw, device).ToJsonString()).GetAwaiter().GetResult();
        }
    }
}
