using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using CloudStandIn;
using Xunit;

namespace DorreZa.Tests
{
    // The room list after logging in, rename and delete, opening a room into the 2D editor, a new room (custom or preset), the
    // video button: each through the player against the cloud stand-in.
    [Collection("Player")]
    public class RoomsTests
    {
        // A 400 x 300 room (12 ㎡) as the 2D editor saves it.
        const string Rect = "{\"pointMax\":7,\"savePoint\":{\"P2\":{\"x\":-200.0,\"y\":-150.0},\"P3\":{\"x\":200.0,\"y\":-150.0},"
            + "\"P4\":{\"x\":200.0,\"y\":150.0},\"P5\":{\"x\":-200.0,\"y\":150.0}},\"saveLine\":{\"P2,P3\":8.0,\"P3,P4\":8.0,\"P4,P5\":8.0,"
            + "\"P5,P2\":8.0},\"saveItem\":[],\"saveDevice\":[],\"saveMesh\":[{\"angel\":0.0,\"scale\":0.0,\"style\":4,"
            + "\"path\":[\"P2\",\"P3\",\"P4\",\"P5\"]}],\"lock2D\":false}";

        // A PNG's signature and header: 200 x 150.
        static readonly byte[] Thumbnail = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H',
            (byte)'D', (byte)'R', 0, 0, 0, 200, 0, 0, 0, 150, 8, 6, 0, 0, 0 };

        // A server with the account "tester1" (gateway A1B2C3D40001 bound) and its rooms, and a player that logs in by itself
        // (remembered password) and shows the room list; before is done to the server before the player starts.
        sealed class Session : PlayerSession
        {
            public Session(params string[] rooms) : this(rooms, null)
            {
            }

            public Session(string[] rooms, Action<Session> before)
            {
                AddAccount(1);
                foreach (string room in rooms)
                    AddRoom(room, Rect, "2D", "A1B2C3D40001");
                if (before != null)
                    before(this);
                StartPlayer();
                WaitForList();
            }

            public RoomRecord Room(string name)
            {
                return Server.State.Rooms.Find(r => r.ScenesName == name);
            }
        }

        // A room item as the tree shows it: named by its place in the list (0 is the create item), its name field and time, and
        // when given its picture.
        static string Item(int index, string name, string time, string texture = null)
        {
            return "        " + index + " [UIRoomItem, UICenterOnClick, UIEventListener]\n          " + index + " [BoxCollider, UIInput] value=\""
                + name + "\"\n            Label [UILabel] text=\"" + name + "\"\n          roomTime [UILabel] text=\"" + time + "\"\n"
                + (texture == null ? "" : "          roomTex [UITexture] texture=" + texture + "\n");
        }

        [Fact]
        public void RoomListShowsTheRoomsAndTheCreateItemAndATapSelectsBeforeItActs()
        {
            // The second room's thumbnail, uploaded as the client does it (SetRoomTex).
            Action<Session> upload = session =>
            {
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, session.Server.BaseUrl + "AppProject/servlet/Photo");
                request.Content = new ByteArrayContent(Thumbnail);
                request.Headers.Add("cmd", "upmap");
                request.Headers.Add("Type", "ScenesMap");
                request.Headers.Add("roleId", session.Account.roleId.ToString());
                request.Headers.Add("sceneId", session.Room("卧室").sceneId.ToString());
                using (HttpClient http = new HttpClient())
                    Assert.Equal("0", http.Send(request).Headers.GetValues("STATUS").Single());
            };
            using (Session s = new Session(new[] { "客厅", "卧室" }, upload))
            {
                // The create item and a room without a thumbnail show the blank default; the other's picture is fetched.
                string tree = s.WaitFor("texture= 200x150");
                Assert.Contains(Item(0, "", "", "CreateRoom 0x0"), tree);
                Assert.Contains(Item(1, "客厅", "2024-01-01 10:00:00", "CreateRoom 0x0"), tree);
                Assert.Contains(Item(2, "卧室", "2024-01-02 10:00:00", " 200x150"), tree);

                // The first room starts selected; a tap on another only selects it, the next tap opens it.
                tree = s.Run("click itemRoot/2", "wait 1");
                Assert.Contains("CreateRoomView [UICreateRoomView]", tree);
                s.Run("click itemRoot/2");
                tree = s.WaitFor("CreateRoomView", true);
                Assert.Contains("LoadView [UILoadView]", tree);
            }
        }

        [Fact]
        public void RenameAndDeleteChangeTheListAndTheCloud()
        {
            using (Session s = new Session("客厅", "卧室", "书房"))
            {
                // The second room selected, the first renamed: the rename goes to its own room and leaves the selection.
                s.Run("click itemRoot/2", "wait 1.5", "input itemRoot/1/1 \"主卧\"");
                s.Until(() => s.Room("主卧") != null);
                string tree = s.WaitFor("TipView", true);
                Assert.Contains(Item(1, "主卧", "2024-01-01 10:00:00"), tree);
                Assert.Null(s.Room("客厅"));

                // The selected room goes; the list, rebuilt, keeps the new name.
                s.Run("click delectButton");
                tree = s.WaitFor(Item(2, "书房", "2024-01-03 10:00:00"));
                Assert.Contains(Item(1, "主卧", "2024-01-01 10:00:00"), tree);
                Assert.DoesNotContain("卧室\"", tree);
                Assert.DoesNotContain(" 3 [UIRoomItem", tree);
                Assert.Null(s.Room("卧室"));
                Assert.Equal(2, s.Server.State.Rooms.Count);
            }
        }

        [Fact]
        public void RenameAndDeleteRefusalsKeepTheListAsItWas()
        {
            using (Session s = new Session("客厅", "卧室", "书房"))
            {
                // A name another room has: the cloud answers 601, its text shows and the field goes back.
                s.Run("input itemRoot/1/1 \"卧室\"");
                string tree = s.WaitFor("TipText [UILabel] text=\"修改的场景名已存在\"");
                Assert.Contains(Item(1, "客厅", "2024-01-01 10:00:00"), tree);

                // Blank, or the same name give a tip and send nothing.
                tree = s.Run("input itemRoot/1/1 \"  \"");
                Assert.Contains("TipText [UILabel] text=\"不能输入空的场景名！\"", tree);
                Assert.Contains(Item(1, "客厅", "2024-01-01 10:00:00"), tree);
                tree = s.Run("input itemRoot/1/1 \" 客厅 \"");
                Assert.Contains("TipText [UILabel] text=\"修改的场景名和原场景名一致！\"", tree);
                Assert.Contains(Item(1, "客厅", "2024-01-01 10:00:00"), tree);

                // A room gone from the cloud (deleted elsewhere): 602 for a rename and for a delete; the list stays.
                s.Server.State.Rooms.Remove(s.Room("书房"));
                s.Run("input itemRoot/3/3 \"客房\"");
                tree = s.WaitFor("TipText [UILabel] text=\"旧场景名不存在\"");
                Assert.Contains(Item(3, "书房", "2024-01-03 10:00:00"), tree);
                s.WaitFor("TipView", true);
                s.Run("click itemRoot/3", "wait 1.5", "click delectButton");
                tree = s.WaitFor("TipText [UILabel] text=\"旧场景名不存在\"");
                Assert.Contains(Item(3, "书房", "2024-01-03 10:00:00"), tree);

                // The create item has no room to delete.
                tree = s.Run("click itemRoot/0", "wait 1.5", "click delectButton", "wait 1");
                Assert.Contains(Item(1, "客厅", "2024-01-01 10:00:00"), tree);
                Assert.Equal(2, s.Server.State.Rooms.Count);
            }
        }

        [Fact]
        public void OpeningARoomLoadsItsPlanIntoThe2DEditor()
        {
            using (Session s = new Session("客厅"))
            {
                s.Run("click itemRoot/1");
                string tree = s.WaitFor("LoadView [UILoadView]");
                Assert.Contains("Loading...\"\n      bg2d\n", tree);
                s.WaitFor("LineView [UILineView]");
                tree = s.WaitFor("LabelArea [UILabel] text=\"12.00㎡\"");
                foreach (string point in new[] { "P2", "P3", "P4", "P5" })
                    Assert.Contains(" " + point + " [Image, PointControl]", tree);
                Assert.Contains(" P5,P2 [Line]", tree);

                // The account's gateways came with the room list: the catalogue's device tab opens on the room's gateway.
                s.Run("click buttonPlus", "wait 0.5", "click DeviceView/2");
                tree = s.WaitFor("GwView [UIGwView]");
                Assert.Contains("gwLabel [UILabel] text=\"当前网关:\"\n", tree);
            }
        }

        [Fact]
        public void ANewRoomStartsEmptyOrFromAPresetPlan()
        {
            using (Session s = new Session())
            {
                // With no rooms the create item is selected: a tap goes on to choosing how the room starts; back returns.
                s.Run("click itemRoot/0");
                string tree = s.WaitFor("SelectRoomView [UISelectRoomView]");
                tree = s.Run("click backButton", "wait 0.5");
                Assert.Contains("CreateRoomView [UICreateRoomView]", tree);
                Assert.DoesNotContain("SelectRoomView", tree);

                // Preset: the categories ("popular" first, all plans) and the plans sorted by type, pictures from the image bundle.
                s.WaitForList();
                s.Run("click itemRoot/0", "wait 0.5", "click buttonYuzhi", "click buttonYuzhi");
                tree = s.WaitFor("YuzhiRoomView [UIYuzhiRoomView]");
                tree = s.WaitFor("roomName [UILabel] text=\"两室户型A\"");
                Assert.Contains("buttonText [UILabel] text=\"热门户型\"\n          toggle [UIToggle] value=on", tree);
                Assert.Contains("buttonText [UILabel] text=\"一室\"\n          toggle [UIToggle] value=off", tree);
                Assert.True(tree.IndexOf("text=\"一室户型A\"") < tree.IndexOf("text=\"一室户型B\"")
                    && tree.IndexOf("text=\"一室户型B\"") < tree.IndexOf("text=\"两室户型A\""), tree);
                Assert.Contains("roomName [UILabel] text=\"一室户型A\"\n          roomTex [UITexture] texture=一室户型A 4x4", tree);
                Assert.DoesNotContain("TipView", tree);
                tree = s.Run("click buttonRoot/2");
                Assert.Contains("text=\"两室户型A\"", tree);
                Assert.DoesNotContain("text=\"一室户型A\"", tree);
                tree = s.Run("click backButton", "wait 0.5");
                Assert.Contains("SelectRoomView [UISelectRoomView]", tree);
                Assert.DoesNotContain("YuzhiRoomView", tree);

                // The next button opens the chosen kind (preset); a plan downloads into the 2D editor.
                s.Run("click nextButton");
                s.WaitFor("roomName [UILabel] text=\"两室户型A\"");
                s.Run("click roomRoot/2");
                tree = s.WaitFor("LabelArea [UILabel] text=\"18.00㎡\"");
                Assert.Contains(" P3,P6 [Line]", tree);
                Assert.Contains(" P7 [Image, PointControl]", tree);
                // A wall started on a corner joins it (P0 and P1 are the wall tool's end markers): one new point, at its end.
                tree = s.Run("click BtnWall", "touch down 960 390", "wait 0.5", "touch move 960 330", "touch move 960 250", "touch up 960 250");
                Assert.Contains(" P3,P9 [Line]", tree);
                Assert.Equal(7, Regex.Matches(tree, @" P\d+ \[Image, PointControl\]").Count);
            }
            using (Session s = new Session("客厅"))
            {
                // Custom: two taps start an empty plan in the 2D editor.
                s.Run("click itemRoot/0", "wait 1.5", "click itemRoot/0", "wait 0.5", "click buttonZidingyi", "click buttonZidingyi");
                string tree = s.WaitFor("LineView [UILineView]");
                tree = s.WaitFor("LabelArea [UILabel] text=\"0.00㎡\"");
                Assert.DoesNotContain(" P2 [Image, PointControl]", tree);

                // A new room has no gateway yet: the device tab lists the account's to choose from.
                s.Run("click buttonPlus", "wait 0.5", "click DeviceView/2");
                tree = s.WaitFor("gwId [UILabel] text=\"A1B2C3D40001\"");
                Assert.Contains("gwLabel [UILabel] text=\"当前网关:未选择\"", tree);
            }
        }

        [Fact]
        public void TheVideoButtonPlaysTheMovie()
        {
            using (Session s = new Session("客厅"))
            {
                Assert.Contains("Handheld.PlayFullScreenMovie: test.mp4 (Full)", s.Log(() => s.Run("click videoButton")));
            }
        }
    }
}
