using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CloudStandIn;
using Newtonsoft.Json.Linq;
using Player;
using Xunit;

namespace DorreZa.Tests
{
    // What the player-driven tests drive the app through: the cloud stand-in started in-process, the settings the client reads to
    // reach it, a data folder of its own (DORREZA_DATA) and the player, started on it when asked; all undone by Dispose.
    class PlayerSession : IDisposable
    {
        // The saved settings (PlayerPrefs.txt, type, name and value a line) of a player past its first run (no guide), and of one
        // that logs in as "tester1" / "secret1" by itself (the password kept encrypted, as the app keeps it).
        public const string FirstRunDone = "i\tfirstLogin\t1\n";
        public static readonly string Remembered = "s\taccountName\ttester1\ns\taccountPassword\t" + Uri.EscapeDataString(MyEncrypt.Encrypt("secret1"))
            + "\ni\tisRemeberPassword\t1\n";

        public readonly CloudServer Server = new CloudServer();
        public Account Account;
        public Func<string, string> Player;
        public readonly string Data = Path.Combine(Path.GetTempPath(), "dorreza-test-" + Guid.NewGuid().ToString("N"));

        // A player past its first run that logs in by itself.
        public PlayerSession()
            : this(Remembered + FirstRunDone)
        {
        }

        // With prefs as the saved settings; null leaves the data folder to the app (a first run).
        public PlayerSession(string prefs)
        {
            Server.Start(0);
            foreach (KeyValuePair<string, string> setting in Server.Environment)
                Environment.SetEnvironmentVariable(setting.Key, setting.Value);
            Environment.SetEnvironmentVariable("DORREZA_DATA", Data);
            if (prefs == null)
                return;
            Directory.CreateDirectory(Data);
            File.WriteAllText(Path.Combine(Data, "PlayerPrefs.txt"), prefs);
        }

        // The account "tester1" / "secret1" with the first gateways of gateways.json bound (A1B2C3D40001 first).
        public Account AddAccount(int gateways)
        {
            Account = Server.State.AddAccount("tester1", "secret1");
            foreach (GatewayRecord gw in Server.State.Gateways.Take(gateways))
                Assert.Null(Server.State.Bind(Account, gw.gwID, gw.password, ""));
            return Account;
        }

        // A room of the account on the cloud, on the gateways given; the n-th room is dated 2024-01-0n 10:00:00.
        public RoomRecord AddRoom(string name, string plan, string layer, params string[] gateways)
        {
            RoomRecord room = new RoomRecord
            {
                roleId = Account.roleId, sceneId = Server.State.NextSceneId++, ScenesName = name,
                Time = "2024-01-0" + (Server.State.Rooms.Count + 1) + " 10:00:00", Layer = layer, gwId = gateways.ToList(), EveryData = plan
            };
            Server.State.Rooms.Add(room);
            return room;
        }

        // A new start of the program (same data folder, same server); the one before quits first.
        public void StartPlayer()
        {
            if (Player != null)
                Player("quit");
            Player = PlayerHost.StartFresh();
        }

        // The tree once it shows text (or no longer does), looked at every few frames for up to 20 s of real time: replies
        // from the server take real time, which game time does not follow.
        public string WaitFor(string text, bool gone = false)
        {
            string tree = Player("tree");
            for (DateTime end = DateTime.Now.AddSeconds(20); tree.Contains(text) == gone && DateTime.Now < end; )
                tree = Player("wait 0.2") + Player("tree");
            Assert.True(tree.Contains(text) != gone, tree);
            return tree;
        }

        // The room list once it has come; the first item's selection takes its tween's time.
        public void WaitForList()
        {
            WaitFor("itemRoot [UIGrid]\n        0 [UIRoomItem");
            Player("wait 1.5");
        }

        public void Until(Func<bool> condition, string message = null)
        {
            for (DateTime end = DateTime.Now.AddSeconds(20); !Locked(condition) && DateTime.Now < end; )
                Player("wait 0.2");
            Assert.True(Locked(condition), message);
        }

        // Read under the server's lock, as its requests change the state under it.
        public T Locked<T>(Func<T> read)
        {
            lock (Server.State)
                return read();
        }

        // The commands' output (none an error) and the tree after them.
        public string Run(params string[] commands)
        {
            string output = "";
            foreach (string command in commands)
                output += Player(command);
            Assert.DoesNotContain("error:", output);
            return output + Player("tree");
        }

        // The room's plan as the cloud has it after a save (the toolbar's button Save, or Upload).
        public JObject SavedPlan(string button = "buttonSave")
        {
            RoomRecord room = Locked(() => Server.State.Rooms.LastOrDefault());
            if (room != null)
                Locked(() => room.EveryData = null);
            Run("click " + button);
            Until(() => (room = Server.State.Rooms.LastOrDefault()) != null && room.EveryData != null, "no save came");
            return JObject.Parse(room.EveryData);
        }

        // What the program logged (standard error) while the action ran.
        public string Log(Action action)
        {
            TextWriter error = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetError(error);
            }
            return log.ToString();
        }

        public void Dispose()
        {
            Player("quit");
            foreach (KeyValuePair<string, string> setting in Server.Environment)
                Environment.SetEnvironmentVariable(setting.Key, null);
            Environment.SetEnvironmentVariable("DORREZA_DATA", null);
            Server.Dispose();
            Directory.Delete(Data, true);
        }
    }
}
