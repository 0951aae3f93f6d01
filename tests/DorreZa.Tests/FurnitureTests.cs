using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DorreZa.Tests
{
    // Furniture in the 2D editor (Home scene, Make2D under LineView's toolbar), each job through the player from a new custom
    // room: the catalogue ("+", DeviceView's first tab), placing, moving, snapping and turning items, editing the selected one,
    // linking switches, saving and reopening. Screen (x, y) is plan (x - 960, y - 540); the room drawn by Room() spans plan
    // (-260,-140)..(140,160), walls 8 thick.
    [Collection("Player")]
    public class FurnitureTests
    {
        sealed class Session : PlayerSession
        {
            // Logged in (remembered password) and in the 2D editor of a new custom room.
            public Session()
            {
                AddAccount(1);
                StartPlayer();
                WaitForList();
                Run("click itemRoot/0", "wait 0.5", "click buttonZidingyi", "click buttonZidingyi");
                WaitFor("LabelArea [UILabel] text=\"0.00㎡\"");
            }

            // A 400 x 300 room drawn with the rectangle tool.
            public void Room()
            {
                Run("touch down 700 400", "wait 0.5", "touch move 900 500", "touch move 1100 700", "touch up 1100 700");
            }

            // The catalogue opened, the named items tapped (one each) and added: they land in the middle of the screen.
            public string Add(params string[] names)
            {
                string tree = Run("click buttonPlus", "wait 0.5");
                foreach (string name in names)
                    Run("click fRoot/" + Button(tree, name));
                return Run("click insertButton", "wait 0.5");
            }

            // A device of the bound gateway (by its type's name) placed from the catalogue's device tab, in the middle of the
            // screen.
            public string AddDevice(string typeName)
            {
                string tree = Run("click buttonPlus", "wait 0.5", "click DeviceView/2");
                if (!tree.Contains("[UIDeviceButton"))
                    Run("click gwRoot/0");
                tree = WaitFor("[UIDeviceButton");
                Match m = Regex.Match(tree, @"(\d+) \[UIDeviceButton[^\n]*\n\s+buttonText \[UILabel\] text=""" + typeName + "\"");
                Assert.True(m.Success, typeName);
                return Run("click dRoot/" + m.Groups[1].Value, "click insertButton", "wait 0.5");
            }

            // A finger put down at the first point, moved through the others and lifted at the last; the tree before it lifts.
            public string Drag(params (int x, int y)[] path)
            {
                List<string> commands = new List<string> { "touch down " + path[0].x + " " + path[0].y };
                foreach ((int x, int y) in path.Skip(1))
                    commands.Add("touch move " + x + " " + y);
                string tree = Run(commands.ToArray());
                Run("touch up " + path.Last().x + " " + path.Last().y);
                return tree;
            }

            public string Tap(int x, int y)
            {
                return Run("touch down " + x + " " + y, "touch up " + x + " " + y, "wait 0.2");
            }
        }

        // The catalogue button (its name, a number) of an item.
        static string Button(string tree, string goodsName)
        {
            Match m = Regex.Match(tree, @"(\d+) \[UIFurnitureButton[^\n]*\n\s+buttonText \[UILabel\] text=""" + goodsName + "\"");
            Assert.True(m.Success, goodsName);
            return m.Groups[1].Value;
        }

        // The catalogue items shown, by their names.
        static List<string> Shown(string tree)
        {
            return Regex.Matches(tree, @"\[UIFurnitureButton[^\n]*\n\s+buttonText \[UILabel\] text=""([^""]*)""")
                .Select(m => m.Groups[1].Value).ToList();
        }

        // The items placed in the plan: name (their ItemDic key) -> "x,y".
        static Dictionary<string, string> Placed(string tree)
        {
            return Regex.Matches(tree, @"\n    (\d+) \[Image, Furniture\]( at=\(([^)]*)\))?").ToDictionary(m => m.Groups[1].Value,
                m => m.Groups[2].Success ? m.Groups[3].Value : "0,0");
        }

        // The lengths the distance rulers from a dragged item to the walls show.
        static List<string> Rulers(string tree)
        {
            return Regex.Matches(tree, @"FurnitureStaff\(Clone\) \[Staff\][^\n]*\n\s+Text \[Text\] text=""([^""]*)""")
                .Select(m => m.Groups[1].Value).OrderBy(t => t).ToList();
        }

        static JObject Item(JObject plan, string name)
        {
            return (JObject)plan["saveItem"].Single(i => (string)i["name"] == name);
        }

        static string Pos(JObject item)
        {
            return Math.Round((float)item["Pos2D"]["x"], 2) + "," + Math.Round((float)item["Pos2D"]["y"], 2);
        }

        [Fact]
        public void TheCatalogueShowsTheCloudsCategoriesAndItemsFindsByNameAndAddsTheChosenOnes()
        {
            using (Session s = new Session())
            {
                string tree = s.Run("click buttonPlus", "wait 0.5");
                Assert.Contains("FurnitureView [UIFurnitureView]", tree);
                JsonArray tops = s.Server.State.Catalogue["HRM_FA"].AsArray();
                const string cell = "\n              ";
                for (int i = 0; i < tops.Count; i++)
                    Assert.Contains("    " + i + " [UIFurnitureToggleButton, UIToggle, UIEventListener] value=" + (i == 0 ? "on" : "off")
                        + cell + "buttonText [UILabel] text=\"" + (string)tops[i]["TopName"] + "\""
                        + cell + "background [UITexture] texture=" + tops[i]["TopTypename"] + "_1 4x4"
                        + cell + "checkmark [UITexture] texture=" + tops[i]["TopTypename"] + "_2 4x4\n", tree);
                // Every item with its sizes and picture; each category starts a row of three, blank cells fill the gaps.
                List<string> shown = Shown(tree);
                JsonNode[] items = s.Server.State.Catalogue["RM"].AsArray().ToArray();
                Assert.Equal(items.Select(rm => (string)rm["GoodsName"]), shown.Where(n => n != ""));
                foreach (JsonNode rm in items)
                    Assert.Contains("text=\"" + (string)rm["GoodsName"] + "\""
                        + cell + "valueText [UILabel] text=\"l:" + rm["Length"] + "cm w:" + rm["Width"] + "cm h:" + rm["Height"] + "\""
                        + cell + "background [UITexture] texture=" + rm["MapFileName"] + " 4x4\n", tree);
                foreach (JsonNode top in tops)
                {
                    JsonNode first = items.First(rm => (string)rm["TopName"] == (string)top["TopName"]);
                    Assert.Equal(0, shown.IndexOf((string)first["GoodsName"]) % 3);
                }

                // A tab moves the selection frame to it (and the list to its first row).
                tree = s.Run("click tRoot/3");
                Assert.Contains("3 [UIFurnitureToggleButton, UIToggle, UIEventListener] value=on\n", tree);
                Assert.Contains("0 [UIFurnitureToggleButton, UIToggle, UIEventListener] value=off\n", tree);
                Assert.Matches("3 \\[UIFurnitureToggleButton[^\\n]*\\n(\\s{14}[^\\n]*\\n)*\\s{14}tSelect\\n", tree);

                // Search: names holding any of the characters typed; nothing typed shows all again.
                tree = s.Run("input serchLabel 灯", "click serchButton");
                Assert.Equal(new[] { "吸顶灯", "台灯" }, Shown(tree));
                tree = s.Run("input serchLabel \"\"", "click serchButton");
                Assert.Equal(shown, Shown(tree));

                // A tap opens an item's quantity slider at one; the add button counts them and adds them to the plan.
                Assert.DoesNotContain("insertButton", tree);
                tree = s.Run("click fRoot/" + Button(tree, "书桌"), "click fRoot/" + Button(tree, "电视"));
                Assert.Equal(2, Regex.Matches(tree, @"slider \[UISlider\] value=0.1\n").Count);
                Assert.Contains("insertButton [UIButton, UIEventListener]\n          insertLabel [UILabel] text=\"添加项目(2)\"", tree);
                // Dragged to 0.3, a slider counts three.
                tree = s.Run("input fRoot/" + Button(tree, "书桌") + "/slider 0.3");
                Assert.Contains("insertLabel [UILabel] text=\"添加项目(4)\"", tree);
                tree = s.Run("click insertButton", "wait 0.5");
                Assert.DoesNotContain("DeviceView", tree);
                Assert.Contains("LineView [UILineView]", tree);
                Assert.Equal(new[] { "0,0", "0,0", "0,0", "0,0" }, Placed(tree).Values);
                JObject plan = s.SavedPlan();
                Assert.Equal(new[] { "desk", "desk", "desk", "tv" }, plan["saveItem"].Select(i => (string)i["name"]).OrderBy(n => n));

                // A blank cell takes no tap.
                tree = s.Run("click buttonPlus", "wait 0.5", "click fRoot/" + shown.IndexOf(""));
                Assert.DoesNotContain("insertButton", tree);
            }
        }

        [Fact]
        public void AnItemIsTappedToSelectThenDraggedByTheFingerAndTurnedWithASecondFinger()
        {
            using (Session s = new Session())
            {
                s.Add("书桌");
                string tree = s.Tap(960, 540);
                Assert.Contains("ControlView [UIControlView]\n      Layer1\n        BtnInfo", tree);

                // The item follows the finger from where it was grabbed.
                tree = s.Drag((1000, 560), (1050, 600), (1100, 700));
                Assert.Equal("100,140", Placed(tree)["0"]);
                Assert.Empty(Rulers(tree));

                // Held by one finger, turned by the other round it: 60°, then 90°; the angle shows beside the guide.
                tree = s.Run("touch down 1060 680", "touch2 down 1260 680", "touch2 move 1160 853");
                Assert.Contains("text=\" 59°\"", tree);
                tree = s.Run("touch2 move 1060 880");
                Assert.Contains("text=\" 90°\"", tree);
                tree = s.Run("touch2 up 1060 880", "touch up 1060 680");
                Assert.DoesNotContain("angleText", tree);
                JObject desk = Item(s.SavedPlan(), "desk");
                Assert.Equal("100,140", Pos(desk));
                Assert.Equal(90f, (float)desk["Angle"], 2);
            }
        }

        [Fact]
        public void ALongPressedItemComesUnderTheFingerIsDraggedAndTheCatalogueComesBack()
        {
            using (Session s = new Session())
            {
                string tree = s.Run("click buttonPlus", "wait 0.5");
                string sofa = Button(tree, "三人沙发");
                // The finger is down on the item; after 0.4 s the catalogue fades out and the item is under the finger.
                s.Run("touch down 300 300", "press fRoot/" + sofa);
                tree = s.WaitFor("    0 [Image, Furniture]");
                Assert.DoesNotContain("DeviceView", tree);
                Assert.Equal("-660,-240", Placed(tree)["0"]);
                tree = s.Run("touch move 400 350", "touch move 500 400");
                Assert.Equal("-460,-140", Placed(tree)["0"]);
                tree = s.Run("touch up 500 400", "release fRoot/" + sofa, "wait 0.5");
                Assert.Contains("DeviceView [UIDeviceView]", tree);
                Assert.Contains("FurnitureView [UIFurnitureView]", tree);
                s.Run("click closeButton");
                Assert.Equal("-460,-140", Pos(Item(s.SavedPlan(), "sofa_three")));
            }
        }

        // Doors and windows go onto the nearest wall's centre line, turned along it; other items, when snapping is on, go against
        // the nearest wall within their half diagonal (a sofa turned round to face away from it); the rulers show the distances
        // from the item's sides to the walls while it is dragged.
        [Fact]
        public void SnappingRules()
        {
            using (Session s = new Session())
            {
                s.Room();

                // The door (90 x 10): dragged towards the right wall, it sits on the wall at the finger's height.
                s.Add("单开门");
                s.Tap(960, 540);
                string tree = s.Drag((960, 540), (1000, 550), (1080, 560));
                Assert.Equal("140,20", Placed(tree)["0"]);
                Assert.Equal(new[] { "111", "391", "91" }, Rulers(tree));
                Assert.Empty(Rulers(s.Run("wait 0.2")));

                // The window (120 x 10): onto the top wall, from well inside the room.
                s.Add("双开窗");
                s.Tap(960, 540);
                tree = s.Drag((960, 540), (900, 600), (860, 640));
                Assert.Equal("-100,160", Placed(tree)["1"]);

                // The sofa (220 x 90) near the bottom wall: against its inner side.
                s.Add("三人沙发");
                s.Tap(960, 540);
                tree = s.Drag((960, 540), (960, 510), (960, 480));
                Assert.Equal("0,-91", Placed(tree)["2"]);
                Assert.Equal(new[] { "0", "146", "202", "26" }, Rulers(tree));

                JObject plan = s.SavedPlan();
                Assert.Equal(90f, Math.Abs((float)Item(plan, "door_single")["Angle"]) % 180, 2);
                Assert.Equal(0f, (float)Item(plan, "window_double")["Angle"] % 180, 2);
                Assert.Equal(180f, (float)Item(plan, "sofa_three")["Angle"] % 360, 2);

                // Snapping off: the sofa, dragged up and back down, stays where the finger leaves it; the door still snaps.
                s.Run("click BtnSetting", "click Setting_BtnXiFu", "click Setting_BtnClose");
                s.Tap(960, 449);
                tree = s.Drag((960, 449), (960, 500), (960, 549));
                Assert.Equal("0,9", Placed(tree)["2"]);
                tree = s.Drag((960, 549), (960, 500), (960, 470));
                Assert.Equal("0,-70", Placed(tree)["2"]);
                s.Tap(1100, 560);
                tree = s.Drag((1100, 560), (1095, 600), (1090, 650));
                Assert.Equal("140,110", Placed(tree)["0"]);
            }
        }

        // The link lines drawn (a selected device's links).
        static int Links(string tree)
        {
            return Regex.Matches(tree, @"\n    \d+\n").Count;
        }

        static string LinkedTo(JObject plan, string name)
        {
            JToken port = Item(plan, name)["portData"];
            return port.Type == JTokenType.Null ? null : port["gwID"] + "/" + port["device_childId"] + "/" + port["ep"];
        }

        // A device's port (shown while the device is selected) is dragged onto an appliance's power port to link them; a tap on a
        // linked power port, or the appliance's info panel, unlinks it; a selected device shows its links' lines; deleting a
        // device removes its links, and only its own.
        [Fact]
        public void LinkingRules()
        {
            using (Session s = new Session())
            {
                // A television (power port 51 above it) at (-200,0), a fridge (68.5 above) at (200,0), a switch (port 61 above
                // it) at (0,-200) and a dimmer at (0,0).
                s.Add("电视");
                s.Tap(960, 540);
                s.Drag((960, 540), (900, 540), (760, 540));
                s.Add("冰箱");
                s.Tap(960, 540);
                s.Drag((960, 540), (1000, 540), (1160, 540));
                s.AddDevice("照明开关");
                s.Tap(960, 540);
                s.Drag((960, 540), (960, 500), (960, 340));
                s.AddDevice("调光开关");
                string tree = s.Tap(960, 540);
                Assert.Contains("ControlView [UIControlView]\n      Layer2\n", tree);
                Assert.Contains("      Power(Clone) [Image, FurniturePort] at=(0,51)\n", tree);
                Assert.Contains("      0 [Image] at=(0,61)\n", tree);

                // The dimmer to the fridge, the switch to the television: the line shows once the finger lifts on the port.
                tree = s.Drag((960, 601), (1050, 600), (1160, 608));
                Assert.Equal(0, Links(tree));
                Assert.Equal(1, Links(s.Run("wait 0.2")));
                s.Tap(960, 340);
                tree = s.Drag((960, 401), (900, 450), (760, 591));
                Assert.Equal(1, Links(s.Run("wait 0.2")));
                JObject plan = s.SavedPlan();
                Assert.Equal("A1B2C3D40001/D40001000101/14", LinkedTo(plan, "tv"));
                Assert.Equal("A1B2C3D40001/D40001000104/14", LinkedTo(plan, "fridge"));

                // Deselected, no lines; the device selected again shows its own.
                Assert.Equal(0, Links(s.Tap(1500, 900)));
                Assert.Equal(1, Links(s.Tap(960, 340)));

                // A tap on the linked port unlinks it.
                Assert.Equal(0, Links(s.Tap(760, 591)));
                Assert.Null(LinkedTo(s.SavedPlan(), "tv"));

                // Linked again; the television's panel shows the link (the port has no name: "Key1") and its button unlinks it.
                s.Drag((960, 401), (900, 450), (760, 591));
                s.Tap(1500, 900);
                s.Tap(760, 540);
                tree = s.Run("click BtnInfo");
                Assert.Contains("Layer3\n        Device1\n          DeviceName [UILabel] text=\"Key1\"\n          DeviceBtn [UIEventListener]\n"
                    + "            Label [UILabel] text=\"解除连接\"\n", tree);
                Assert.DoesNotContain("Device2", tree);
                tree = s.Run("click Device1/DeviceBtn");
                Assert.Contains("DeviceName [UILabel] text=\"未绑定\"\n          DeviceBtn [UIEventListener]\n            Label [UILabel] text=\"未绑定\"", tree);
                s.Run("click closeButton");
                Assert.Null(LinkedTo(s.SavedPlan(), "tv"));

                // Linked again; the switch deleted: its link and line go, the dimmer's stays.
                s.Tap(960, 340);
                s.Drag((960, 401), (900, 450), (760, 591));
                tree = s.Run("wait 0.2", "click BtnDeviceDel");
                Assert.Equal(0, Links(tree));
                plan = s.SavedPlan();
                Assert.Null(LinkedTo(plan, "tv"));
                Assert.Equal("A1B2C3D40001/D40001000104/14", LinkedTo(plan, "fridge"));
                Assert.Equal("D40001000104", (string)plan["saveDevice"].Single()["deviceID"]);
            }
        }

        [Fact]
        public void TheSelectedItemIsCopiedLockedEditedAndDeleted()
        {
            using (Session s = new Session())
            {
                s.Add("书桌");
                s.Tap(960, 540);
                // A copy appears one item's length (120) to the right; the next one further.
                string tree = s.Run("click BtnCopy", "click BtnCopy");
                Assert.Equal(new[] { "0,0", "120,0", "240,0" }, Placed(tree).Values);

                // Locked, it no longer moves.
                tree = s.Run("click BtnLock");
                Assert.DoesNotContain("ControlView", tree);
                tree = s.Drag((960, 540), (1000, 540), (1060, 540));
                Assert.Equal("0,0", Placed(tree)["0"]);

                // The info panel: name and sizes; a label, an angle and unlocking are kept when it closes.
                s.Tap(960, 540);
                tree = s.Run("click BtnInfo");
                Assert.Contains("nameLabel [UILabel] text=\"书桌\"\n      lLabel [UILabel] text=\"120\"\n      wLabel [UILabel] text=\"60\"\n"
                    + "      hLabel [UILabel] text=\"75\"\n", tree);
                Assert.Contains("lockButton [UIToggle] value=on", tree);
                Assert.DoesNotContain("Layer3", tree);
                tree = s.Run("input textLabel 写字台", "input angleLabel 30", "click lockButton", "click closeButton");
                Assert.DoesNotContain("FurnitureInfoView", tree);
                Assert.Contains("    0 [Image, Furniture]\n      Label(Clone)\n        Text [Text] text=\"写字台\"", tree);
                JObject plan = s.SavedPlan();
                JObject desk = (JObject)plan["saveItem"].First(i => (string)i["Label"] == "写字台");
                Assert.Equal(30f, (float)desk["Angle"]);
                Assert.False((bool)desk["isLock"]);
                tree = s.Drag((960, 540), (1000, 540), (960, 400));
                Assert.Equal("0,-140", Placed(tree)["0"]);
                // An angle left empty keeps the one it had.
                s.Tap(960, 400);
                Assert.DoesNotContain("FurnitureInfoView", s.Run("click BtnInfo", "input angleLabel \"\"", "click closeButton"));
                Assert.Equal(30f, (float)((JObject)s.SavedPlan()["saveItem"].First(i => (string)i["Label"] == "写字台"))["Angle"]);

                // Deleted: gone from the plan.
                s.Tap(1080, 540);
                tree = s.Run("click BtnDelete");
                Assert.DoesNotContain("ControlView", tree);
                Assert.Equal(new[] { "0", "2" }, Placed(tree).Keys.OrderBy(k => k));
                Assert.Equal(2, s.SavedPlan()["saveItem"].Count());
            }
        }

        // A new room has no gateway until its devices give it one: saved, or going to 3D unsaved (no room in the cloud to keep in
        // 3D, and no refusal), its devices' state comes live: a name given elsewhere shows in the device tab, a switch's panel in
        // 3D shows it on and its lamp lights.
        [Fact]
        public void ANewRoomsDevicesReportLiveOnceSavedOrGoingTo3D()
        {
            using (Session s = new Session())
            {
                s.AddDevice("照明开关");
                s.SavedPlan();
                s.Run("click buttonPlus", "wait 0.5", "click DeviceView/2");
                s.WaitFor("[UIDeviceButton");
                s.Server.Broker.Publish("A1B2C3D40001/D40001000101", "{\"deviceName\":\"门厅开关\"}").Wait();
                s.WaitFor("text=\"门厅开关\"");
            }
            using (Session s = new Session())
            {
                // A ceiling lamp at (-100,0) linked to a switch at (0,0).
                s.Room();
                s.Add("吸顶灯");
                s.Tap(960, 540);
                s.Drag((960, 540), (900, 540), (860, 540));
                s.AddDevice("照明开关");
                s.Tap(960, 540);
                s.Drag((960, 601), (900, 601), (860, 601));
                s.Run("press Btn3D", "release Btn3D");
                Assert.DoesNotContain("TipView", s.WaitFor("Main Camera [Camera] pos=(0,10,0)"));
                Assert.Empty(s.Locked(() => s.Server.State.Rooms));
                // The lamp, seen from the room's middle (-0.6, 0.1).
                House3DTests.Tap(s, -0.4, 6.2, -0.1);
                s.Run("click ButtonOn");
                Assert.Contains("  light [Light]\n", s.WaitFor("ButtonOn [UIToggle, UIButton, UIEventListener] value=on"));
            }
        }

        [Fact]
        public void ASavedRoomKeepsItsFurnitureAndLinksAndOpensWithThem()
        {
            using (Session s = new Session())
            {
                s.Room();
                // A ceiling lamp labelled, turned and locked at (-100,100); a door on the right wall; a television at (-100,-60)
                // linked to a switch at (0,0).
                s.Add("吸顶灯");
                s.Tap(960, 540);
                s.Drag((960, 540), (900, 600), (860, 640));
                s.Run("click BtnInfo", "input textLabel 主灯", "input angleLabel 45", "click lockButton", "click closeButton");
                s.Add("单开门");
                s.Tap(960, 540);
                s.Drag((960, 540), (1000, 550), (1080, 560));
                s.Add("电视");
                s.Tap(960, 540);
                s.Drag((960, 540), (900, 500), (860, 480));
                s.AddDevice("照明开关");
                s.Tap(960, 540);
                s.Drag((960, 601), (900, 560), (860, 531));
                JObject plan = s.SavedPlan();
                Assert.Equal(3, plan["saveItem"].Count());
                Assert.Equal("A1B2C3D40001/D40001000101/14", LinkedTo(plan, "tv"));

                s.Run("click BtnBack");
                s.WaitForList();
                s.Run("click itemRoot/1");
                string tree = s.WaitFor("LabelArea [UILabel] text=\"12.00㎡\"");
                Assert.Equal(new[] { "-100,-60", "-100,100", "0,0", "140,20" }, Placed(tree).Values.OrderBy(p => p));
                Assert.Contains("Text [Text] text=\"主灯\"", tree);
                Assert.Equal(1, Links(s.Tap(960, 540)));
                JObject again = s.SavedPlan();
                foreach (string key in new[] { "name", "Pos2D", "Angle", "Label", "isLock", "portData" })
                    Assert.Equal(plan["saveItem"].Select(i => i[key].ToString()), again["saveItem"].Select(i => i[key].ToString()));
                Assert.Equal(plan["saveDevice"].ToString(), again["saveDevice"].ToString());
            }
        }
    }
}
