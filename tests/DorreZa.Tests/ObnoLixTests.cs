/*
 * Drives the ObnoLix SDK end to end against one CloudServer that the class fixture starts and
 * shares across all tests. Each test's constructor copies the server's Environment settings into
 * process variables, and Dispose clears them again. The WL_ calls answer on their own thread by
 * filling static fields on OverallSituation, so every result is polled with Until. Tests plant
 * state through Seed and inspect it through server.State, always under a lock on that object.
 * Panel tests advance the engine with Frame and act by sending OnPress or OnClick messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading;
using CloudStandIn;
using Newtonsoft.Json.Linq;
using ObnoLix;
using UnityEngine;
using Xunit;

namespace DorreZa.Tests
{
    // The ObnoLix SDK as a caller uses it (OverallSituation's WL_ calls, polled; ValnerexConnector; the panels with a press) against
    // one cloud stand-in for the class: the SDK reads VALNEREX_SERVER once (in the "Player" collection, as the settings are the
    // process's). One test per call group, then the refusals.
    [Collection("Player")]
    public class ObnoLixTests : IClassFixture<ObnoLixTests.Cloud>, IDisposable
    {
        /// <summary>
        /// xUnit creates the fixture once for the class, so every test shares this server and its
        /// State; each test therefore uses its own account name (obno1 to obno7).
        /// </summary>
        public sealed class Cloud : IDisposable
        {
            public readonly CloudServer Server = new CloudServer();

            public Cloud()
            {
                Server.Start(0);
            }

            public void Dispose()
            {
                Server.Dispose();
            }
        }

        /// <summary>
        /// Seed binds Gw; Gw2 is left unbound for the partner-cloud and refusal tests.
        /// </summary>
        const string Gw = "A1B2C3D40001", Gw2 = "A1B2C3D40002";
        /// <summary>
        /// The upload payload, which is compared byte for byte with what the returned map and
        /// portrait URLs serve.
        /// </summary>
        static readonly byte[] Png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' };
        readonly CloudServer server;

        public ObnoLixTests(Cloud cloud)
        {
            server = cloud.Server;
            // xUnit builds a new instance for each test, so the variables are set again before
            // every test.
            foreach (KeyValuePair<string, string> setting in server.Environment)
                Environment.SetEnvironmentVariable(setting.Key, setting.Value);
        }

        public void Dispose()
        {
            foreach (KeyValuePair<string, string> setting in server.Environment)
                Environment.SetEnvironmentVariable(setting.Key, null);
        }

        [Fact]
        public void AccountAndGateways()
        {
            OverallSituation.WL_REGISTERED("obno1", "pw1", "obno1@example.com", "86");
            // ROOM_R is polled until either Status or Debug is set; Status "1" is success, and the
            // Refusals test reads Debug instead.
            Assert.Equal("1", Until(() => OverallSituation.ROOM_R, r => r.Status != null || r.Debug != null).Status);
            OverallSituation.WL_BINDING("obno1", Gw, "123456", "Living", "Home");
            // "-1" means no answer yet; "0" is success, and a refusal puts the cloud's raw code
            // here instead of a text.
            Assert.Equal("0", Until(() => OverallSituation.ROOM_BD, r => r != "-1"));
            ROOM_LOGIN_OBJECT login = Login("obno1", "pw1");
            Assert.Equal(new[] { "1", "1" }, new[] { login.Status, login.GwStatus });

            OverallSituation.WL_GWDEVICES("obno1");
            // The bound gateway is the only one listed, with the house and room given to
            // WL_BINDING and four child devices.
            Devices gateway = Assert.Single(Until(() => OverallSituation.GW_DEVICES, r => r.IdName != null).Device);
            Assert.Equal(new[] { Gw, "Home", "Living" }, new[] { gateway.deviceId, gateway.houseName, gateway.roomName });
            Assert.Equal(4, gateway.device_childs.Count);
            OverallSituation.WL_GWREFRESHDEVICE(Gw);
            ROOM_DEVICE refresh = Until(() => OverallSituation.GW_DC, r => r.debug != null);
            Assert.Equal("0", refresh.debug);
            // Children are grouped by MapName; D40001000101 is not in Illumination_List.
            Assert.Equal(new[] { "D40001000102", "D40001000103", "D40001000104" },
                refresh.Top_Data.Single(t => t.MapName == "Illumination_List").TopData.Select(d => d.device_childId));

            OverallSituation.WL_UNBIND_BINDING("obno1", Gw);
            Assert.Equal("0", Until(() => OverallSituation.ROOM_UNBINDBD, r => r != null));
            // Unbinding is confirmed in the server's own state, not only by the answer.
            Assert.Empty(server.State.FindAccount("obno1").Bindings);
        }

        [Fact]
        public void ScenesAndMaps()
        {
            // Seed returns the binding, so its roomName matches the ScenesName saved below, and
            // login later lists that scene with the gateway and its password.
            Seed("obno2").roomName = "Living";
            OverallSituation.WL_SAVESCENESDATA(new JObject { ["IdName"] = "obno2", ["ScenesName"] = "Living", ["Walls"] = new JArray(0, 0, 400, 0) });
            Assert.Equal("Complete", Until(() => OverallSituation.SAVE_DATA, r => r != null));
            OverallSituation.WL_MAPUPLOAD(Png, "living", "obno2", "Living", MapType.ScenesMap);
            OverallSituation.WL_MAPUPLOAD(Png, "me", "obno2", "", MapType.HeadPortrait);
            // The uploads finish on their own, so login is repeated until both URLs are filled in.
            ROOM_LOGIN_OBJECT login = Until(() => Login("obno2", "pw"), r => r.HeadpoitaitUrl != "" && r.ROOM_LOGIN[0].MapUrl != "");
            ROOM_LOGIN scene = Assert.Single(login.ROOM_LOGIN);
            Assert.Equal(new[] { "Living", Gw, "123456" }, new[] { scene.ScenesName, scene.deviceId, scene.devicePassword });
            using (HttpClient http = new HttpClient())
            {
                Assert.Equal(Png, http.GetByteArrayAsync(scene.MapUrl).Result);
                Assert.Equal(Png, http.GetByteArrayAsync(login.HeadpoitaitUrl).Result);
            }

            OverallSituation.WL_DOWNLOADDATA("obno2", "Living", typeof(JObject));
            // WL_DOWNLOADDATA was given typeof(JObject), so the downloaded object can be cast to
            // it.
            JObject saved = (JObject)Until(() => OverallSituation.DOWNLOAD_DATA, r => r != null);
            Assert.True(JToken.DeepEquals(new JArray(0, 0, 400, 0), saved["Walls"]), saved.ToString());
            OverallSituation.WL_DELETESCENESDATA("obno2", "Living");
            Assert.Equal("Complete", Until(() => OverallSituation.DELETE_DATA, r => r != null));
            // A login with no scenes gives an empty list, while a failed login leaves ROOM_LOGIN
            // null.
            Assert.Empty(Login("obno2", "pw").ROOM_LOGIN);
            // A new download starts from nothing, not from the last scene's data.
            OverallSituation.WL_DOWNLOADDATA("obno2", "Living", typeof(JObject));
            Assert.Null(OverallSituation.DOWNLOAD_DATA);
        }

        [Fact]
        public void CatalogueAndResources()
        {
            OverallSituation.WL_GETROOMPTRT();
            ROOM_PTRT plans = Until(() => OverallSituation.ROOM_PR, r => r.PT != null || r.debug != null);
            // The catalogue must come back in the same order as the server's presets.
            Assert.Equal(server.State.Presets.plans.Select(p => p.name), plans.PT.Select(p => p.name));
            Assert.Equal(server.State.Presets.pages.Select(p => p.PageName), plans.RT.Select(p => p.PageName));
            OverallSituation.WL_FURNITURTOP();
            // The list reference is captured right after the call, and polling waits until a
            // different list replaces it.
            List<HRM_FA> pending = OverallSituation.ROOM_THF.HRM_FA;
            TOP_HRM_FA tops = Until(() => OverallSituation.ROOM_THF, r => r.HRM_FA != pending);
            Assert.Equal(server.State.Catalogue["HRM_FA"].AsArray().Select(t => (string)t["TopName"]), tops.HRM_FA.Select(t => t.TopName));
            OverallSituation.WL_ROOMTYPERM(tops.HRM_FA[0].TopName);
            ROOM_TYPEDW items = Until(() => OverallSituation.ROOM_RM, r => r.RM != null || r.debug != null);
            // Only the furniture under the first top's TopName is expected; Length is compared as
            // text because the SDK keeps it as a string.
            JsonNode[] furniture = server.State.Catalogue["RM"].AsArray().Where(rm => (string)rm["TopName"] == tops.HRM_FA[0].TopName).ToArray();
            Assert.Equal(furniture.Select(rm => (string)rm["ModelFileName"]), items.RM.Select(rm => rm.ModelFileName));
            Assert.Equal(furniture[0]["Length"].ToString(), items.RM[0].Length);
            OverallSituation.WL_DEVICEMODEL("91");
            // status stays 1 until the answer arrives; 0 is success.
            GOODS_DEVICEMODEL models = Until(() => OverallSituation.GOODS_DATA, r => r.status != 1);
            Assert.Equal(0, models.status);
            Assert.Equal("led_white", Assert.Single(models.Goods_Device).ModelFileName);

            GameObject host = new GameObject("Host");
            OverallSituation facade = host.AddComponent<OverallSituation>();
            // The loaders' coroutines run on the OverallSituation component, and the loop allows
            // up to 300 frames for both flags to be set.
            ValnerexResources bundles = new ValnerexResources("/ALLModelAndroid.assetbundle", "/ALLImageAndroid.assetbundle");
            facade.StartCoroutine(bundles.LoadModelData());
            facade.StartCoroutine(bundles.LoadImageData());
            for (int i = 0; i < 300 && !(bundles.isDoneModel && bundles.isDoneImage); i++)
                Frame();
            Assert.Contains("led_white", bundles.Model.Select(m => m.name));
            Assert.Contains("UI_91", bundles.Image.Select(t => t.name));
            // A second loader, once its thread has looked up the versions, downloads from the same address.
            bundles = new ValnerexResources("/ALLModelAndroid.assetbundle", "/ALLImageAndroid.assetbundle");
            Thread.Sleep(1000);
            facade.StartCoroutine(bundles.LoadModelData());
            for (int i = 0; i < 300 && !bundles.isDoneModel; i++)
                Frame();
            Assert.Contains("led_white", bundles.Model.Select(m => m.name));
            // Destroy takes effect at the end of a frame, so one more frame is run.
            UnityEngine.Object.Destroy(host);
            Frame();
        }

        [Fact]
        public void ControlAndHistory()
        {
            Seed("obno4");
            // A dimmer (type 12) is set to 60, and the cloud stores that text as its endpoint
            // data.
            OverallSituation.WL_DEVICECONNECTOR(Gw, "D40001000104", "12", "14", "60");
            Assert.Equal("60", EpData(Gw, "D40001000104", "60"));
            OverallSituation.WL_DEVICECONNECTOR(Gw, "D40001000103", "91", "14", "2128");
            // What the cloud stores for type 91 is not the text sent, so only its ending "80" is
            // checked.
            Assert.EndsWith("80", EpData(Gw, "D40001000103", null, d => d.EndsWith("80")));
            OverallSituation.WL_UNIVERSALCONTROL_OPEN(Gw, "D40001000101", "11", "14");
            // Open writes "1" and close writes "0" to the switch.
            Assert.Equal("1", EpData(Gw, "D40001000101", "1"));
            OverallSituation.WL_UNIVERSALCONTROL_CLOSE(Gw, "D40001000101", "11", "14");
            Assert.Equal("0", EpData(Gw, "D40001000101", "0"));

            OverallSituation.WL_HISTORYDATA("D40001000101", "11");
            HISTORY_DATA history = Until(() => OverallSituation.HD, r => r.status == 0);
            // The last two history entries are the open and then the close made just above, and
            // each entry carries the gateway id.
            Assert.Equal(new[] { "1", "0" }, history.HistoryData.Skip(history.HistoryData.Count - 2).Select(h => h.Data));
            Assert.All(history.HistoryData, h => Assert.Equal(Gw, h.gwId));
        }

        [Fact]
        public void PartnerCloud()
        {
            server.State.AddAccount("obno5", "pw");
            ValnerexConnector cloud = new ValnerexConnector("obno5");
            // The token is 32 lowercase hex digits.
            Assert.Matches("^[0-9a-f]{32}$", cloud.TOKEN);
            Assert.Equal("0", cloud.BindDevice(Gw2, "654321"));
            Assert.Equal("0", cloud.DeviceUpdate(Gw2, "Hall gateway", "Hall", "Home"));
            Devices gateway = Assert.Single(cloud.GetDeviceByUser().devices);
            Assert.Equal(new[] { Gw2, "Hall gateway", "Hall" }, new[] { gateway.deviceId, gateway.deviceName, gateway.roomName });

            // The partner calls answer synchronously with their result, so nothing here is polled.
            _DEVICE_DATA state = cloud.Forward12(Gw2, "D40002000201", "69", "14", "1");
            Assert.Equal(new[] { "D40002000201", "1" }, new[] { state.devID, state.epData });
            Assert.Equal("0", cloud.Security("obno5", Gw2, "D40002000201", "69", "69", "14", "0"));
            // The Security call is checked by its effect on the device's epStatus in the server.
            Assert.Equal("0", Device(Gw2, "D40002000201").data[0].epStatus);
            Assert.Equal("0", cloud.forward21("obno5", Gw2, "D40002000203"));
            // forward21 removes the device, so Device finds nothing and returns null.
            Assert.Null(Device(Gw2, "D40002000203"));
            Assert.Equal("0", cloud.UnbindDevice(Gw2));
            Assert.Empty(cloud.GetDeviceByUser().devices);
        }

        [Fact]
        public void Panels()
        {
            Seed("obno6");
            Camera camera = new GameObject("UI Camera").AddComponent<Camera>();
            camera.orthographic = true;
            // With half the screen height as the orthographic size, one world unit is one pixel.
            camera.orthographicSize = Screen.height / 2f;
            // Left of the dials' centre: world (0, 100) is screen (960, 640).
            Input.SetMousePosition(new Vector2(860f, 640f));

            DimmingLights dimming = new GameObject("DimmingLights").AddComponent<DimmingLights>();
            dimming.UICam = camera;
            Frame();
            // SetControl must come after the first frame has run the panel's start-up.
            dimming.SetControl(Data("D40001000104", "12", "0"));
            Press(dimming.Sprite1);
            // With the mouse 100 px left of the centre, the press sets the level to 17%, shown on
            // the label and written to the cloud.
            Assert.Equal("17%", dimming.Label1.text);
            Assert.Equal("17", EpData(Gw, "D40001000104", "17"));
            Close(dimming.ALLOFF);

            WarmCoolLight warmCool = new GameObject("WarmCoolLight").AddComponent<WarmCoolLight>();
            warmCool.UICam = camera;
            Frame();
            // The slider reads 1 for this data before the press.
            warmCool.SetControl(Data("D40001000103", "91", "0301F400"));
            Assert.Equal(1f, warmCool.LightControllSlider.value);
            Press(warmCool.BG1);
            // The panel keeps "2043" locally while the cloud receives a different form ending in
            // "2B".
            Assert.Equal("2043", warmCool.DEVICEDATA.epData);
            Assert.Matches("^03[0-9A-F]{4}2B$", EpData(Gw, "D40001000103", null, d => d.EndsWith("2B")));
            Close(warmCool.ALLOFF);

            ColorfulLights colorful = new GameObject("ColorfulLights").AddComponent<ColorfulLights>();
            colorful.UICam = camera;
            colorful.t2d.mainTexture = new Texture2D(400, 400);
            // The wheel's texture and the sprite components are created before the first frame, as
            // the panel uses them.
            colorful.Sprite1.AddComponent<UISprite>();
            GameObject ball = new GameObject("Spriteqiu1");
            ball.AddComponent<UISprite>();
            Frame();
            colorful.SetControl(Data("D40001000102", "90", "0200"));
            Press(colorful.Sprite1);
            // The wheel's art is blank in the engine stand-in: a clear pixel, sent as "1" + RGBA in decimal triples.
            Assert.Equal("1000000000000", colorful.DEVICEDATA.epData);
            Assert.Equal("0100000000", EpData(Gw, "D40001000102", "0100000000"));
            Close(colorful.ALLOFF);

            OpenAndClose onOff = new GameObject("OpenAndClose").AddComponent<OpenAndClose>();
            Frame();
            onOff.SetControl(Data("D40001000101", "11", "0"));
            // Data "0" shows the off button; clicking it shows the on button and writes "1" to the
            // cloud.
            Assert.True(onOff.Button_off.activeSelf);
            onOff.Button_off.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Assert.True(onOff.Button_on.activeSelf);
            Assert.Equal("1", EpData(Gw, "D40001000101", "1"));

            // Every object made here, including the camera and the loose ball sprite, is destroyed
            // so that later tests start without them.
            foreach (GameObject go in new[] { camera.gameObject, dimming.gameObject, warmCool.gameObject, colorful.gameObject, ball, onOff.gameObject })
                UnityEngine.Object.Destroy(go);
            Frame();
        }

        [Fact]
        public void Refusals()
        {
            Seed("obno7");
            OverallSituation.WL_REGISTERED("obno7", "pw", "", "");
            // The registration answer carries the same text that MsgUtils gives for code 303.
            Assert.Equal("用户注册存在", Until(() => OverallSituation.ROOM_R, r => r.Status != null || r.Debug != null).Debug);
            ROOM_LOGIN_OBJECT login = Login("obno7", "wrong");
            // The text is the one MsgUtils gives for code 301, and ROOM_LOGIN stays null when
            // login fails.
            Assert.Equal("登陆密码错误", login.Debug);
            Assert.Null(login.ROOM_LOGIN);
            Assert.Equal("登陆用户名错误", Login("nobody", "pw").Debug);
            OverallSituation.WL_BINDING("obno7", Gw2, "000000", "", "");
            // ROOM_BD carries the raw code "13" rather than its text.
            Assert.Equal("13", Until(() => OverallSituation.ROOM_BD, r => r != "-1"));
            OverallSituation.WL_UNBIND_BINDING("obno7", Gw2);
            // Unbinding a gateway this account never bound is refused with "305".
            Assert.Equal("305", Until(() => OverallSituation.ROOM_UNBINDBD, r => r != null));
            OverallSituation.WL_HISTORYDATA("D00000000000", "11");
            Assert.Equal("查询历史数据信息失败", Until(() => OverallSituation.HD, r => r.debug != null).debug);
            // WL_Control's direct calls return numeric codes at once rather than filling a polled
            // field.
            Assert.Equal(2105, WL_Control.DeviceConnector(Gw2, "D40002000203", "11", "14", "1"));
            Assert.Equal(2, WL_Control.Button_on_onclick(Gw2, "D40002000203", "11", "14"));
            Assert.Equal(2, WL_Control.Button_off_onclick(Gw, "D40001000101", "99", "14"));

            // Partner-cloud refusals come back as the methods' return text, not as exceptions.
            Assert.Equal("非法用户", new ValnerexConnector("nobody").BindDevice(Gw, "123456"));
            string partner = server.PartnerId;
            // A different partner id makes the token request fail; finally restores it so that
            // later tests sharing the server can still get tokens.
            server.PartnerId = "another";
            try
            {
                Assert.Equal("云 ID 与与密码不匹配", new ValnerexConnector("obno7").TOKEN);
            }
            finally
            {
                server.PartnerId = partner;
            }
            // A token set by hand that the server never issued gets the expiry text.
            Assert.Equal("Token 失效,请重新初始化", new ValnerexConnector("obno7") { TOKEN = "expired" }.BindDevice(Gw2, "654321"));
        }

        // An account with gateway A1B2C3D40001 bound; its binding.
        Binding Seed(string name)
        {
            // The same lock that Device and EpData take around every read of server.State.
            lock (server.State)
            {
                Account account = server.State.AddAccount(name, "pw");
                // Bind returns null on success, so anything else fails the seed at once.
                Assert.Null(server.State.Bind(account, Gw, "123456", ""));
                return account.FindBinding(Gw);
            }
        }

        static ROOM_LOGIN_OBJECT Login(string name, string password)
        {
            OverallSituation.WL_LOGIN(name, password);
            // A login counts as answered when either Status or Debug is set.
            return Until(() => OverallSituation.ROOM_LO, r => r.Status != null || r.Debug != null);
        }

        // Polls a result until done holds (the WL_ calls answer on a thread of their own), for up to 10 s.
        static T Until<T>(Func<T> read, Func<T, bool> done)
        {
            // 400 polls of 25 ms give the 10 s; after a timeout read() runs once more and the last
            // value is returned, so the caller's assertion fails rather than Until throwing.
            for (int i = 0; i < 400 && !done(read()); i++)
                Thread.Sleep(25);
            return read();
        }

        DeviceRecord Device(string gwID, string devID)
        {
            lock (server.State)
                return server.State.FindGateway(gwID).device_childs.Find(d => d.device_childId == devID);
        }

        // The device's endpoint data in the cloud once it is the expected one (or done holds).
        string EpData(string gwID, string devID, string expected, Func<string, bool> done = null)
        {
            // Without done or expected the first value read counts; the second lock is taken by
            // the same thread, so it does not block.
            return Until(() => { lock (server.State) return Device(gwID, devID).data[0].epData; }, d => done != null ? done(d) : expected == null || d == expected);
        }

        static _DEVICE_DATA Data(string devID, string type, string epData)
        {
            // Every panel test uses endpoint "14" with epType equal to type, on gateway Gw.
            return new _DEVICE_DATA { gwID = Gw, devID = devID, type = type, ep = "14", epType = type, epData = epData };
        }

        static void Frame()
        {
            // Each frame advances engine time by 0.02 s, then 10 ms of real time passes before the
            // next one.
            EngineLoop.Frame(0.02f);
            Thread.Sleep(10);
        }

        static void Press(GameObject target)
        {
            // The press and the release each get their own frame, so the panel sees them one after
            // the other.
            target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            Frame();
            target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            Frame();
        }

        static void Close(GameObject allOff)
        {
            allOff.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            // Clicking ALLOFF must hide the panel's parent object.
            Assert.False(allOff.transform.parent.gameObject.activeSelf);
        }
    }
}
