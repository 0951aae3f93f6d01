using System;
using System.Collections.Generic;
using CloudStandIn;
using Xunit;

namespace DorreZa.Tests
{
    // The 3D house (Home3D: Make3D, CameraMove, ControlListener, the panels Control_UI1..6View) through the player: a saved room
    // whose layer is "3D" opens straight into 3D; a tap on a device's furniture opens its panel; each panel's control goes to the
    // cloud stand-in, whose gateway reports the new state over MQTT to the panel and the 3D object.
    [Collection("Player")]
    public class House3DTests
    {
        // A 400 x 300 room (12 m2) as the 2D editor saves it, with the furniture given.
        const string Walls = "\"pointMax\":7,\"savePoint\":{\"P2\":{\"x\":-200.0,\"y\":-150.0},\"P3\":{\"x\":200.0,\"y\":-150.0},"
            + "\"P4\":{\"x\":200.0,\"y\":150.0},\"P5\":{\"x\":-200.0,\"y\":150.0}},\"saveLine\":{\"P2,P3\":8.0,\"P3,P4\":8.0,\"P4,P5\":8.0,"
            + "\"P5,P2\":8.0},\"saveMesh\":[{\"angel\":0.0,\"scale\":0.0,\"style\":4,\"path\":[\"P2\",\"P3\",\"P4\",\"P5\"]}],"
            + "\"lock2D\":false";

        // A piece of furniture of the plan, its port linked to a device's endpoint 14 when a device is given, and the bulb in its
        // lamp holder when one is given ("gwID/device/type").
        static string Item(string model, float x, float y, string gwID = null, string device = null, string type = null, string bulb = null)
        {
            string port = device == null ? "" : ",\"portData\":" + Port(gwID, device, type);
            if (bulb != null)
                port += ",\"powerLightData\":" + Port(bulb.Split('/')[0], bulb.Split('/')[1], bulb.Split('/')[2]);
            return "{\"modelType\":0,\"name\":\"" + model + "\",\"Pos2D\":{\"x\":" + x + ",\"y\":" + y + "},\"Angle\":0.0,\"Label\":\"\""
                + port + "}";
        }

        static string Port(string gwID, string device, string type)
        {
            return "{\"ep\":\"14\",\"epType\":\"" + type + "\",\"gwID\":\"" + gwID + "\",\"device_childId\":\"" + device + "\"}";
        }

        // A device added to a gateway of the cloud stand-in (endpoint 14).
        static Action<CloudServer> Adds(string gwID, string id, string type, string epData)
        {
            return server => server.State.FindGateway(gwID).device_childs.Add(new DeviceRecord
            {
                device_childId = id, deviceType = type, deviceName = "", status = "1",
                data = new List<EndpointRecord> { new EndpointRecord { ep = "14", epType = type, epName = "", epData = epData, epStatus = "1" } }
            });
        }

        static string Plan(params string[] items)
        {
            return PlanWith("", items);
        }

        // With devices placed on the plan (saveDevice).
        static string PlanWith(string devices, params string[] items)
        {
            return "{" + Walls + ",\"saveDevice\":[" + devices + "],\"saveItem\":[" + string.Join(",", items) + "]}";
        }

        // A server with the account "tester1" (the two gateways of gateways.json bound) and one room, and a player that logs in
        // by itself (remembered password) and shows the room list; before is done to the server before the player starts.
        sealed class Session : PlayerSession
        {
            public Session(string plan, string layer, Action<CloudServer> before = null)
            {
                AddAccount(2);
                AddRoom("客厅", plan, layer, "A1B2C3D40001", "A1B2C3D40002");
                if (before != null)
                    before(Server);
                StartPlayer();
                WaitForList();
            }

            // The room opened: into 3D for a room saved in 3D, once the house is built and the camera placed.
            public string Open()
            {
                Run("click itemRoot/1");
                return WaitFor("Main Camera [Camera] pos=(0,10,0)");
            }

            public string Tap(double x, double y, double z)
            {
                return House3DTests.Tap(this, x, y, z);
            }
        }

        // A short tap at the screen point where the camera, as the house opens, sees a point of the house: the camera rig
        // stands at the room's middle (0, 5, 0), tilted 60 degrees down, the camera 10 away up its axis (60 degree view).
        internal static string Tap(PlayerSession s, double x, double y, double z)
        {
            double cy = 10, cz = -10 * Math.Sin(Math.PI / 3);
            double dy = y - cy, dz = z - cz;
            double depth = dy * -0.5 + dz * Math.Cos(Math.PI / 6), up = dy * Math.Cos(Math.PI / 6) + dz * 0.5;
            double half = depth * Math.Tan(Math.PI / 6);
            string point = Math.Round((x / (half * 1920 / 1080) + 1) / 2 * 1920) + " " + Math.Round((up / half + 1) / 2 * 1080);
            return s.Run("touch down " + point, "touch up " + point, "wait 1");
        }

        // The report of a device's endpoint in the cloud stand-in.
        static string Report(Session s, string gwID, string id)
        {
            return s.Locked(() => s.Server.State.FindGateway(gwID).device_childs.Find(d => d.device_childId == id).data[0].epData);
        }

        [Fact]
        public void ARoomSavedIn3DOpensAsAHouseAnd2DGoesBackToTheEditorAfterTheConfirmation()
        {
            // The light switch of gateway 1 on the east wall's inner face, turned to it, and its lamp in the middle.
            string light = "{\"deviceID\":\"D40001000101\",\"Pos2D\":{\"x\":196.0,\"y\":0.0},\"gwID\":\"A1B2C3D40001\",\"configid\":\"11\","
                + "\"angle\":90.0,\"switchRealPos\":{\"x\":196.0,\"y\":0.0},\"show\":true}";
            string lamp = Item("lamp_ceiling", 0, 0, "A1B2C3D40001", "D40001000101", "11");
            // An armchair whose model is not in the bundle is left out; the rest of the house is built.
            using (Session s = new Session(PlanWith(light, Item("sofa_single", 100, 0), Item("door_single", 0, -150), lamp), "3D",
                server => server.State.ModelAssets.Remove("sofa_single.prefab")))
            {
                string tree = s.Open();
                Assert.DoesNotContain("sofa_single [", tree);
                // The walls (length + thickness, height, thickness), the door's opening cut out of its wall, the floor, the door.
                Assert.Contains("Wall_P2,P3 [MeshFilter, MeshRenderer, BoxCollider, BooleanRT] pos=(0,5,-1.5) scale=(4.08,2.8,0.08)\n", tree);
                Assert.Contains("Wall_P3,P4 [MeshFilter, MeshRenderer, BoxCollider] pos=(2,5,0) rot=(0,270,0) scale=(3.08,2.8,0.08)\n", tree);
                Assert.Contains("Wall_P4,P5 [MeshFilter, MeshRenderer, BoxCollider] pos=(0,5,1.5) rot=(0,180,0) scale=(4.08,2.8,0.08)\n", tree);
                Assert.Contains("Wall_P5,P2 [MeshFilter, MeshRenderer, BoxCollider] pos=(-2,5,0) rot=(0,90,0) scale=(3.08,2.8,0.08)\n", tree);
                Assert.Contains("Floor [MeshFilter, MeshRenderer] pos=(0,3.6,0) rot=(90,0,0)\n", tree);
                Assert.Contains("door_single [MeshFilter, MeshRenderer] pos=(0,3.6,-1.5)\n", tree);
                // The switch's model at its preset height (130) on the wall.
                Assert.Contains("D40001000101 [MeshFilter, MeshRenderer] pos=(1.96,4.9,0) rot=(90,270,0)\n", tree);
                Assert.Contains("Home3DView [UIHome3DView]\n      Btn_2D [UIEventListener]\n      Btn_X [UIEventListener]\n", tree);

                // "2D" asks first, as the room is kept in 3D; the answer switches it in the cloud and the editor opens the plan.
                tree = s.Run("click Btn_2D", "wait 0.5");
                Assert.Contains("rightLabel [UILabel] text=\"确认\"", tree);
                s.Run("click rightButton");
                tree = s.WaitFor("LabelArea [UILabel] text=\"12.00㎡\"");
                Assert.DoesNotContain("Make3D", tree);
                Assert.Equal("2D", s.Locked(() => s.Server.State.Rooms[0].Layer));

                // The house's listener went with it: a device's report reaches the editor's device tab, and nothing throws.
                Assert.DoesNotContain("Exception", s.Log(() =>
                {
                    s.Run("click buttonPlus", "wait 0.5", "click DeviceView/2");
                    s.WaitFor("[UIDeviceButton");
                    s.Server.Broker.Publish("A1B2C3D40001/D40001000101", "{\"deviceName\":\"门厅开关\"}").Wait();
                    s.WaitFor("text=\"门厅开关\"");
                }));

                // "3D" in the editor keeps the room in 3D in the cloud and goes back to the house, with the same plan.
                s.Run("click DeviceView/closeButton", "wait 0.5", "press Btn3D", "release Btn3D");
                tree = s.WaitFor("Main Camera [Camera] pos=(0,10,0)");
                Assert.Equal("3D", s.Locked(() => s.Server.State.Rooms[0].Layer));
                Assert.Contains("Wall_P2,P3 [MeshFilter, MeshRenderer, BoxCollider, BooleanRT] pos=(0,5,-1.5) scale=(4.08,2.8,0.08)\n", tree);
                Assert.Contains("D40001000101 [MeshFilter, MeshRenderer] pos=(1.96,4.9,0) rot=(90,270,0)\n", tree);
                // "X" goes to the room list, where the room opens in 3D again.
                s.Run("click Btn_X");
                s.WaitForList();
                s.Open();
            }
        }

        [Fact]
        public void OneFingerTurnsTheViewAndTwoFingersZoomAndPanWithinTheirLimits()
        {
            using (Session s = new Session(Plan(), "3D"))
            {
                string tree = s.Open();
                Assert.Contains("CameraRoot [CameraMove] pos=(0,5,0) rot=(300,0,0)\n  Main Camera [Camera] pos=(0,10,0) rot=(90,0,0)\n", tree);

                // A drag 100 px right and 50 px down turns the rig 0.12 degree a pixel: yaw +12, pitch +6.
                tree = s.Run("touch down 900 500", "wait 0.3", "touch move 1000 450", "touch up 1000 450");
                Assert.Contains("CameraRoot [CameraMove] pos=(0,5,0) rot=(306,12,0)\n", tree);
                // The pitch stops at 355 (from above) however far the finger goes.
                tree = s.Run("touch down 900 900", "wait 0.3", "touch move 900 100", "touch up 900 100");
                Assert.Contains("CameraRoot [CameraMove] pos=(0,5,0) rot=(355,12,0)\n", tree);

                // Two fingers: the first change of their distance by over 5% (while their middle stays within 30 px) makes it a
                // zoom. Spread to twice their distance, the camera comes in to half its distance; it stops at 4, and at 35 out.
                tree = s.Run("touch down 800 540", "touch2 down 1100 540", "touch move 760 540", "touch2 move 1360 540", "touch up 760 540",
                    "touch2 up 1360 540");
                Assert.Contains("  Main Camera [Camera] pos=(0,5,0) rot=(90,0,0)\n", tree);
                tree = s.Run("touch down 800 540", "touch2 down 1100 540", "touch move 760 540", "touch2 move 1800 540", "touch up 760 540",
                    "touch2 up 1800 540");
                Assert.Contains("  Main Camera [Camera] pos=(0,4,0) rot=(90,0,0)\n", tree);
                tree = s.Run("touch down 700 540", "touch2 down 1200 540", "touch move 740 540", "touch2 move 760 540", "touch up 740 540",
                    "touch2 up 760 540");
                Assert.Contains("  Main Camera [Camera] pos=(0,35,0) rot=(90,0,0)\n", tree);

                // Their middle moving over 30 px first makes it a pan: 100 px a unit over the floor, turned with the rig's yaw (12).
                tree = s.Run("touch down 800 500", "touch2 down 1000 500", "touch move 900 500", "touch2 move 1100 500", "touch up 900 500",
                    "touch2 up 1100 500");
                Assert.Contains("CameraRoot [CameraMove] pos=(-0.98,5,0.21) rot=(355,12,0)\n  Main Camera [Camera] pos=(0,35,0)", tree);
            }
        }

        [Fact]
        public void ALightSwitchsPanelTurnsItsLampOnAndOffAndATapBesideClosesIt()
        {
            using (Session s = new Session(Plan(Item("lamp_ceiling", 0, 0, "A1B2C3D40001", "D40001000101", "11")), "3D"))
            {
                // The lamp hangs under the ceiling (its preset height 260 over the floor at 3.6) with its device's icon; it is off.
                string tree = s.Open();
                Assert.Contains("lamp_ceiling [MeshFilter, MeshRenderer, ControlLight, PortData, BoxCollider] pos=(0,6.2,0) rot=(0,180,0)\n"
                    + "  lampsMeshRenderer [MeshRenderer]\n", tree);
                Assert.Contains("Icon(Clone) [UITexture, UIFollowTarget] texture=UI_11 4x4\n", tree);

                // A tap on it: the rig moves to the lamp and its panel opens (the light switch's: on/off).
                tree = s.Tap(0, 6.2, 0);
                Assert.Contains("CameraRoot [CameraMove] pos=(0,6.2,0) rot=(300,0,0)\n", tree);
                Assert.Contains("UI_1 [UIControl_UI1View]\n          deviceName [UILabel] text=\"照明开关\"\n"
                    + "          ButtonOn [UIToggle, UIButton, UIEventListener] value=off\n"
                    + "          ButtonOff [UIToggle, UIButton, UIEventListener] value=on\n", tree);

                // On: the cloud's gateway switches the device and reports it; the panel and the lamp follow.
                s.Run("click ButtonOn");
                tree = s.WaitFor("ButtonOn [UIToggle, UIButton, UIEventListener] value=on");
                Assert.Equal("1", Report(s, "A1B2C3D40001", "D40001000101"));
                Assert.Contains("pos=(0,6.2,0) rot=(0,180,0)\n  light [Light]\n  particle [ParticleSystemRenderer, ParticleSystem]\n", tree);

                // In the background the app hears nothing: a change made meanwhile shows once it is back and the device reports.
                s.Run("pause", "click ButtonOff", "wait 1");
                Assert.Equal("0", Report(s, "A1B2C3D40001", "D40001000101"));
                Assert.Contains("ButtonOn [UIToggle, UIButton, UIEventListener] value=on", s.Run("wait 0.5"));
                s.Run("resume", "wait 1", "click ButtonOff");
                tree = s.WaitFor("ButtonOff [UIToggle, UIButton, UIEventListener] value=on");
                Assert.DoesNotContain("light [Light]", tree);

                // A tap where there is no device (a corner of the screen: the floor, a wall) closes the panel.
                tree = s.Run("touch down 50 50", "touch up 50 50", "wait 1");
                Assert.DoesNotContain("UI_1 [", tree);
                Assert.Contains("Home3DView [UIHome3DView]", tree);
            }
        }

        [Fact]
        public void ADimmersDialSetsItsLampsBrightness()
        {
            using (Session s = new Session(Plan(Item("lamp_ceiling", 0, 0, "A1B2C3D40001", "D40001000104", "12")), "3D"))
            {
                s.Open();
                // A device with no name of its own is named by its type.
                string tree = s.Tap(0, 6.2, 0);
                Assert.Contains("UI_2 [UIControl_UI2View]\n          deviceName [UILabel] text=\"调光开关\"\n"
                    + "          ButtonOn [UIToggle, UIButton, UIEventListener] value=off\n"
                    + "          ButtonOff [UIToggle, UIButton, UIEventListener] value=on\n"
                    + "          percentLable [UILabel] text=\"0\"\n", tree);

                // On is full brightness.
                s.Run("click ButtonOn");
                tree = s.WaitFor("percentLable [UILabel] text=\"100\"");
                Assert.Contains("ButtonOn [UIToggle, UIButton, UIEventListener] value=on", tree);
                Assert.Contains("  light [Light]\n", tree);

                // The finger on the dial, up and to the left of its middle by 45 degrees: half the quarter turn, 50.
                s.Run("touch down 809 690", "press UI_2/button", "wait 0.2", "release UI_2/button", "touch up 809 690");
                tree = s.WaitFor("percentLable [UILabel] text=\"50\"");
                Assert.Equal("50", Report(s, "A1B2C3D40001", "D40001000104"));
                Assert.Contains("  light [Light]\n", tree);
                // The finger down and to the right, outside the quarter turn: the dial stays, and so does the brightness.
                int reports = s.Locked(() => s.Server.State.History.Count);
                s.Run("touch down 1110 390", "press UI_2/button", "wait 0.2", "release UI_2/button", "touch up 1110 390");
                s.Until(() => s.Server.State.History.Count > reports);
                Assert.Equal("50", Report(s, "A1B2C3D40001", "D40001000104"));

                // Off, and the lamp goes out.
                s.Run("click ButtonOff");
                tree = s.WaitFor("percentLable [UILabel] text=\"0\"");
                Assert.DoesNotContain("  light [Light]\n", tree);
            }
        }

        [Fact]
        public void AColourLightTakesTheColourPickedOnItsWheelAndColourCycling()
        {
            using (Session s = new Session(Plan(Item("lamp_ceiling", 0, 0, "A1B2C3D40001", "D40001000102", "90")), "3D"))
            {
                s.Open();
                string tree = s.Tap(0, 6.2, 0);
                Assert.Contains("UI_3 [UIControl_UI3View]\n", tree);
                Assert.Contains("ButtonXuanCai [UIToggle, UIButton, UIEventListener] value=off\n", tree);
                Assert.DoesNotContain("  light [Light]\n", tree);

                // A finger on the colour wheel shows the marker and the swatch while it is down; lifted, the colour goes (the
                // wheel's texture is a blank placeholder: no colour, 0,0,0,0) and the light comes on in it.
                tree = s.Run("touch down 1000 600", "press UI_3/button", "wait 0.2");
                Assert.Contains("          point\n          sprite [UISprite]\n", tree);
                tree = s.Run("release UI_3/button", "touch up 1000 600");
                Assert.DoesNotContain("          point\n", tree);
                s.WaitFor("  light [Light]\n");
                Assert.Equal("0100000000", Report(s, "A1B2C3D40001", "D40001000102"));
                // The on/off button shows the light on: a click turns it off.
                s.Run("click ButtonOnOff");
                s.WaitFor("  light [Light]\n", true);
                Assert.Equal("0200", Report(s, "A1B2C3D40001", "D40001000102"));

                // Colour cycling on, then off.
                s.Run("click ButtonXuanCai");
                s.WaitFor("ButtonXuanCai [UIToggle, UIButton, UIEventListener] value=on\n");
                Assert.Equal("0901", Report(s, "A1B2C3D40001", "D40001000102"));
                s.Run("click ButtonXuanCai");
                tree = s.WaitFor("ButtonXuanCai [UIToggle, UIButton, UIEventListener] value=off\n");
                Assert.Equal("0900", Report(s, "A1B2C3D40001", "D40001000102"));
            }
        }

        [Fact]
        public void AWhiteLightsDialSetsItsBrightnessAndItsSliderTheColourTemperature()
        {
            using (Session s = new Session(Plan(Item("lamp_ceiling", 0, 0, "A1B2C3D40001", "D40001000103", "91")), "3D"))
            {
                s.Open();
                // Off, its colour temperature half way.
                string tree = s.Tap(0, 6.2, 0);
                Assert.Contains("UI_4 [UIControl_UI4View]\n", tree);
                Assert.Contains("liangduPercentLable [UILabel] text=\"0\"\n          sewenPercentLable [UILabel] text=\"50\"\n", tree);
                Assert.Contains("slider [UISlider, BoxCollider, UIEventListener] value=0.5\n", tree);

                // The dial at 45 degrees: brightness 50 (128 of 255), and the light is on.
                s.Run("touch down 809 690", "press UI_4/button", "wait 0.2", "release UI_4/button", "touch up 809 690");
                tree = s.WaitFor("liangduPercentLable [UILabel] text=\"50\"");
                Assert.Equal("0300FF80", Report(s, "A1B2C3D40001", "D40001000103"));
                Assert.Contains("ButtonOn [UIToggle, UIButton, UIEventListener] value=on", tree);
                Assert.Contains("  light [Light]\n", tree);

                // The finger a quarter along the slider: colour temperature 25 (128 of 510), the brightness kept.
                s.Run("touch down 758 135", "press UI_4/slider", "release UI_4/slider", "touch up 758 135");
                tree = s.WaitFor("sewenPercentLable [UILabel] text=\"25\"");
                Assert.Equal("03008080", Report(s, "A1B2C3D40001", "D40001000103"));
                Assert.Contains("slider [UISlider, BoxCollider, UIEventListener] value=0.25\n", tree);
                Assert.Contains("liangduPercentLable [UILabel] text=\"50\"", tree);

                // The finger on the dial outside its quarter turn: the brightness shown (50, 128 of 255) is kept.
                int reports = s.Locked(() => s.Server.State.History.Count);
                s.Run("touch down 1110 390", "press UI_4/button", "wait 0.2", "release UI_4/button", "touch up 1110 390");
                s.Until(() => s.Server.State.History.Count > reports);
                Assert.Equal("03008080", Report(s, "A1B2C3D40001", "D40001000103"));
            }
        }

        [Fact]
        public void ADoorLocksKeypadSendsThePinAndOnlyItsOwnPinOpensIt()
        {
            using (Session s = new Session(Plan(Item("door_single", 0, -150, "A1B2C3D40002", "D40002000201", "69")), "3D"))
            {
                s.Open();
                string tree = s.Tap(0, 3.6, -1.5);
                Assert.Contains("UI_5 [UIControl_UI5View]\n", tree);
                Assert.Contains("tipsStr [UILabel] text=\"上锁\"", tree);

                // The keys type, "12" takes the last one back, "11" clears.
                tree = s.Run("click UI_5/1", "click UI_5/2", "click UI_5/9", "click UI_5/12");
                Assert.Contains("passwordStr [BoxCollider, UIInput] value=\"12\"", tree);
                tree = s.Run("click UI_5/11", "click UI_5/lockButton");
                Assert.Contains("passwordStr [BoxCollider, UIInput] value=\"\"", tree);
                Assert.Contains("text=\"密码不能为空！\"", tree);
                tree = s.Run("click UI_5/1", "click UI_5/2", "click UI_5/3", "click UI_5/lockButton");
                Assert.Contains("text=\"密码长度4-9位！！\"", tree);

                // A wrong PIN: the lock refuses it and stays locked; the keypad is cleared.
                s.Run("click UI_5/11", "click UI_5/4", "click UI_5/3", "click UI_5/2", "click UI_5/1", "click UI_5/lockButton");
                tree = s.WaitFor("tipsStr [UILabel] text=\"密码验证失败\"");
                Assert.Contains("passwordStr [BoxCollider, UIInput] value=\"\"", tree);
                Assert.Equal("145", Report(s, "A1B2C3D40002", "D40002000201"));

                // Its PIN opens it; the keypad then takes no keys.
                s.Run("click UI_5/1", "click UI_5/2", "click UI_5/3", "click UI_5/4", "click UI_5/lockButton");
                s.WaitFor("tipsStr [UILabel] text=\"密码验证成功\"");
                Assert.Equal("144", Report(s, "A1B2C3D40002", "D40002000201"));
                tree = s.Run("click UI_5/5");
                Assert.Contains("passwordStr [BoxCollider, UIInput] value=\"\"", tree);
            }
        }

        [Fact]
        public void ACurtainMotorsPanelOpensAndClosesTheCurtain()
        {
            using (Session s = new Session(Plan(Item("curtain_window", 0, 150, "A1B2C3D40001", "D40001000106", "80")), "3D",
                Adds("A1B2C3D40001", "D40001000106", "80", "0000")))
            {
                string tree = s.Open();
                Assert.Contains("curtain_window [MeshFilter, MeshRenderer, ControlCurtain, PortData, BoxCollider] pos=(0,3.6,1.5)", tree);
                Assert.Contains("\n  tsObj [TweenScale]\n", tree);
                tree = s.Tap(0, 3.6, 1.5);
                Assert.Contains("UI_6 [UIControl_UI6View]\n          deviceName [UILabel] text=\"一路可调窗帘\"\n"
                    + "          ButtonOn [UIToggle, UIButton, UIEventListener] value=off\n"
                    + "          ButtonOff [UIToggle, UIButton, UIEventListener] value=on\n", tree);

                // Open: the motor reports 100 % open and the curtain draws aside (its cloth's width to 0) within a second.
                s.Run("click ButtonOn");
                s.WaitFor("ButtonOn [UIToggle, UIButton, UIEventListener] value=on");
                Assert.Equal("0164", Report(s, "A1B2C3D40001", "D40001000106"));
                s.WaitFor("\n  tsObj [TweenScale] scale=(0,1,1)\n");

                // Closed again.
                s.Run("click ButtonOff");
                s.WaitFor("ButtonOff [UIToggle, UIButton, UIEventListener] value=on");
                Assert.Equal("0000", Report(s, "A1B2C3D40001", "D40001000106"));
                s.WaitFor("\n  tsObj [TweenScale]\n");
            }
        }

        [Fact]
        public void ALampWithASwitchAndABulbAsksWhichToControl()
        {
            using (Session s = new Session(Plan(Item("lamp_ceiling", 0, 0, "A1B2C3D40001", "D40001000101", "11", "A1B2C3D40001/D40001000102/90")), "3D"))
            {
                s.Open();
                string tree = s.Tap(0, 6.2, 0);
                Assert.Contains("SelectControlUIView [UISelectControlUIView]\n      Button1 [UITexture, UIEventListener] texture=UI_11 4x4\n"
                    + "      Button2 [UITexture, UIEventListener] texture=UI_90 4x4\n", tree);

                // The bulb: the colour light's panel.
                tree = s.Run("click Button2", "wait 0.5");
                Assert.DoesNotContain("SelectControlUIView", tree);
                Assert.Contains("UI_3 [UIControl_UI3View]\n", tree);
            }
        }

        [Fact]
        public void ACurtainControllersReportsTheAppDoesNotDecodeLeaveItsCurtainAsItIs()
        {
            // Type 65 (窗帘控制器) is handled as a curtain, but ControlUtils.GetEpData decodes no position for it: the house
            // loaded, and the report after a command, used to throw (float.Parse(null), Make3D.cs and ControlListener.cs).
            using (Session s = new Session(Plan(Item("curtain_window", 0, 150, "A1B2C3D40001", "D40001000107", "65")), "3D",
                Adds("A1B2C3D40001", "D40001000107", "65", "1")))
            {
                string tree = s.Open();
                Assert.Contains("\n  tsObj [TweenScale]\n", tree);
                tree = s.Tap(0, 3.6, 1.5);
                Assert.Contains("UI_6 [UIControl_UI6View]\n          deviceName [UILabel] text=\"窗帘控制器\"\n", tree);
                s.Run("click ButtonOn");
                s.Until(() => Report(s, "A1B2C3D40001", "D40001000107") == "");
                tree = s.Run("wait 1");
                Assert.Contains("\n  tsObj [TweenScale]\n", tree);
                Assert.Contains("UI_6 [UIControl_UI6View]\n", tree);
            }
        }
    }
}
