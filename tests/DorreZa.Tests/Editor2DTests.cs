using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using CloudStandIn;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DorreZa.Tests
{
    // The 2D editor (Home scene: Make2D under LineView's toolbar), each job through the player with touches as a finger makes
    // them, from the room list's "new room -> custom" or a saved room; then the room rules the jobs rest on.
    // The screen is 1920 x 1080 and the plan's origin starts at its centre, one plan unit (cm) a pixel: screen (x, y) is plan
    // (x - 960, y - 540).
    [Collection("Player")]
    public class Editor2DTests
    {
        sealed class Session : PlayerSession
        {
            // Logged in (remembered password) and in the 2D editor of a new custom room.
            public Session()
            {
                AddAccount(0);
                Start();
                NewRoom();
            }

            // The app started (again) on the same data.
            public void Start()
            {
                StartPlayer();
                WaitForList();
            }

            // The create item: a tap selects it when a room is selected, the next goes on.
            public void NewRoom()
            {
                if (!Run("click itemRoot/0", "wait 1.5").Contains("SelectRoomView"))
                    Run("click itemRoot/0", "wait 0.5");
                Run("click buttonZidingyi", "click buttonZidingyi");
                WaitFor("Make2D [Make2D]");
            }

            // A finger put down at the first point, held for a long press, moved through the others and lifted at the last.
            public string LongPressDrag(params (int x, int y)[] path)
            {
                List<string> commands = new List<string> { "touch down " + path[0].x + " " + path[0].y, "wait 0.5" };
                foreach ((int x, int y) in path.Skip(1))
                    commands.Add("touch move " + x + " " + y);
                return Run(commands.ToArray());
            }

            public string Tap(int x, int y)
            {
                return Run("touch down " + x + " " + y, "touch up " + x + " " + y);
            }
        }

        static string Point(JObject plan, string key)
        {
            JToken p = plan["savePoint"][key];
            return p == null ? null : ((float)p["x"]).ToString(CultureInfo.InvariantCulture) + "," + ((float)p["y"]).ToString(CultureInfo.InvariantCulture);
        }

        static string Walls(JObject plan)
        {
            return string.Join(" ", ((JObject)plan["saveLine"]).Properties().Select(p => p.Name).OrderBy(n => n));
        }

        // P0 and P1 are the wall tool's end markers, so the plan's points start at P2.
        [Fact]
        public void ARectangleDrawnWithALongPressGivesFourWallsARoomAndItsArea()
        {
            using (Session s = new Session())
            {
                // While dragging: the outline, the four size rulers and the area in its middle.
                string tree = s.LongPressDrag((700, 400), (900, 500), (1100, 700));
                Assert.Contains("areaPanel at=(-60,10)\n      Text [Text] text=\"12.00㎡\"", tree);
                Assert.Contains("    Select\n      Staff(Clone) [Staff] at=(-60,-140)\n        Text [Text] text=\"400\"\n"
                    + "      Staff(Clone) [Staff] at=(140,10)\n        Text [Text] text=\"300\"\n", tree);
                Assert.DoesNotContain("[Line]", tree);

                tree = s.Run("touch up 1100 700");
                Assert.DoesNotContain("areaPanel", tree);
                Assert.Contains(" P2 [Image, PointControl] at=(-260,-140)", tree);
                Assert.Contains(" P3 [Image, PointControl] at=(140,-140)", tree);
                Assert.Contains(" P4 [Image, PointControl] at=(140,160)", tree);
                Assert.Contains(" P5 [Image, PointControl] at=(-260,160)", tree);
                Assert.Contains(" P2,P3 [Line]\n      Staff(Clone) [Staff] at=(-60,-140)\n        Text [Text] text=\"400\"", tree);
                Assert.Contains(" P3,P4 [Line]\n      Staff(Clone) [Staff] at=(140,10)\n        Text [Text] text=\"300\"", tree);
                Assert.Contains(" P4,P5 [Line]", tree);
                Assert.Contains(" P5,P2 [Line]", tree);
                Assert.Contains("imageMesh0 [RawImage, ImageMesh]", tree);
                Assert.Contains("Area(Clone) at=(-60,10)\n      Text [Text] text=\"12.00㎡\"", tree);
                Assert.Contains("LabelArea [UILabel] text=\"12.00㎡\"", tree);

                // A second room beside it, sharing no wall: two floors, the areas add up.
                s.LongPressDrag((1200, 400), (1300, 500));
                tree = s.Run("touch up 1300 500");
                Assert.Contains("imageMesh1 [RawImage, ImageMesh]", tree);
                Assert.Contains("LabelArea [UILabel] text=\"13.00㎡\"", tree);

                // Its left wall dragged left until its lower end lands on P3, then (the wall tool) its top wall dragged up until
                // its left end lands on P4: each end is merged into the point (P6 and P9 go), the rooms share a wall.
                s.Tap(1200, 450);
                s.Run("touch down 1200 450", "touch move 1150 450", "touch move 1100 450", "touch up 1100 450");
                s.Run("click BtnWall");
                s.Tap(1200, 500);
                tree = s.Run("touch down 1200 500", "touch move 1200 600", "touch move 1200 700", "touch up 1200 700");
                Assert.Contains("LabelArea [UILabel] text=\"18.00㎡\"", tree);
                Assert.Equal("P2,P3 P3,P4 P3,P7 P4,P5 P5,P2 P7,P8 P8,P4", Walls(s.SavedPlan()));
            }
        }

        [Fact]
        public void WallsFollowTheFingerInEightDirectionsAndEndingOnTheFirstPointClosesTheRoom()
        {
            using (Session s = new Session())
            {
                s.Run("click BtnWall");
                // A finger wobbling across its way: right, up, left, then down back to the start; each wall keeps to its
                // direction, and a bend 100 px on starts the next wall at the corner.
                string tree = s.LongPressDrag((600, 300), (700, 310), (800, 290), (900, 305), (1000, 300), (1000, 400), (1010, 500),
                    (990, 600), (1000, 700), (900, 700), (800, 710), (700, 690), (600, 700), (600, 600), (590, 500), (610, 400), (600, 300));
                Assert.Contains(" P3,P4 [Line]", tree);
                Assert.Contains(" P4,P5 [Line]", tree);
                Assert.Contains("LabelArea [UILabel] text=\"0.00㎡\"", tree);

                // Lifted on the first point: the last wall ends there and the room is found.
                tree = s.Run("touch up 600 300");
                Assert.Contains(" P5,P2 [Line]", tree);
                Assert.Contains("LabelArea [UILabel] text=\"16.00㎡\"", tree);
                Assert.Contains(" P2 [Image, PointControl] at=(-360,-240)", tree);
                Assert.Contains(" P3 [Image, PointControl] at=(40,-240)", tree);
                Assert.Contains(" P4 [Image, PointControl] at=(40,160)", tree);
                Assert.Contains(" P5 [Image, PointControl] at=(-360,160)", tree);
                Assert.DoesNotContain(" P6 [Image", tree);

                // A wall from the left wall to the right one joins both (they are split there): two rooms of 8 ㎡.
                s.LongPressDrag((600, 500), (700, 500), (800, 500), (900, 500), (1000, 500));
                tree = s.Run("touch up 1000 500");
                Assert.Equal(2, Regex.Matches(tree, "Area\\(Clone\\) at=\\(-160,(-140|60)\\)\n      Text \\[Text\\] text=\"8.00㎡\"").Count);
                Assert.Contains("LabelArea [UILabel] text=\"16.00㎡\"", tree);

                // A diagonal stroke from a corner is held to 45°; a wall with a free end closes nothing. (P6 was the end
                // lifted on P2, merged into it; P7 and P8 are the ends of the wall across.)
                s.LongPressDrag((1000, 700), (1100, 790), (1210, 900));
                tree = s.Run("touch up 1210 900");
                Assert.Contains("LabelArea [UILabel] text=\"16.00㎡\"", tree);
                JObject plan = s.SavedPlan();
                Assert.Equal("P2,P3 P4,P5 P4,P9 P7,P2 P7,P5 P7,P8 P8,P3 P8,P4", Walls(plan));
                float dx = (float)plan["savePoint"]["P9"]["x"] - 40, dy = (float)plan["savePoint"]["P9"]["y"] - 160;
                Assert.Equal(dx, dy, 3);
                Assert.InRange(dx, 200, 210);
            }
        }

        [Fact]
        public void TappedPointsAndWallsAreSelectedDraggedWithTheGuidesAndDeletedAndTheRoomFollows()
        {
            using (Session s = new Session())
            {
                s.LongPressDrag((700, 400), (1100, 700));
                s.Run("touch up 1100 700");

                // A tap on a corner selects it: the delete button comes up beside it.
                string tree = s.Tap(1100, 700);
                Assert.Contains("DeleteButton [Image, SceneButton]", tree);

                // Dragged near the height of the top-left corner, the corner snaps to it: a 400/500 x 300 trapezium.
                tree = s.Run("touch down 1100 700", "touch move 1150 698", "touch move 1200 695");
                Assert.DoesNotContain("DeleteButton", tree);
                Assert.Contains(" P3,P4 [Line]\n      Staff(Clone) [Staff] at=(190,10)", tree);
                tree = s.Run("touch up 1200 695");
                Assert.Contains(" P4 [Image, PointControl] at=(240,160)", tree);
                Assert.Contains("LabelArea [UILabel] text=\"13.50㎡\"", tree);

                // The bottom wall, tapped then dragged 50 down: both its ends go along, the room grows.
                s.Tap(900, 400);
                s.Run("touch down 900 400", "touch move 900 380", "touch move 900 350");
                tree = s.Run("touch up 900 350");
                Assert.Contains(" P3 [Image, PointControl] at=(140,-190)", tree);
                Assert.Contains(" P2 [Image, PointControl] at=(-260,-190)", tree);
                Assert.Contains("LabelArea [UILabel] text=\"15.75㎡\"", tree);

                // The wall selected again and deleted: the room is open, no floor is left.
                tree = s.Tap(900, 350);
                Assert.Contains("DeleteButton [Image, SceneButton]", tree);
                tree = s.Tap(1000, 250);
                Assert.DoesNotContain(" P2,P3 [Line]", tree);
                Assert.DoesNotContain("imageMesh", tree);
                Assert.Contains("LabelArea [UILabel] text=\"0.00㎡\"", tree);

                // A corner deleted takes its walls, and a point left with none.
                s.Tap(1200, 700);
                tree = s.Tap(1300, 600);
                Assert.Equal(new[] { "P2", "P5" }, Regex.Matches(tree, @" (P\d+) \[Image, PointControl\]").Select(m => m.Groups[1].Value).OrderBy(n => n));
                Assert.Equal(new[] { "P5,P2" }, Regex.Matches(tree, @" (P\d+,P\d+) \[Line\]").Select(m => m.Groups[1].Value));
            }
        }

        // A tap at screen (x, y) selects the point drawn there (the delete button comes up); a tap on empty space lets it go.
        static void TapSelects(Session s, float x, float y)
        {
            Assert.Contains("DeleteButton [Image, SceneButton]", s.Tap((int)Math.Round(x), (int)Math.Round(y)));
            Assert.DoesNotContain("DeleteButton", s.Tap(1900, 1060));
        }

        [Fact]
        public void OneFingerPansTwoFingersZoomBetweenTheLimitsAndADoubleTapOnEmptySpaceRecentres()
        {
            using (Session s = new Session())
            {
                s.LongPressDrag((700, 400), (1100, 700));
                s.Run("touch up 1100 700");

                // A quick drag moves the plan with the finger: the corner (140, 160) is now under (1300, 600).
                string tree = s.Run("touch down 300 800", "touch move 400 750", "touch move 500 700", "touch up 500 700");
                Assert.Contains("  UIRoot at=(200,-100)\n", tree);
                TapSelects(s, 1300, 600);

                // Fingers 200 px apart spread to 400: twice the size, about the screen's centre.
                tree = s.Run("touch down 860 540", "touch2 down 1060 540", "touch2 move 1160 540", "touch2 move 1260 540",
                    "touch2 up 1260 540", "touch up 860 540");
                Assert.Contains("Canvas [CanvasScaler, GraphicRaycaster] at=(960,540) scale=(2,2,1)\n  UIRoot at=(200,-100)\n", tree);
                TapSelects(s, 960 + (140 + 200) * 2, 540 + (160 - 100) * 2);

                // Ten times more is held at 5; pinched to almost nothing, at 0.2.
                tree = s.Run("touch down 900 540", "touch2 down 1000 540", "touch2 move 1900 540", "touch2 up 1900 540", "touch up 900 540");
                Assert.Contains("GraphicRaycaster] at=(960,540) scale=(5,5,1)\n", tree);
                tree = s.Run("touch down 760 540", "touch2 down 1160 540", "touch2 move 770 540", "touch2 up 770 540", "touch up 760 540");
                Assert.Contains("GraphicRaycaster] at=(960,540) scale=(0.2,0.2,1)\n", tree);

                // Two quick taps on empty space bring the plan's centre (-60, 10) to the screen's centre.
                tree = s.Run("touch down 100 100", "touch up 100 100", "touch down 100 100", "touch up 100 100");
                Assert.Contains("  UIRoot at=(60,-10)\n", tree);
                TapSelects(s, 960 + (140 + 60) * 0.2f, 540 + (160 - 10) * 0.2f);

                // Panning stops where the grid's edge (20000 from the centre) would come on screen: 15200 at this size.
                tree = s.Run("touch down 10 540", "touch move 1000 540", "touch move 1910 540", "touch up 1910 540");
                Assert.Contains("  UIRoot at=(9560,-10)\n", tree);
                tree = s.Run("touch down 10 540", "touch move 1000 540", "touch move 1910 540", "touch up 1910 540");
                Assert.Contains("  UIRoot at=(15200,-10)\n", tree);
            }
        }

        [Fact]
        public void ADoubleTappedFloorOpensItsPanelWhichSetsItsRotationScaleAndStyle()
        {
            using (Session s = new Session())
            {
                s.LongPressDrag((700, 400), (1100, 700));
                string tree = s.Run("touch up 1100 700");
                Assert.Contains("imageMesh0 [RawImage, ImageMesh] texture=floor4 4x4", tree);
                tree = s.Run("touch down 800 500", "touch up 800 500", "touch down 800 500", "touch up 800 500");
                Assert.Contains("ControlView [UIControlView]", tree);
                Assert.Contains("Layer3", tree);

                tree = s.Run("press BtnFloorInfo");
                Assert.DoesNotContain("ControlView", tree);
                Assert.Contains("InputRotate [BoxCollider, UIInput] value=\"\"\n        Label [UILabel] text=\"0\"", tree);
                // The style at once (the floor is drawn again), rotation and scale when the panel closes.
                tree = s.Run("input InputRotate 45", "input InputScale 2", "click BtnStyle", "click 3");
                Assert.Contains("imageMesh0 [RawImage, ImageMesh] texture=floor3 4x4", tree);
                s.Run("press BtnClose", "release BtnClose");
                tree = s.WaitFor("FloorInfoView", true);
                Assert.Contains("LineView [UILineView]", tree);

                // Kept when the floors are drawn again (a corner dragged).
                s.Tap(1100, 700);
                s.Run("touch down 1100 700", "touch move 1150 698", "touch move 1200 695", "touch up 1200 695");
                JObject floor = (JObject)s.SavedPlan()["saveMesh"][0];
                Assert.Equal(3, (int)floor["style"]);
                Assert.Equal(45f, (float)floor["angel"]);
                Assert.Equal(2f, (float)floor["scale"]);
            }
        }

        [Fact]
        public void TheSettingsPanelChangesTheEditorAndItsSettingsAreKeptForTheNextStart()
        {
            using (Session s = new Session())
            {
                string tree = s.Run("click BtnSetting");
                Assert.Contains("input1 [BoxCollider, UIInput] value=\"8\"", tree);
                Assert.Contains("input2 [BoxCollider, UIInput] value=\"280\"", tree);
                Assert.Contains("Sprite_FuZhu [UISprite]", tree);
                Assert.Contains("Sprite_DaXiao [UISprite]", tree);
                Assert.DoesNotContain("Sprite_ZiYou", tree);
                Assert.Contains("Sprite_XiFu [UISprite]", tree);

                // No size rulers, no areas, the fixed axis on, no snapping of furniture; walls 20 thick, 50 high (held at 100).
                tree = s.Run("click Setting_BtnFuZhu", "click Setting_BtnDaXiao", "click Setting_BtnZiYou", "click Setting_BtnXiFu",
                    "input input1 20", "input input2 50", "click Setting_BtnClose");
                Assert.DoesNotContain("SettingPanel", tree);
                Assert.DoesNotContain("LabelArea", tree);
                s.LongPressDrag((700, 400), (1100, 700));
                tree = s.Run("touch up 1100 700");
                Assert.Contains(" P2,P3 [Line]\n", tree);
                Assert.DoesNotContain("Area(Clone)", tree);
                Assert.All(((JObject)s.SavedPlan()["saveLine"]).Properties(), wall => Assert.Equal(20f, (float)wall.Value));

                s.Start();
                s.NewRoom();
                tree = s.Run("click BtnSetting");
                Assert.Contains("input1 [BoxCollider, UIInput] value=\"20\"", tree);
                Assert.Contains("input2 [BoxCollider, UIInput] value=\"100\"", tree);
                Assert.DoesNotContain("Sprite_FuZhu", tree);
                Assert.DoesNotContain("Sprite_DaXiao", tree);
                Assert.Contains("Sprite_ZiYou [UISprite]", tree);
                Assert.DoesNotContain("Sprite_XiFu", tree);
            }
        }

        [Fact]
        public void SaveSendsThePlanAndItsPictureAndTheSavedRoomOpensAsItWasDrawn()
        {
            using (Session s = new Session())
            {
                s.LongPressDrag((700, 400), (1100, 700));
                s.Run("touch up 1100 700");
                JObject plan = s.SavedPlan("buttonUpload");
                Assert.Equal("P2,P3 P3,P4 P4,P5 P5,P2", Walls(plan));
                RoomRecord room = s.Server.State.Rooms.Single();
                Assert.Equal(s.Account.roleId, room.roleId);
                Assert.Equal("2D", room.Layer);
                for (DateTime end = DateTime.Now.AddSeconds(20); room.Map == null && DateTime.Now < end; )
                    s.Player("wait 0.2");
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, room.Map.Take(4));
                Assert.Equal(1920, room.Map[18] << 8 | room.Map[19]);
                Assert.Equal(1080, room.Map[22] << 8 | room.Map[23]);

                // The room keeps its id: a second save overwrites it.
                s.Run("touch down 1100 700", "touch up 1100 700", "touch down 1100 700", "touch move 1200 700", "touch up 1200 700");
                plan = s.SavedPlan();
                Assert.Single(s.Server.State.Rooms);
                Assert.Equal("240,160", Point(plan, "P4"));

                // Back to the room list, which shows it with its picture; opened, it is drawn as saved.
                s.Run("click BtnBack");
                s.WaitFor("1 [BoxCollider, UIInput] value=\"" + room.ScenesName + "\"");
                s.WaitFor("roomTex [UITexture] texture= 1920x1080");
                s.Run("wait 1.5", "click itemRoot/1");
                string tree = s.WaitFor("LabelArea [UILabel] text=\"13.50㎡\"");
                foreach (string wall in new[] { "P2,P3", "P3,P4", "P4,P5", "P5,P2" })
                    Assert.Contains(" " + wall + " [Line]", tree);
                TapSelects(s, 1200, 700);
            }
        }

        [Fact]
        public void ThreeDHandsThePlanToTheThreeDSceneAndARoomSavedIn3DOpensThere()
        {
            using (Session s = new Session())
            {
                s.LongPressDrag((700, 400), (1100, 700));
                s.Run("touch up 1100 700");
                s.SavedPlan();
                s.Run("click Btn3D");
                string tree = s.WaitFor("Home3DView [UIHome3DView]");
                Assert.DoesNotContain("LineView", tree);
                Assert.DoesNotContain("Make2D", tree);
                Assert.Contains("Make3D [Make3D]", tree);

                // A room whose view is 3D loads its plan in the editor, which hands it on as soon as it is loaded.
                s.Server.State.Rooms.Single().Layer = "3D";
                s.Run("click Btn_X");
                s.WaitForList();
                s.Run("click itemRoot/1");
                tree = s.WaitFor("LoadView [UILoadView]");
                Assert.Contains("bg3d", tree);
                tree = s.WaitFor("Home3DView [UIHome3DView]");
                Assert.DoesNotContain("Make2D", tree);
            }
        }
    }
}
