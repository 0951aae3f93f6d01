// Stand-in for the app's cloud (rooms): each account's rooms with their saved plans and thumbnails (DesignApp cmd=binary:
// GetListsOfRooms, ResolveDown, ResolveUp, ResolveDel, ModifyScenesName, Switch; Photo cmd=upmap Type=ScenesMap and the GET of
// the thumbnail at the room's MapUrl), and the preset plans read from presets.json beside the program (cmd=cmm: pt, down).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CloudStandIn
{
    public sealed partial class CloudState
    {
        public List<RoomRecord> Rooms = new List<RoomRecord>();
        public int NextSceneId = 1;
        public PresetsFile Presets = new PresetsFile();

        public RoomRecord FindRoom(int roleId, int sceneId)
        {
            return Rooms.Find(r => r.roleId == roleId && r.sceneId == sceneId);
        }
    }

    public sealed class RoomRecord
    {
        public int roleId;
        public int sceneId;
        public string ScenesName;
        // "2D" or "3D": the view the room opens in.
        public string Layer = "2D";
        public List<string> gwId = new List<string>();
        // The plan as the client sent it: JSON text of the client's EveryData.
        public string EveryData;
        public string Time;
        // The thumbnail's image bytes; null until one is uploaded.
        public byte[] Map;
    }

    // presets.json: the pages (categories) and the plans, each plan's EveryData in the client's shape.
    public sealed class PresetsFile
    {
        public List<PresetPage> pages { get; set; } = new List<PresetPage>();
        public List<PresetPlan> plans { get; set; } = new List<PresetPlan>();
    }

    public sealed class PresetPage
    {
        public string PageName { get; set; }
        public string time { get; set; }
        public int type { get; set; }
    }

    public sealed class PresetPlan
    {
        public string PageName { get; set; }
        public string name { get; set; }
        public string time { get; set; }
        public int type { get; set; }
        public JsonObject EveryData { get; set; }
    }

    public static class RoomsApi
    {
        public const string DesignApp = "AppProject/servlet/DesignApp";
        public const string Photo = "AppProject/servlet/Photo";
        public const string MapFolder = "resources/Map/";

        // Refusals (MsgUtils.GetError): a name the account already uses, a room that is not there, a preset that is not there.
        const string NameTaken = "601";
        const string RoomMissing = "602";
        const string PresetMissing = "104";

        public static void Register(CloudServer server)
        {
            CloudState state = server.State;
            string presets = Path.Combine(AppContext.BaseDirectory, "presets.json");
            if (File.Exists(presets))
                state.Presets = JsonSerializer.Deserialize<PresetsFile>(File.ReadAllText(presets));
            // The preset list shows each plan's picture, looked up by the plan's name in the image bundle.
            foreach (PresetPlan plan in state.Presets.plans)
                state.ImageAssets.Add(plan.name + ".png");

            server.Routes.Handle(DesignApp, "binary", "GetListsOfRooms", request => RoomList(state, request, Int(request, "roleId")));

            server.Routes.Handle(DesignApp, "binary", "ResolveDown", request =>
            {
                RoomRecord room = state.FindRoom(Int(request, "roleId"), Int(request, "sceneId"));
                if (room == null)
                    return Reply.Error(RoomMissing);
                return Reply.Json(new JsonObject
                {
                    ["roleId"] = room.roleId.ToString(),
                    ["sceneId"] = room.sceneId,
                    ["ScenesName"] = room.ScenesName,
                    ["gwId"] = new JsonArray(room.gwId.Select(g => (JsonNode)g).ToArray()),
                    ["Layer"] = room.Layer,
                    ["EveryData"] = Plan(room.EveryData)
                });
            });

            // Save: sceneId 0 makes a new room with a name of its own; any other updates that room.
            server.Routes.Handle(DesignApp, "binary", "ResolveUp", request =>
            {
                int roleId = Int(request, "roleId");
                int sceneId = Int(request, "sceneId");
                RoomRecord room;
                if (sceneId == 0)
                {
                    room = new RoomRecord { roleId = roleId, sceneId = state.NextSceneId++ };
                    int n = 1;
                    while (state.Rooms.Exists(r => r.roleId == roleId && r.ScenesName == "房间" + n))
                        n++;
                    room.ScenesName = "房间" + n;
                    state.Rooms.Add(room);
                }
                else
                {
                    room = state.FindRoom(roleId, sceneId);
                    if (room == null)
                        return Reply.Error(RoomMissing);
                }
                JsonArray gateways = request.Json["gwId"] as JsonArray;
                room.gwId = gateways == null ? new List<string>() : gateways.Select(g => g.GetValue<string>()).ToList();
                room.Layer = request.Field("Layer") ?? room.Layer;
                room.EveryData = request.Field("EveryData");
                room.Time = Now();
                return Reply.Json(new JsonObject { ["sceneId"] = room.sceneId });
            });

            // Deleting answers with the rooms that are left.
            server.Routes.Handle(DesignApp, "binary", "ResolveDel", request =>
            {
                int roleId = Int(request, "roleId");
                RoomRecord room = state.FindRoom(roleId, Int(request, "sceneId"));
                if (room == null)
                    return Reply.Error(RoomMissing);
                state.Rooms.Remove(room);
                return RoomList(state, request, roleId);
            });

            server.Routes.Handle(DesignApp, "binary", "ModifyScenesName", request =>
            {
                int roleId = Int(request, "roleId");
                RoomRecord room = state.FindRoom(roleId, Int(request, "sceneId"));
                string name = request.Field("NewScenesName");
                if (room == null)
                    return Reply.Error(RoomMissing);
                if (state.Rooms.Exists(r => r.roleId == roleId && r != room && r.ScenesName == name))
                    return Reply.Error(NameTaken);
                room.ScenesName = name;
                return Reply.Json(new JsonObject());
            });

            // The view a room opens in next time ("2D"/"3D"); the client sends no account here.
            server.Routes.Handle(DesignApp, "binary", "Switch", request =>
            {
                RoomRecord room = state.Rooms.Find(r => r.sceneId == Int(request, "sceneId"));
                if (room == null)
                    return Reply.Error(RoomMissing);
                room.Layer = request.Field("Layer");
                return Reply.Json(new JsonObject());
            });

            // The room's thumbnail: the body is the picture, the account and room come in headers.
            server.Routes.Handle(Photo, "upmap", "ScenesMap", request =>
            {
                int roleId, sceneId;
                int.TryParse(request.Headers["roleId"], out roleId);
                int.TryParse(request.Headers["sceneId"], out sceneId);
                RoomRecord room = state.FindRoom(roleId, sceneId);
                if (room == null)
                    return Reply.Error(RoomMissing);
                room.Map = request.Body;
                return Reply.Json(new JsonObject());
            });

            server.Routes.HandlePrefix(MapFolder, request =>
            {
                int sceneId;
                string file = request.Path.Substring(MapFolder.Length);
                RoomRecord room = file.EndsWith(".png") && int.TryParse(file.Substring(0, file.Length - 4), out sceneId)
                    ? state.Rooms.Find(r => r.sceneId == sceneId) : null;
                if (room == null || room.Map == null)
                    return Reply.NotFound();
                return Reply.Bytes(room.Map, "image/png");
            });

            server.Routes.Handle(DesignApp, "cmm", "pt", request =>
            {
                JsonArray pt = new JsonArray();
                foreach (PresetPlan plan in state.Presets.plans)
                    pt.Add(new JsonObject { ["PageName"] = plan.PageName, ["name"] = plan.name, ["time"] = plan.time, ["type"] = plan.type });
                JsonArray rt = new JsonArray();
                foreach (PresetPage page in state.Presets.pages)
                    rt.Add(new JsonObject { ["PageName"] = page.PageName, ["time"] = page.time, ["type"] = page.type });
                return Reply.Json(new JsonObject { ["PT"] = pt, ["RT"] = rt });
            });

            server.Routes.Handle(DesignApp, "cmm", "down", request =>
            {
                string name = request.Field("scenesName");
                PresetPlan plan = state.Presets.plans.Find(p => p.name == name);
                if (plan == null)
                    return Reply.Error(PresetMissing);
                return Reply.Json(new JsonObject { ["EveryData"] = plan.EveryData.DeepClone() });
            });
        }

        // The account's rooms in the order they were made; MapUrl empty for a room without a thumbnail.
        static Reply RoomList(CloudState state, Request request, int roleId)
        {
            JsonArray rooms = new JsonArray();
            foreach (RoomRecord room in state.Rooms.Where(r => r.roleId == roleId))
                rooms.Add(new JsonObject
                {
                    ["ScenesName"] = room.ScenesName,
                    ["Layer"] = room.Layer,
                    ["MapUrl"] = room.Map == null ? "" : request.BaseUrl + MapFolder + room.sceneId + ".png",
                    ["Time"] = room.Time,
                    ["sceneId"] = room.sceneId
                });
            return Reply.Json(new JsonObject { ["ROOM_LOGIN"] = rooms });
        }

        // The saved plan as the JSON object it holds (the client reads it as its EveryData class); text that is not JSON as it is.
        static JsonNode Plan(string text)
        {
            try
            {
                return JsonNode.Parse(text ?? "null");
            }
            catch (JsonException)
            {
                return text;
            }
        }

        static int Int(Request request, string name)
        {
            int value;
            int.TryParse(request.Field(name), out value);
            return value;
        }

        static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
