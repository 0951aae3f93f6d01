// A caller of the ObnoLix SDK: each public call in turn on its own input, printing what came back. The OverallSituation calls
// answer in a static field that the caller polls; the panels get the host's part (an object with the panel, SetControl, a press).
// Needs the cloud stand-in running and VALNEREX_SERVER / VALNEREX_CLOUD pointing at it (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObnoLix;
using UnityEngine;

/// <summary>
/// The steps run in one fixed order: the account is registered before login, and the gateway is
/// bound before its devices are read or controlled. The gateway is unbound only at the very end.
/// </summary>
public static class Example
{
    /// <summary>
    /// Gateway is bound through OverallSituation and its children are driven by the panels, while
    /// OtherGateway is bound and unbound only through ValnerexConnector.
    /// </summary>
    const string Gateway = "A1B2C3D40001", GatewayPassword = "123456";
    const string OtherGateway = "A1B2C3D40002", OtherPassword = "654321";
    /// <summary>
    /// A time-of-day suffix to the millisecond gives each run its own user name; at 14:03:07.250
    /// the name is caller140307250.
    /// </summary>
    static string user = "caller" + DateTime.Now.ToString("HHmmssfff");

    /// <summary>
    /// Returns 2 when either variable is unset, otherwise 0 after the last step. A reply that never
    /// comes does not stop the run, because Until returns the field as it stands after its tries.
    /// </summary>
    public static int Main()
    {
        if (Environment.GetEnvironmentVariable("VALNEREX_SERVER") == null || Environment.GetEnvironmentVariable("VALNEREX_CLOUD") == null)
        {
            Console.Error.WriteLine("Set VALNEREX_SERVER and VALNEREX_CLOUD to the cloud stand-in (see README).");
            return 2;
        }

        // Account and gateways.
        OverallSituation.WL_REGISTERED(user, "secret1", user + "@example.com", "86");
        // Registration answers in ROOM_R; a set Status or Debug marks that some reply, success or
        // failure, has come.
        Show("WL_REGISTERED", Until(() => OverallSituation.ROOM_R, r => r.Status != null || r.Debug != null));
        Show("WL_LOGIN", Login());
        OverallSituation.WL_BINDING(user, Gateway, GatewayPassword, "Living", "Home");
        // Waits while ROOM_BD still reads "-1", which is taken as no reply yet.
        Show("WL_BINDING", Until(() => OverallSituation.ROOM_BD, r => r != "-1"));
        OverallSituation.WL_GWDEVICES(user);
        // GW_DEVICES counts as answered once its IdName is set.
        GW_DEVICE gateways = Until(() => OverallSituation.GW_DEVICES, r => r.IdName != null);
        Show("WL_GWDEVICES", gateways.Device.Select(d => d.deviceId + " " + d.houseName + "/" + d.roomName + " devices " + string.Join(",", d.device_childs.Select(c => c.device_childId + ":" + c.deviceType))));
        // Only map categories holding at least one device are printed.
        Show("WL_GWREFRESHDEVICE", Refresh(Gateway).Top_Data.Where(t => t.TopData.Count > 0).Select(t => t.MapName + " " + string.Join(",", t.TopData.Select(c => c.device_childId))));

        // A scene: saved, its map uploaded, downloaded, deleted.
        JObject scene = new JObject { ["IdName"] = user, ["ScenesName"] = "Living", ["Walls"] = new JArray(0, 0, 400, 0, 400, 300, 0, 300) };
        // The scene carries the user, the scene name and the walls as a flat x,y list, here a 400
        // by 300 rectangle. The same name is used below to download and delete it.
        OverallSituation.WL_SAVESCENESDATA(scene);
        Show("WL_SAVESCENESDATA", Until(() => OverallSituation.SAVE_DATA, r => r != null));
        byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 1, 0, 0, 0, 0, 192 };
        OverallSituation.WL_MAPUPLOAD(png, "living", user, "Living", MapType.ScenesMap);
        // The upload has no result field, so login is repeated until a scene in ROOM_LOGIN has a
        // non-empty MapUrl. Each try sends a fresh WL_LOGIN and waits for its reply.
        Show("WL_MAPUPLOAD ScenesMap, then WL_LOGIN", Until(Login, r => r.ROOM_LOGIN.Exists(s => s.MapUrl != "")).ROOM_LOGIN);
        OverallSituation.WL_MAPUPLOAD(png, "me", user, "", MapType.HeadPortrait);
        Show("WL_MAPUPLOAD HeadPortrait, then WL_LOGIN", Until(Login, r => r.HeadpoitaitUrl != "").HeadpoitaitUrl);
        OverallSituation.WL_DOWNLOADDATA(user, "Living", typeof(JObject));
        Show("WL_DOWNLOADDATA", Until(() => OverallSituation.DOWNLOAD_DATA, r => r != null));
        OverallSituation.WL_DELETESCENESDATA(user, "Living");
        Show("WL_DELETESCENESDATA", Until(() => OverallSituation.DELETE_DATA, r => r != null));

        // The catalogue and the resource bundles.
        OverallSituation.WL_GETROOMPTRT();
        Show("WL_GETROOMPTRT", Until(() => OverallSituation.ROOM_PR, r => r.PT != null || r.debug != null));
        OverallSituation.WL_FURNITURTOP();
        // The old list is captured before the reply. The wait compares by reference, so any new
        // list counts as the reply, even an empty one.
        List<HRM_FA> pending = OverallSituation.ROOM_THF.HRM_FA;
        TOP_HRM_FA tops = Until(() => OverallSituation.ROOM_THF, r => r.HRM_FA != pending);
        Show("WL_FURNITURTOP", tops);
        // With no top-level category, the room-type request gets an empty name instead of failing
        // on an index.
        OverallSituation.WL_ROOMTYPERM(tops.HRM_FA == null || tops.HRM_FA.Count == 0 ? "" : tops.HRM_FA[0].TopName);
        Show("WL_ROOMTYPERM", Until(() => OverallSituation.ROOM_RM, r => r.RM != null || r.debug != null));
        OverallSituation.WL_DEVICEMODEL("12");
        // Any GOODS_DATA status other than 1 is taken as the reply.
        Show("WL_DEVICEMODEL", Until(() => OverallSituation.GOODS_DATA, r => r.status != 1));
        GameObject host = new GameObject("Host");
        // The host component gives the resource loaders a MonoBehaviour to run their coroutines
        // on; Frames then advances them.
        OverallSituation facade = host.AddComponent<OverallSituation>();
        ValnerexResources resources = new ValnerexResources("/ALLModelAndroid.assetbundle", "/ALLImageAndroid.assetbundle");
        facade.StartCoroutine(resources.LoadModelData());
        facade.StartCoroutine(resources.LoadImageData());
        // Frames gives up after 300 frames whether or not both loads have finished.
        Frames(() => resources.isDoneModel && resources.isDoneImage);
        Show("ValnerexResources", new { models = resources.Model.Select(m => m.name), images = resources.Image.Select(i => i.name) });

        // Device control and the history of a device's reports.
        string before = Child(Gateway, "D40001000104").data[0].epData;
        OverallSituation.WL_DEVICECONNECTOR(Gateway, "D40001000104", "12", "14", "60");
        Show("WL_DEVICECONNECTOR D40001000104 60", State(Gateway, "D40001000104", before));
        before = Child(Gateway, "D40001000101").data[0].epData;
        OverallSituation.WL_UNIVERSALCONTROL_OPEN(Gateway, "D40001000101", "11", "14");
        Show("WL_UNIVERSALCONTROL_OPEN D40001000101", State(Gateway, "D40001000101", before));
        OverallSituation.WL_UNIVERSALCONTROL_CLOSE(Gateway, "D40001000101", "11", "14");
        // After closing, the wait is for a value other than "1".
        Show("WL_UNIVERSALCONTROL_CLOSE D40001000101", State(Gateway, "D40001000101", "1"));
        OverallSituation.WL_HISTORYDATA("D40001000104", "12");
        // HD's status 0 is taken as the reply.
        Show("WL_HISTORYDATA", Until(() => OverallSituation.HD, r => r.status == 0).HistoryData);
        // GetHistoryDataTen returns its result directly, with no field to poll.
        Show("HistoricalData.GetHistoryDataTen", HistoricalData.GetHistoryDataTen("D40001000101", "11").HistoryData);

        // The partner cloud.
        ValnerexConnector cloud = new ValnerexConnector(user);
        Show("ValnerexConnector (cloudinit)", cloud.TOKEN);
        // The connector's own partner id and password are passed back to Cloudinit.
        Show("Cloudinit", cloud.Cloudinit(cloud.PARTNERID, cloud.PARTNERPASSWD));
        Show("BindDevice", cloud.BindDevice(OtherGateway, OtherPassword));
        Show("DeviceUpdate", cloud.DeviceUpdate(OtherGateway, "Hall gateway", "Hall", "Home"));
        Show("GetDeviceByUser", cloud.GetDeviceByUser().devices.Select(d => d.deviceId + " " + d.deviceName + " " + d.houseName + "/" + d.roomName));
        Show("Forward12", cloud.Forward12(Gateway, "D40001000104", "12", "14", "35"));
        cloud.forward11(user, OtherGateway, "D40002000202");
        // forward11 returns nothing, so only the fact that it was sent is printed.
        Show("forward11", "sent");
        Show("Security", cloud.Security(user, OtherGateway, "D40002000201", "69", "69", "14", "1"));
        Show("forward21", cloud.forward21(user, OtherGateway, "D40002000203"));
        Show("forward05", cloud.forward05(OtherGateway, OtherPassword, ""));
        // Only the other gateway is unbound here; the main one stays bound until WL_UNBIND_BINDING
        // at the end.
        Show("UnbindDevice", cloud.UnbindDevice(OtherGateway));

        // The panels, one at a time as their host shows them (each closed by its ALLOFF button); the UI camera sees pixels around
        // the screen's centre.
        Camera camera = new GameObject("UI Camera").AddComponent<Camera>();
        camera.orthographic = true;
        // Half the screen height as orthographic size makes one world unit one pixel, so world (0,
        // 100) lands 100 pixels above the screen centre.
        camera.orthographicSize = Screen.height / 2f;
        // NGUI's UICamera on this camera routes input to the panels.
        camera.gameObject.AddComponent<UICamera>();
        // Left of the dials' centre (world (0, 100), screen (960, 640)).
        Input.SetMousePosition(new Vector2(860f, 640f));

        DimmingLights dimming = new GameObject("DimmingLights").AddComponent<DimmingLights>();
        // Each panel gets the UI camera and then runs one frame before SetControl.
        dimming.UICam = camera;
        Frames(null);
        dimming.SetControl(Device(Gateway, "D40001000104"));
        // before is the panel's own copy of the value, read after SetControl, so the wait is for
        // the cloud to report something else.
        before = dimming.DEVICEDATA.epData;
        // The pointer stays where it was set above, left of the dials' centre, while Sprite1 is
        // pressed.
        Press(dimming.Sprite1);
        Show("DimmingLights " + dimming.Label1.text + " sent " + dimming.DEVICEDATA.epData, State(Gateway, "D40001000104", before));
        // ALLOFF closes the panel before the next one is made.
        Click(dimming.ALLOFF);

        WarmCoolLight warmCool = new GameObject("WarmCoolLight").AddComponent<WarmCoolLight>();
        warmCool.UICam = camera;
        Frames(null);
        warmCool.SetControl(Device(Gateway, "D40001000103"));
        before = warmCool.DEVICEDATA.epData;
        Press(warmCool.BG1);
        Show("WarmCoolLight " + warmCool.Label.text + " sent " + warmCool.DEVICEDATA.epData, State(Gateway, "D40001000103", before));
        Click(warmCool.ALLOFF);

        ColorfulLights colorful = new GameObject("ColorfulLights").AddComponent<ColorfulLights>();
        colorful.UICam = camera;
        // The texture and the UISprites on Sprite1 and on an object named Spriteqiu1 are put in
        // place before the panel's first frame.
        colorful.t2d.mainTexture = new Texture2D(400, 400);
        colorful.Sprite1.AddComponent<UISprite>();
        new GameObject("Spriteqiu1").AddComponent<UISprite>();
        Frames(null);
        colorful.SetControl(Device(Gateway, "D40001000102"));
        before = colorful.DEVICEDATA.epData;
        Press(colorful.Sprite1);
        Show("ColorfulLights sent " + colorful.DEVICEDATA.epData, State(Gateway, "D40001000102", before));
        Click(colorful.ALLOFF);

        // This panel is driven by clicks only and gets no UI camera.
        OpenAndClose onOff = new GameObject("OpenAndClose").AddComponent<OpenAndClose>();
        Frames(null);
        onOff.SetControl(Device(Gateway, "D40001000101"));
        Click(onOff.Button_off);
        Show("OpenAndClose Button_on shown " + onOff.Button_on.activeSelf, State(Gateway, "D40001000101", "0"));

        // The main gateway is unbound last, after every step that uses it.
        OverallSituation.WL_UNBIND_BINDING(user, Gateway);
        Show("WL_UNBIND_BINDING", Until(() => OverallSituation.ROOM_UNBINDBD, r => r != null));
        return 0;
    }

    static void Show(string call, object result)
    {
        // Strings print as they are; anything else, null included, goes through Json.NET, so null
        // prints as null.
        Console.WriteLine(call + ": " + (result as string ?? JsonConvert.SerializeObject(result)));
    }

    // Polls a result field until the reply has come (or ten seconds went by).
    static T Until<T>(Func<T> read, Func<T, bool> done, int tries = 400)
    {
        // read runs once per test and once more for the result, so a read with side effects such
        // as Login runs at most tries + 1 times. 400 tries of 25 ms is about ten seconds; 120
        // tries is about three.
        for (int i = 0; i < tries && !done(read()); i++)
            Thread.Sleep(25);
        return read();
    }

    // Runs engine frames until done holds (or a few seconds went by); null: one frame.
    static void Frames(Func<bool> done)
    {
        // The i == 0 test always runs the first frame. After that, frames go on while done is
        // false, up to 300 in all, each advancing 0.02 s of game time and sleeping 10 ms.
        for (int i = 0; i == 0 || (done != null && !done() && i < 300); i++)
        {
            EngineLoop.Frame(0.02f);
            Thread.Sleep(10);
        }
    }

    // A press and a release, a frame apart, as NGUI sends them to the pressed object.
    static void Press(GameObject target)
    {
        // Press and release arrive on separate frames; SendMessage calls OnPress on every
        // component of the target that has it.
        target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        Frames(null);
        target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        Frames(null);
    }

    static void Click(GameObject target)
    {
        target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        // One frame after the click lets the panel act on it before the next step.
        Frames(null);
    }

    static ROOM_LOGIN_OBJECT Login()
    {
        // Each call sends a new login and waits until ROOM_LO has a Status or a Debug.
        OverallSituation.WL_LOGIN(user, "secret1");
        return Until(() => OverallSituation.ROOM_LO, r => r.Status != null || r.Debug != null);
    }

    static ROOM_DEVICE Refresh(string gwID)
    {
        OverallSituation.WL_GWREFRESHDEVICE(gwID);
        // GW_DC counts as answered once debug is set.
        return Until(() => OverallSituation.GW_DC, r => r.debug != null);
    }

    // The device as the gateway list has it (the refresh sorts some types into no category).
    static Device_childs Child(string gwID, string devID)
    {
        // Every call fetches the whole gateway list again, so each poll in State sends a new
        // request.
        OverallSituation.WL_GWDEVICES(user);
        GW_DEVICE list = Until(() => OverallSituation.GW_DEVICES, r => r.IdName != null);
        // First throws if the gateway or the device is not in the list.
        return list.Device.First(d => d.deviceId == gwID).device_childs.First(c => c.device_childId == devID);
    }

    // A device's first endpoint as the panels take it.
    static _DEVICE_DATA Device(string gwID, string devID)
    {
        Device_childs child = Child(gwID, devID);
        // Only the first endpoint is used; a device with no endpoints throws here.
        Data ep = child.data[0];
        return new _DEVICE_DATA { gwID = gwID, devID = devID, type = child.deviceType, ep = ep.ep, epType = ep.epType, epData = ep.epData };
    }

    // The device's endpoint data once the cloud reports a change from before (or as it is after a few seconds).
    static string State(string gwID, string devID, string before)
    {
        // 120 tries of 25 ms, each fetching the list again; if nothing changes, the last value
        // read is returned.
        return "epData " + Until(() => Child(gwID, devID).data[0].epData, d => d != before, 120);
    }
}
