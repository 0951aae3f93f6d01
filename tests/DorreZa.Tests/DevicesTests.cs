using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using CloudStandIn;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DorreZa.Tests
{
    // The gateways' devices in the 2D editor: the device tab (GwView), pairing, finding, placing, the device details
    // (DeviceInfoView) and the live state over MQTT; each through the player against the cloud stand-in, its gateways and broker.
    [Collection("Player")]
    public class DevicesTests
    {
        const string Gw = "A1B2C3D40001";

        // A 400 x 300 room as the 2D editor saves it (screen = plan + (960, 540)), with the furniture and devices given.
        static string Plan(string items = "", string devices = "")
        {
            return "{\"pointMax\":7,\"savePoint\":{\"P2\":{\"x\":-200.0,\"y\":-150.0},\"P3\":{\"x\":200.0,\"y\":-150.0},"
                + "\"P4\":{\"x\":200.0,\"y\":150.0},\"P5\":{\"x\":-200.0,\"y\":150.0}},\"saveLine\":{\"P2,P3\":8.0,\"P3,P4\":8.0,"
                + "\"P4,P5\":8.0,\"P5,P2\":8.0},\"saveItem\":[" + items + "],\"saveDevice\":[" + devices + "],\"saveMesh\":[{\"angel\":0.0,"
                + "\"scale\":0.0,\"style\":4,\"path\":[\"P2\",\"P3\",\"P4\",\"P5\"]}],\"lock2D\":false}";
        }

        // A desk lamp at (-100, 0), its power port linked to the switch D40001000101 when asked.
        static string Lamp(bool linked)
        {
            return "{\"modelType\":0,\"name\":\"lamp_desk\",\"Pos2D\":{\"x\":-100,\"y\":0},\"Angle\":0.0,\"Label\":\"\"" + (linked
                ? ",\"portData\":{\"ep\":\"14\",\"epType\":\"11\",\"gwID\":\"" + Gw + "\",\"device_childId\":\"D40001000101\"}" : "") + "}";
        }

        // The switch D40001000101 on the right wall at (175, 20).
        const string Switch = "{\"deviceID\":\"D40001000101\",\"Pos2D\":{\"x\":175.0,\"y\":20.0},\"isLock\":false,\"gwID\":\"" + Gw
            + "\",\"configid\":\"11\",\"angle\":90.0,\"show\":true}";

        // The dimmer D40001000104 at (0, -100).
        const string Dimmer = "{\"deviceID\":\"D40001000104\",\"Pos2D\":{\"x\":0.0,\"y\":-100.0},\"isLock\":false,\"gwID\":\"" + Gw
            + "\",\"configid\":\"12\",\"angle\":0.0,\"show\":true}";

        // A server with the account "tester1" (the first gateways of gateways.json bound, A1B2C3D40001 first) and its room "客厅" on it,
        // and a player that logs in by itself and opens the room in the 2D editor.
        sealed class Session : PlayerSession
        {
            // missingIcon: a device type whose plan icon the cloud does not have.
            public Session(string plan = null, int gateways = 1, string missingIcon = null)
            {
                if (missingIcon != null)
                    Server.State.ImageAssets.Remove("UI_" + missingIcon + "T.png");
                AddAccount(gateways);
                AddRoom("客厅", plan ?? Plan(), "2D", Gw);
                StartPlayer();
                WaitForList();
                Run("click itemRoot/1");
                WaitFor("LabelArea [UILabel] text=\"12.00㎡\"");
            }

            // The catalogue's device tab, once the room gateway's devices have come.
            public string DeviceTab()
            {
                Run("click buttonPlus", "wait 0.5", "click DeviceView/2");
                return WaitFor("dRoot [UIGrid]\n            0 [UIDeviceButton");
            }

            // A finger put down, moved through the points and lifted at the last.
            public string Drag(params (int x, int y)[] path)
            {
                List<string> commands = new List<string> { "touch down " + path[0].x + " " + path[0].y, "wait 0.1" };
                foreach ((int x, int y) in path.Skip(1))
                    commands.AddRange(new[] { "touch move " + x + " " + y, "wait 0.1" });
                commands.Add("touch up " + path.Last().x + " " + path.Last().y);
                return Run(commands.ToArray());
            }

            public DeviceRecord Device(string id)
            {
                return Locked(() => Server.State.FindGateway(Gw).device_childs.Find(d => d.device_childId == id));
            }
        }

        // The device tab's visible devices in order: the name, " offline" when the offline mark shows, " added" when on the plan.
        static List<string> Tiles(string tree)
        {
            List<string> tiles = new List<string>();
            bool inTile = false;
            foreach (string line in tree.Split('\n'))
            {
                if (!line.StartsWith("              "))
                {
                    inTile = Regex.IsMatch(line, "^            \\d+ \\[UIDeviceButton");
                    if (inTile)
                        tiles.Add("");
                    continue;
                }
                Match name = Regex.Match(line, "^              buttonText \\[UILabel\\] text=\"(.*)\"$");
                if (inTile && name.Success)
                    tiles[tiles.Count - 1] = name.Groups[1].Value;
                else if (inTile && (line == "              status" || line == "              isAdd"))
                    tiles[tiles.Count - 1] += line.EndsWith("status") ? " offline" : " added";
            }
            return tiles;
        }

        [Fact]
        public void DeviceTabListsAGatewaysDevicesByCategoryWithTheOfflineFilterSearchAndRefresh()
        {
            using (Session s = new Session(gateways: 0))
            {
                // No gateway bound to the account: the tab stays on the furniture and tells why.
                string tree = s.Run("click buttonPlus", "wait 0.5", "click DeviceView/2");
                Assert.Contains("TipText [UILabel] text=\"未检测到有网关！请到我的账号里绑定网关！\"", tree);
                Assert.DoesNotContain("GwView", tree);
            }
            using (Session s = new Session(gateways: 2))
            {
                // The room's gateway at once, its devices sorted by category (the switch has none, then the lights' category 1).
                string tree = s.DeviceTab();
                Assert.Contains("gwLabel [UILabel] text=\"当前网关:\"", tree);
                Assert.Equal(new[] { "照明开关", "LED炫彩灯", "无线智能调色温调光LED灯", "调光开关" }, Tiles(tree));
                Assert.Contains("sprite [UITexture] texture=UI_90 4x4", tree);
                Assert.Equal(new[] { "LED炫彩灯", "无线智能调色温调光LED灯", "调光开关" }, Tiles(s.Run("click GwView/1")));
                Assert.Empty(Tiles(s.Run("click GwView/3")));
                Assert.Equal(4, Tiles(s.Run("click GwView/0")).Count);

                // Search keeps the devices whose name has any character asked for; a new search starts from the tab again.
                Assert.Equal(new[] { "照明开关", "LED炫彩灯", "调光开关" }, Tiles(s.Run("input serchLabel 彩开", "click serchButton")));
                Assert.Equal(new[] { "LED炫彩灯" }, Tiles(s.Run("input serchLabel 彩", "click serchButton")));
                Assert.Equal(new[] { "照明开关", "调光开关" }, Tiles(s.Run("input serchLabel 开", "click serchButton")));

                // Refresh reads the gateway again: a name given elsewhere, a device gone offline (hidden until the filter is on).
                s.Locked(() => s.Server.State.FindGateway(Gw).device_childs[0].deviceName = "走廊开关");
                s.Locked(() => s.Server.State.FindGateway(Gw).device_childs[3].status = "0");
                s.Run("click updateButton");
                tree = s.WaitFor("text=\"走廊开关\"");
                Assert.Equal(new[] { "走廊开关", "LED炫彩灯", "无线智能调色温调光LED灯" }, Tiles(tree));
                Assert.Equal(new[] { "走廊开关", "LED炫彩灯", "无线智能调色温调光LED灯", "调光开关 offline" },
                    Tiles(s.Run("click lixianDeviceButton")));

                // Another of the account's gateways, chosen in the pop-up list: its devices, the offline one shown and marked.
                s.Run("click currentGw", "click A1B2C3D40002");
                tree = s.WaitFor("text=\"指纹门锁\"");
                Assert.Equal(new[] { "照明开关 offline", "指纹门锁", "温湿度检测器" }, Tiles(tree));
            }
            using (Session s = new Session())
            {
                // The cloud refuses the gateway's devices: a tab taken meanwhile filters them once a refresh brings them.
                GatewayRecord gw = s.Locked(() => s.Server.State.FindGateway(Gw));
                s.Locked(() => s.Server.State.Gateways.Remove(gw));
                Assert.DoesNotContain("Exception", s.Log(() => s.Run("click buttonPlus", "wait 0.5", "click DeviceView/2", "click GwView/1",
                    "click lixianDeviceButton", "click serchButton")));
                lock (s.Server.State)
                    s.Server.State.Gateways.Add(gw);
                s.Run("click updateButton");
                Assert.Equal(new[] { "LED炫彩灯", "无线智能调色温调光LED灯", "调光开关" }, Tiles(s.WaitFor("[UIDeviceButton")));
            }
        }

        [Fact]
        public void PairingLetsTheGatewaysWaitingDeviceJoinAndItShowsInTheList()
        {
            using (Session s = new Session())
            {
                s.DeviceTab();
                s.Run("click addDeviceButton");
                s.WaitFor("contentLabel [UILabel] text=\"设备加网：设备Set键快速按四下");
                Assert.NotNull(s.Device("D40001000105"));
                Assert.Empty(s.Locked(() => s.Server.State.FindGateway(Gw).waiting));

                // Confirming the hint reads the list again: the curtain is in (category 2, last).
                s.Run("click okButton");
                string tree = s.WaitFor("text=\"一路可调窗帘\"");
                Assert.Equal(new[] { "照明开关", "LED炫彩灯", "无线智能调色温调光LED灯", "调光开关", "一路可调窗帘" }, Tiles(tree));
                Assert.DoesNotContain("PopView", tree);

                // Nobody else waits: pairing again adds nothing.
                s.Run("click addDeviceButton");
                s.WaitFor("okButton");
                tree = s.Run("click okButton", "wait 1");
                Assert.Equal(5, Tiles(tree).Count);
            }
        }

        [Fact]
        public void FindingADeviceMakesItBlinkUntilTheUserFindsIt()
        {
            using (Session s = new Session())
            {
                s.DeviceTab();
                s.Run("click dRoot/1/findDevice");
                s.WaitFor("contentLabel [UILabel] text=\"你的设备会闪三十秒，请查找\"");
                Blink blink = s.Locked(() => Assert.Single(s.Server.State.Blinks));
                Assert.Equal(new object[] { Gw, "D40001000102", 30 }, new object[] { blink.gwID, blink.deviceID, blink.Seconds });

                // "Not found" makes it blink again; "found" closes the question.
                s.Run("click leftButton");
                s.Until(() => s.Server.State.Blinks.Count == 2);
                s.WaitFor("rightLabel [UILabel] text=\"已找到\"");
                s.Run("click rightButton");
                s.WaitFor("PopView", true);
                Assert.Equal(2, s.Locked(() => s.Server.State.Blinks.Count));
            }
        }

        [Fact]
        public void PlacedDevicesGoOnAWallOrIntoALamp()
        {
            using (Session s = new Session(Plan(Lamp(false))))
            {
                // A long press takes the switch out of the tab under the finger; dragged near the right wall it lands on it, and the
                // tab comes back showing it placed.
                s.DeviceTab();
                s.Run("touch down 960 300", "press dRoot/0", "wait 1.5", "touch move 1000 400", "wait 0.1", "touch move 1100 560", "wait 0.1",
                    "touch up 1100 560", "release dRoot/0");
                string tree = s.WaitFor("texture=UI_11 4x4\n              findDevice [UIButton, UIEventListener]\n              isAdd");
                Assert.Contains("    1 [Image, Furniture] at=(175,20)\n", tree);

                // The bulb, picked and added, comes to the middle; selected, the lamps show their light port; dropped on the
                // desk lamp's port, the bulb goes into the lamp and leaves the plan.
                s.Run("click dRoot/1", "click insertButton", "wait 0.5");
                tree = s.Run("touch down 960 540", "touch up 960 540", "wait 0.5");
                Assert.Contains("    2 [Image, Furniture]\n", tree);
                Assert.Contains("PowerLight(Clone) [Image, FurniturePort] at=(0,-51)", tree);
                tree = s.Drag((960, 540), (900, 510), (860, 489));
                Assert.DoesNotContain("    2 [Image, Furniture]", tree);

                JObject plan = s.SavedPlan();
                Assert.Equal("D40001000102", (string)plan["saveItem"][0]["powerLightData"]["device_childId"]);
                JToken[] devices = plan["saveDevice"].OrderBy(d => (string)d["deviceID"]).ToArray();
                Assert.Equal(new[] { "D40001000101", "D40001000102" }, devices.Select(d => (string)d["deviceID"]));
                Assert.Equal(new object[] { 175f, 20f, true }, new object[] { (float)devices[0]["Pos2D"]["x"], (float)devices[0]["Pos2D"]["y"], (bool)devices[0]["show"] });
                Assert.False((bool)devices[1]["show"]);
            }
        }

        // A saved dimmer whose plan icon the cloud lacks is drawn as a stand-in picture: the room opens with its desk lamp, whose
        // light holds the bulb; the lamp deleted gives the bulb back, 100 below it, and the plan is saved with the dimmer.
        [Fact]
        public void ADeviceWithNoIconKeepsItsPlaceInTheRoom()
        {
            string lamp = "{\"modelType\":0,\"name\":\"lamp_desk\",\"Pos2D\":{\"x\":-100,\"y\":0},\"Angle\":0.0,\"Label\":\"\",\"powerLightData\":{\"ep\":\"14\","
                + "\"epType\":\"90\",\"gwID\":\"" + Gw + "\",\"device_childId\":\"D40001000102\"}}";
            string devices = "{\"deviceID\":\"D40001000104\",\"Pos2D\":{\"x\":100.0,\"y\":100.0},\"gwID\":\"" + Gw + "\",\"configid\":\"12\",\"show\":true},"
                + "{\"deviceID\":\"D40001000102\",\"Pos2D\":{\"x\":0.0,\"y\":0.0},\"gwID\":\"" + Gw + "\",\"configid\":\"90\",\"show\":false}";
            using (Session s = new Session(Plan(lamp, devices), missingIcon: "12"))
            {
                s.Run("touch down 860 540", "touch up 860 540", "wait 0.2", "click BtnDelete");
                JObject plan = s.SavedPlan();
                Assert.Empty(plan["saveItem"]);
                Assert.Equal(new[] { "D40001000104", "D40001000102" }, plan["saveDevice"].Select(d => (string)d["deviceID"]));
                JToken bulb = plan["saveDevice"][1];
                Assert.Equal(new object[] { -100f, -100f, true }, new object[] { (float)bulb["Pos2D"]["x"], (float)bulb["Pos2D"]["y"], (bool)bulb["show"] });
            }
        }

        [Fact]
        public void DeviceDetailsRenameFindLockAndUnlinkAndTheNewNameComesBackOverMqtt()
        {
            using (Session s = new Session(Plan(Lamp(true), Switch + "," + Dimmer)))
            {
                // The saved switch is on the plan; selected, its details show its type's name, its port and the linked lamp.
                string tree = s.Run("touch down 1135 560", "touch up 1135 560", "wait 0.5", "click BtnDeviceInfo", "wait 0.5");
                Assert.Contains("nameLabel [UILabel] text=\"照明开关\"", tree);
                Assert.Contains("Device1\n        0 [BoxCollider, UIInput] value=\"Ep1\"", tree);
                Assert.Contains("DeviceBtnNames 0 [UILabel] text=\"解除设备\"", tree);

                s.Run("input textLabel 客厅开关");
                s.Until(() => s.Device("D40001000101").deviceName == "客厅开关");
                s.Run("input Device1/0 吊灯");
                s.Until(() => s.Device("D40001000101").data[0].epName == "吊灯");
                tree = s.Run("wait 0.5");
                Assert.Contains("nameLabel [UILabel] text=\"客厅开关\"", tree);
                Assert.Contains("0 [BoxCollider, UIInput] value=\"吊灯\"", tree);

                s.Run("click DeviceInfoView/findDevice");
                s.WaitFor("contentLabel [UILabel] text=\"你的设备会闪三十秒，请查找\"");
                Assert.Equal("D40001000101", s.Locked(() => Assert.Single(s.Server.State.Blinks)).deviceID);
                s.Run("click rightButton");

                // Locked, unlinked from the lamp and given a skin, as it shows when opened again; a locked device does not move.
                tree = s.Run("click lockButton", "click Device1/DeviceBtn", "click DeviceInfoView/texture", "click skinRoot/0");
                Assert.Contains("DeviceBtnNames 0 [UILabel] text=\"未连接\"", tree);
                tree = s.Run("click closeButton", "wait 0.5", "click BtnDeviceInfo", "wait 0.5");
                Assert.Contains("DeviceBtnNames 0 [UILabel] text=\"未连接\"", tree);
                Assert.Contains("texture [UITexture, UIEventListener] texture=switch_1 4x4", tree);
                // The dimmer's details opened and closed give it no skin; the switch's skin deleted is gone.
                s.Run("click closeButton", "wait 0.5", "touch down 960 440", "touch up 960 440", "wait 0.5", "click BtnDeviceInfo", "wait 0.5",
                    "click closeButton", "wait 0.5", "touch down 1135 560", "touch up 1135 560", "wait 0.5", "click BtnDeviceInfo", "wait 0.5",
                    "click deleteButton", "click closeButton", "wait 0.5");
                tree = s.Drag((1135, 560), (1100, 500), (1000, 450));
                Assert.Contains("    0 [Image, Furniture] at=(175,20)\n", tree);
                JObject plan = s.SavedPlan();
                Assert.True((bool)plan["saveDevice"][0]["isLock"]);
                Assert.All(plan["saveDevice"], d => Assert.Equal(JTokenType.Null, d["skin"].Type));
                Assert.Equal(JTokenType.Null, plan["saveItem"][0]["portData"].Type);

                // The list has the new name; a rename from another phone reaches it over MQTT, with no refresh.
                Assert.Equal("客厅开关 added", Tiles(s.DeviceTab())[0]);
                HttpRequestMessage rename = new HttpRequestMessage(HttpMethod.Post, s.Server.BaseUrl + "DeviceSystem/servlet/Devices");
                rename.Headers.Add("cmd", "room");
                rename.Headers.Add("Type", "control");
                rename.Content = new StringContent("{\"cmd\":\"21\",\"mode\":\"2\",\"deviceID\":\"D40001000101\",\"gwID\":\"" + Gw
                    + "\",\"name\":\"玄关开关\",\"type\":\"11\",\"ep\":\"14\",\"epType\":\"11\",\"epName\":\"吊灯\"}", Encoding.UTF8);
                using (HttpClient http = new HttpClient())
                    Assert.Equal("0", http.Send(rename).Headers.GetValues("STATUS").Single());
                Assert.Equal("玄关开关 added", Tiles(s.WaitFor("text=\"玄关开关\""))[0]);
            }
        }

        [Fact]
        public void LiveStateReportsOfAnUnknownDeviceAndAGatewayGoingOffline()
        {
            using (Session s = new Session())
            {
                Assert.DoesNotContain("Exception", s.Log(() =>
                {
                    s.DeviceTab();

                    // The gateway goes offline: each device is reported offline and marked so; a refresh then hides them all
                    // (the offline filter is off); back online, the marks go.
                    DevicesApi.SetOnline(s.Server, Gw, false);
                    string tree = s.WaitFor("调光开关\"\n              selectKuang\n              status");
                    Assert.Equal(new[] { "照明开关 offline", "LED炫彩灯 offline", "无线智能调色温调光LED灯 offline", "调光开关 offline" }, Tiles(tree));
                    s.Run("click updateButton");
                    s.WaitFor("[UIDeviceButton", true);
                    Assert.Equal(4, Tiles(s.Run("click lixianDeviceButton")).Count);
                    DevicesApi.SetOnline(s.Server, Gw, true);
                    tree = s.WaitFor("              status\n", true);
                    Assert.Equal(new[] { "照明开关", "LED炫彩灯", "无线智能调色温调光LED灯", "调光开关" }, Tiles(tree));

                    // A report of a device the client does not know changes nothing shown; the next report of a known one does.
                    s.Server.Broker.Publish(Gw + "/D40001000199", "{\"device_childId\":\"D40001000199\",\"deviceType\":\"11\",\"status\":\"0\","
                        + "\"data\":[{\"ep\":\"14\",\"epType\":\"11\",\"epData\":\"1\"}]}").Wait();
                    s.Server.Broker.Publish(Gw + "/D40001000102", "{\"deviceName\":\"门厅灯\"}").Wait();
                    tree = s.WaitFor("text=\"门厅灯\"");
                    Assert.Equal(new[] { "照明开关", "门厅灯", "无线智能调色温调光LED灯", "调光开关" }, Tiles(tree));
                }));
            }
        }
    }
}
