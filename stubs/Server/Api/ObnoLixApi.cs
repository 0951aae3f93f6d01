// Stand-in for the older SDK's cloud API (AppV3/servlet/DesignApp, Version, Devices, Photo): the same accounts, bindings, rooms
// (the SDK's scenes), catalogue (catalogue.json) and gateways as the app's own API, in the shapes of the SDK's structs. The operation is in the `cmd`
// and `type`/`Type` headers, a refusal in the `status` header; Binding, unbind and control answer {"status": code} with the header 0
// instead, as the SDK reads that field and throws on a reply that is not JSON. Also the devices' reports: the history, and the
// gateway publishing a changed device on MQTT.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CloudStandIn
{
    public sealed partial class CloudState
    {
        // The devices' reports, oldest first.
        public List<HistoryRecord> History = new List<HistoryRecord>();
        // Head portraits by roleId.
        public Dictionary<int, byte[]> HeadPortraits = new Dictionary<int, byte[]>();
        // catalogue.json beside the program, in the app's reply shapes: furniture tops (HRM_FA), furniture (RM) and device
        // models (Goods_Device, one entry per type with its products in SkinGoods).
        public JsonObject Catalogue = new JsonObject { ["HRM_FA"] = new JsonArray(), ["RM"] = new JsonArray(), ["Goods_Device"] = new JsonArray() };
    }

    public sealed class HistoryRecord
    {
        public string gwId { get; set; }
        public string deviceId { get; set; }
        public string Data { get; set; }
        public string Time { get; set; }
    }

    public static class ObnoLixApi
    {
        public const string DesignApp = "AppV3/servlet/DesignApp";
        public const string Version = "AppV3/servlet/Version";
        public const string Devices = "AppV3/servlet/Devices";
        public const string Photo = "AppV3/servlet/Photo";
        public const string HeadFolder = "resources/Head/";

        // Refusals, as the SDK's Error_Status reads them.
        public const string GatewayGone = "2019";
        public const string NoDevice = "2105";
        const string NoScene = "201";
        const string SceneMissing = "202";
        const string NoHistory = "401";

        public static void Register(CloudServer server)
        {
            CloudState state = server.State;

            // The app's own: {IdName, IdPassword, Email, Del} -> {"Status": "1", "roleId"}; login adds the account's scenes.
            Same(server, "room", "registered", null);
            Same(server, "room", "login", (request, body) =>
                body["ROOM_LOGIN"] = Scenes(state, request, state.FindAccount(request.Field("IdName"))));

            server.Routes.Handle(DesignApp, "room", "Binding", request =>
            {
                Account account = state.FindAccount(request.Field("IdName") ?? "");
                string gwID = request.Field("deviceId");
                string refusal = account == null ? AccountsApi.UnknownUser
                    : state.Bind(account, gwID, request.Field("devicePassword"), request.Field("houseName"));
                if (refusal == null)
                    account.FindBinding(gwID).roomName = request.Field("roomName") ?? "";
                return Status(refusal ?? "0");
            });

            server.Routes.Handle(DesignApp, "room", "unbind", request =>
            {
                Account account = state.FindAccount(request.Field("IdName") ?? "");
                Binding binding = account == null ? null : account.FindBinding(request.Field("deviceId"));
                if (binding == null)
                    return Status(account == null ? AccountsApi.UnknownUser : AccountsApi.GatewayNotBound);
                account.Bindings.Remove(binding);
                return Status("0");
            });

            server.Routes.Handle(DesignApp, "room", "gwidpassword", request =>
            {
                Account account = state.FindAccount(request.Field("IdName") ?? "");
                if (account == null)
                    return Reply.Error(AccountsApi.NoGatewayInfo);
                return Reply.Json(new JsonObject { ["IdName"] = account.IdName, ["Device"] = AccountsApi.Gateways(state, account, true) });
            });

            // A scene is a room of the account, found by its name; the SDK's object is kept whole as the room's data.
            server.Routes.Handle(DesignApp, "binary", "ResolveUp", request =>
            {
                Account account = state.FindAccount(request.Field("IdName") ?? "");
                if (account == null)
                    return Reply.Error(AccountsApi.UnknownUser);
                RoomRecord room = Scene(state, account, request.Field("ScenesName"));
                if (room == null)
                {
                    room = new RoomRecord { roleId = account.roleId, sceneId = state.NextSceneId++, ScenesName = request.Field("ScenesName") };
                    state.Rooms.Add(room);
                }
                room.EveryData = request.Text;
                room.Time = Now();
                return Reply.Json(new JsonObject { ["sceneId"] = room.sceneId });
            });

            server.Routes.Handle(DesignApp, "binary", "ResolveDown", request =>
            {
                RoomRecord room = Scene(state, state.FindAccount(request.Field("IdName") ?? ""), request.Field("ScenesName"));
                return room == null || room.EveryData == null ? Reply.Error(SceneMissing) : Reply.Json(JsonNode.Parse(room.EveryData));
            });

            server.Routes.Handle(DesignApp, "binary", "ResolveDel", request =>
            {
                RoomRecord room = Scene(state, state.FindAccount(request.Field("IdName") ?? ""), request.Field("ScenesName"));
                if (room == null)
                    return Reply.Error(NoScene);
                state.Rooms.Remove(room);
                return Reply.Json(new JsonObject());
            });

            // A scene's plan picture or the account's head portrait: the body is the picture, the rest in headers; the reply is its
            // address as text.
            foreach (string type in new[] { "ScenesMap", "HeadPortrait" })
                server.Routes.Handle(Photo, "upmap", type, request =>
                {
                    Account account = state.FindAccount(request.Headers["IdName"] ?? "");
                    if (account == null)
                        return Reply.Error(AccountsApi.UnknownUser);
                    string url = request.BaseUrl + HeadFolder + account.roleId + ".png";
                    if (request.Type == "HeadPortrait")
                    {
                        state.HeadPortraits[account.roleId] = request.Body;
                        account.HeadPortrait = url;
                    }
                    else
                    {
                        RoomRecord room = Scene(state, account, request.Headers["Scenes"]);
                        if (room == null)
                            return Reply.Error(NoScene);
                        room.Map = request.Body;
                        url = request.BaseUrl + RoomsApi.MapFolder + room.sceneId + ".png";
                    }
                    return Reply.Bytes(Encoding.UTF8.GetBytes(url), "text/plain; charset=utf-8");
                });

            server.Routes.HandlePrefix(HeadFolder, request =>
            {
                byte[] picture;
                int roleId;
                string file = request.Path.Substring(HeadFolder.Length);
                if (!file.EndsWith(".png") || !int.TryParse(file.Substring(0, file.Length - 4), out roleId) || !state.HeadPortraits.TryGetValue(roleId, out picture))
                    return Reply.NotFound();
                return Reply.Bytes(picture, "image/png");
            });

            // The catalogue: preset plan pages (the app's own), furniture tops, the furniture of one top, device models of one type.
            string catalogue = Path.Combine(AppContext.BaseDirectory, "catalogue.json");
            if (File.Exists(catalogue))
                state.Catalogue = JsonNode.Parse(File.ReadAllText(catalogue)).AsObject();
            foreach (JsonNode rm in state.Catalogue["RM"].AsArray())
                state.ModelAssets.Add(rm["ModelFileName"] + ".prefab");
            foreach (JsonNode skin in state.Catalogue["Goods_Device"].AsArray().SelectMany(t => t["SkinGoods"].AsArray()))
            {
                state.ModelAssets.Add(skin["ModelFileName"] + ".prefab");
                state.ImageAssets.Add(skin["ImageFileName"] + ".png");
            }
            Same(server, "cmm", "pt", null);
            server.Routes.Handle(DesignApp, "cmm", "hrm", request => Reply.Json(new JsonObject { ["HRM_FA"] = state.Catalogue["HRM_FA"].DeepClone() }));
            server.Routes.Handle(DesignApp, "cmm", "DW", request => Reply.Json(new JsonObject
            {
                ["RM"] = new JsonArray(state.Catalogue["RM"].AsArray().Where(rm => (string)rm["TopName"] == request.Field("name")).Select(rm => rm.DeepClone()).ToArray())
            }));
            server.Routes.Handle(DesignApp, "equip", "product", request =>
            {
                JsonArray goods = new JsonArray();
                foreach (JsonNode type in state.Catalogue["Goods_Device"].AsArray().Where(t => (string)t["Type"] == request.Field("Type")))
                    foreach (JsonNode skin in type["SkinGoods"].AsArray())
                        goods.Add(new JsonObject
                        {
                            ["type"] = (string)type["Type"],
                            ["TypeName"] = (string)type["TypeName"],
                            ["ProductName"] = (string)skin["ProductName"],
                            ["ModelFileName"] = (string)skin["ModelFileName"],
                            ["ImageFileName"] = (string)skin["ImageFileName"],
                            ["ProductModel"] = (string)skin["PriductModel"],
                            ["Brand"] = (string)skin["Brand"],
                            ["Features"] = (string)skin["Features"],
                            ["TechnicalParameters"] = (string)skin["TechnicalParameters"]
                        });
                return Reply.Json(new JsonObject { ["Goods_Device"] = goods });
            });

            // A bundle's version by its name ("ALLModelAndroid", "ALLImageAndroid"); the bundles are the app's own downloads.
            server.Routes.Handle(Version, null, null, request =>
            {
                string name = request.Field("assetbundle") ?? "";
                int version = name.StartsWith("ALLModel") ? state.ModelVersion : name.StartsWith("ALLImage") ? state.ImageVersion : 0;
                if (version == 0)
                    return Reply.Error(Routes.UnknownOperation);
                return Reply.Json(new JsonObject { ["assetbundle"] = name, ["version"] = version.ToString() });
            });

            server.Routes.Handle(Devices, "room", "control", request =>
            {
                if (request.Field("cmd") != "12")
                    return Status(Routes.UnknownOperation);
                return Status(Control(server, request.Field("gwID"), request.Field("devID"), request.Field("ep"), request.Field("epData")) ?? "0");
            });

            server.Routes.Handle(Devices, "room", "refresh", request =>
            {
                GatewayRecord gw = state.FindGateway(request.Field("gwID"));
                if (gw == null)
                    return Reply.Error(GatewayGone);
                return Reply.Json(new JsonObject { ["gwID"] = gw.gwID, ["device_childs"] = JsonSerializer.SerializeToNode(gw.device_childs) });
            });

            // A device's reports: all of them, or the last ten.
            server.Routes.Handle(Devices, "HistoryData", "GetData", request => History(state, request, int.MaxValue));
            server.Routes.Handle(Devices, "HistoryData", "GetDatas", request => History(state, request, 10));
        }

        // Sets an endpoint of a device as a control does; null, or the refusal when the gateway or device is missing or offline.
        public static string Control(CloudServer server, string gwID, string devID, string ep, string epData)
        {
            GatewayRecord gw = server.State.FindGateway(gwID);
            if (gw == null || gw.status != "1")
                return GatewayGone;
            DeviceRecord device = gw.device_childs.Find(d => d.device_childId == devID);
            EndpointRecord endpoint = device == null ? null : device.data.Find(e => e.ep == ep);
            if (endpoint == null || device.status != "1")
                return NoDevice;
            endpoint.epData = ControlApi.Report(device, epData) ?? Apply(device.deviceType, endpoint.epData, epData);
            Report(server, gw, device);
            return null;
        }

        // The device's report after a command, in the format its readers decode (ControlUtils.GetEpData, the panels' SetControl):
        // the colour light (90) takes "1" + RGBA as decimal triples and reports "01" + hex, both lights take "2" + a decimal
        // brightness (0-255), the tunable white (91) "1" + a decimal colour temperature (0-500) and reports "03" + hex temperature
        // (4 digits) + hex brightness. Any other device reports the command as it came.
        public static string Apply(string type, string report, string command)
        {
            int value = 0;
            bool number = command.Length == 4 && int.TryParse(command.Substring(1), out value);
            bool tunable = report.Length == 8 && report.StartsWith("03");
            if (type == "90" && command.Length == 13 && command[0] == '1' && command.All(char.IsDigit))
                return "01" + string.Concat(Enumerable.Range(0, 4).Select(i => int.Parse(command.Substring(1 + 3 * i, 3)).ToString("X2")));
            if (type == "90" && number && command[0] == '2')
                return "02" + value.ToString("X2");
            if (type == "91" && number && command[0] == '2')
                return "03" + (tunable ? report.Substring(2, 4) : "0000") + value.ToString("X2");
            if (type == "91" && number && command[0] == '1')
                return "03" + value.ToString("X4") + (tunable ? report.Substring(6, 2) : "00");
            return command;
        }

        // The gateway reports a device's state: each endpoint's data goes into the history, the device onto MQTT.
        public static void Report(CloudServer server, GatewayRecord gw, DeviceRecord device)
        {
            foreach (EndpointRecord e in device.data)
                server.State.History.Add(new HistoryRecord { gwId = gw.gwID, deviceId = device.device_childId, Data = e.epData, Time = Now() });
            server.Broker.Publish(gw.gwID + "/" + device.device_childId, JsonSerializer.Serialize(device)).GetAwaiter().GetResult();
        }

        // An operation of the app's DesignApp answering at the SDK's too, its JSON reply amended when it succeeds.
        static void Same(CloudServer server, string cmd, string type, Action<Request, JsonObject> amend)
        {
            server.Routes.Handle(DesignApp, cmd, type, request =>
            {
                Reply reply = server.Routes.Dispatch(new Request
                {
                    Method = request.Method, Path = AccountsApi.DesignApp, Cmd = cmd, Type = type, Headers = request.Headers, Body = request.Body, BaseUrl = request.BaseUrl
                });
                if (amend == null || reply.Status != "0")
                    return reply;
                JsonObject body = JsonNode.Parse(reply.Body).AsObject();
                amend(request, body);
                return Reply.Json(body);
            });
        }

        // The account's rooms, each with the gateway it shows (its own, else the one bound under the room's name).
        static JsonArray Scenes(CloudState state, Request request, Account account)
        {
            JsonArray list = new JsonArray();
            foreach (RoomRecord room in state.Rooms.Where(r => r.roleId == account.roleId))
            {
                Binding b = account.Bindings.Find(x => room.gwId.Contains(x.gwID)) ?? account.Bindings.Find(x => x.roomName == room.ScenesName);
                list.Add(new JsonObject
                {
                    ["ScenesName"] = room.ScenesName,
                    ["Layer"] = room.Layer,
                    ["MapUrl"] = room.Map == null ? "" : request.BaseUrl + RoomsApi.MapFolder + room.sceneId + ".png",
                    ["deviceId"] = b == null ? "" : b.gwID,
                    ["devicePassword"] = b == null ? "" : state.FindGateway(b.gwID).password
                });
            }
            return list;
        }

        static RoomRecord Scene(CloudState state, Account account, string name)
        {
            return account == null ? null : state.Rooms.Find(r => r.roleId == account.roleId && r.ScenesName == name);
        }

        static Reply History(CloudState state, Request request, int count)
        {
            string id = request.Field("deviceId");
            if (!state.Gateways.Exists(g => g.device_childs.Exists(d => d.device_childId == id)))
                return Reply.Error(NoHistory);
            List<HistoryRecord> reports = state.History.FindAll(h => h.deviceId == id);
            reports = reports.Skip(Math.Max(0, reports.Count - count)).ToList();
            return Reply.Json(new JsonObject { ["HistoryData"] = JsonSerializer.SerializeToNode(reports) });
        }

        static Reply Status(string code)
        {
            return Reply.Json(new JsonObject { ["status"] = code });
        }

        static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
