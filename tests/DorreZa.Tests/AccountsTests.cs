/*
 * Drives the player through account flows end to end. Each test builds a Session, which seeds the
 * server and the player's saved data and starts the player; the test then sends UI commands with
 * Run and waits on the printed scene tree with WaitFor. Assertions read three places: the tree
 * text (labels, inputs, views), the server's State (accounts, bindings) and the player's
 * PlayerPrefs file through Prefs and Password. The Player collection keeps these tests from
 * running in parallel with each other. Start can be called again inside a test, which restarts the
 * player on the same data folder and server.
 */
using System;
using System.IO;
using CloudStandIn;
using Xunit;

namespace DorreZa.Tests
{
    // Accounts, as a user meets them: register (and bind a gateway), log in with the password remembered (the next start logs
    // in by itself), the settings (password, the account's gateways), log out; each through the player against the cloud stand-in.
    [Collection("Player")]
    public class AccountsTests
    {
        // A server (with the account "tester1" / "secret1" when asked, gateway A1B2C3D40001 bound) and a player past its first
        // run (no guide), started on the Login scene, or logged in by itself when the password is remembered.
        sealed class Session : PlayerSession
        {
            /// <summary>
            /// The base takes the player's starting data: FirstRunDone always. When remembered is
            /// set, a tab-separated roleId entry of 1 and the Remembered block follow it, so the
            /// first start logs in without showing the form.
            /// </summary>
            public Session(bool account = false, bool remembered = false)
                : base(FirstRunDone + (remembered ? "i\troleId\t1\n" + Remembered : ""))
            {
                // The account is added before Start, so it already exists on the server when the
                // player first contacts it.
                if (account)
                    AddAccount(1);
                // Start runs here, so each Session reaches a test already showing its first scene;
                // a later Start is a restart.
                Start();
            }

            // A new start of the program (same data folder, same server), until its first scene shows.
            public string Start()
            {
                StartPlayer();
                // The top bar's tree line is taken as the sign that the first scene has shown.
                return WaitFor("TopView [UITopView]");
            }

            // The saved settings (PlayerPrefs), "name=value\n" each, from their file (type, name and value a line).
            public string Prefs()
            {
                string prefs = "";
                // Each line is type, name and value split by tabs, with name and value
                // percent-escaped. Fields 1 and 2 are unescaped and joined, so "i\troleId\t1"
                // becomes "roleId=1\n". The trailing newline lets tests match a whole value.
                foreach (string line in File.ReadAllLines(Path.Combine(Data, "PlayerPrefs.txt")))
                    prefs += Uri.UnescapeDataString(line.Split('\t')[1]) + "=" + Uri.UnescapeDataString(line.Split('\t')[2]) + "\n";
                return prefs;
            }

            // The remembered password, as the app reads it back.
            public string Password()
            {
                // Prefs is reread on each call, so this reflects the file now. It returns null
                // when no accountPassword entry exists; otherwise the stored form is passed
                // through MyEncrypt.Decrypt.
                foreach (string line in Prefs().Split('\n'))
                    if (line.StartsWith("accountPassword="))
                        return MyEncrypt.Decrypt(line.Substring("accountPassword=".Length));
                return null;
            }
        }

        static string Tip(string text)
        {
            // The exact tree line of the tip label, so a match succeeds only for that message.
            return "TipText [UILabel] text=\"" + text + "\"";
        }

        static string Register(Session s, string name, string password, string again)
        {
            // All three inputs and the click go in one Run, and the tree after it is returned.
            // Refusals made by the client show in that tree, while server replies need a WaitFor.
            return s.Run("input accountLabel " + name, "input accountpasswordLabel " + password, "input accountpasswordAgainLabel " + again,
                "click CreateAccountView/accountButton");
        }

        [Fact]
        public void RegisterCreatesTheAccountAndOffersToBindAGateway()
        {
            using (Session s = new Session())
            {
                // The app opens on the login form; changeButton switches it to registration, and
                // the wait lets the title update before the tree is read.
                Assert.Contains("titleLabel [UILabel] text=\"登录\"", s.WaitFor("changeLabel [UILabel] text=\"立即注册\""));
                Assert.Contains("titleLabel [UILabel] text=\"注册\"", s.Run("click changeButton", "wait 0.2"));
                Register(s, "alice1", "secret1", "secret1");
                string tree = s.WaitFor("contentLabel [UILabel] text=\"注册成功\"");
                Assert.Contains("leftLabel [UILabel] text=\"暂不绑定\"", tree);
                Assert.Contains("rightLabel [UILabel] text=\"绑定网关\"", tree);
                Account account = s.Server.State.FindAccount("alice1");
                // The server keeps the password as entered, and the player writes the new
                // account's roleId and name to its prefs right after registering.
                Assert.Equal("secret1", account.IdPassword);
                Assert.Contains("roleId=" + account.roleId + "\n", s.Prefs());
                Assert.Contains("accountName=alice1\n", s.Prefs());

                // Not now: back to the login form, filled with the new account.
                tree = s.Run("click leftButton", "wait 0.2");
                // Declining closes the pop-up, puts the new name in the login field and empties
                // the registration field.
                Assert.DoesNotContain("PopView", tree);
                Assert.Contains("titleLabel [UILabel] text=\"登录\"", tree);
                Assert.Contains("loginLabel [BoxCollider, UIInput] value=\"alice1\"", tree);
                Assert.Contains("accountLabel [BoxCollider, UIInput] value=\"\"", tree);
            }
        }

        [Fact]
        public void BindAGatewayAfterRegistering()
        {
            using (Session s = new Session())
            {
                s.Run("click changeButton");
                Register(s, "alice1", "secret1", "secret1");
                s.WaitFor("注册成功");
                // The pop-up's right button opens the gateway view instead.
                string tree = s.Run("click rightButton", "wait 0.2");
                Assert.Contains("WangguanView [UIWangguanView]", tree);
                Assert.Contains("titleLabel [UILabel] text=\"绑定网关\"", tree);

                // The id may be typed in lower case; a wrong password is refused and the view stays.
                s.Run("input idLabel a1b2c3d40001", "input passwordLabel 111111", "click WangguanView/button");
                Assert.Contains("WangguanView", s.WaitFor(Tip("网关密码错误")));
                // After the refusal, nothing is bound on the server.
                Assert.Empty(s.Server.State.FindAccount("alice1").Bindings);

                s.Run("input passwordLabel 123456", "click WangguanView/button");
                // With true, WaitFor waits until the text is gone; the view closing marks the
                // binding as done.
                s.WaitFor("WangguanView", true);
                Binding binding = s.Server.State.FindAccount("alice1").Bindings[0];
                // The id typed in lower case is stored in upper case.
                Assert.Equal("A1B2C3D40001", binding.gwID);
                Assert.Equal("1", binding.isAdmin);

                // Back to the login form.
                tree = s.Run("click changeButton", "wait 0.2");
                Assert.Contains("titleLabel [UILabel] text=\"登录\"", tree);
            }
        }

        [Fact]
        public void LoginWithRememberedPasswordThenTheNextStartLogsInByItself()
        {
            using (Session s = new Session(account: true))
            {
                s.WaitFor("titleLabel [UILabel] text=\"登录\"");
                string tree = s.Run("input loginLabel tester1", "input loginpasswordLabel secret1", "click remeberPasswordButton");
                // The toggle must read on before logging in, or the password is not kept.
                Assert.Contains("remeberPasswordButton [UIToggle, UIEventListener] value=on", tree);
                s.Run("click loginButton");
                s.WaitFor("CreateRoomView [UICreateRoomView]");
                Assert.DoesNotContain("CreateAccountView", s.Player("tree"));
                string prefs = s.Prefs();
                Assert.Contains("roleId=1\n", prefs);
                Assert.Contains("accountName=tester1\n", prefs);
                // The plain password appears nowhere in the prefs file, yet Password recovers it.
                Assert.DoesNotContain("secret1", prefs);
                Assert.Equal("secret1", s.Password());
                Assert.Contains("isRemeberPassword=1\n", prefs);

                // A restart on the same data logs in by itself, never showing the account form.
                s.Start();
                Assert.DoesNotContain("CreateAccountView", s.WaitFor("CreateRoomView [UICreateRoomView]"));
            }
        }

        [Fact]
        public void SettingsChangeThePasswordAndListAddAndDeleteGateways()
        {
            using (Session s = new Session(account: true, remembered: true))
            {
                s.WaitFor("CreateRoomView [UICreateRoomView]");
                string tree = s.Run("click TopView/accountButton", "click passwordButton", "wait 0.2");
                // The exact indentation checks that the modify panel opened directly under the
                // settings view.
                Assert.Contains("SettingView [UISettingView]\n      backButton [UIEventListener]\n      modifyObj\n", tree);
                s.Run("input oldPassword secret1", "input newPassword newpass1", "input againPassword newpass1", "click modifyButton");
                // The old-password field emptying marks the change as finished.
                s.WaitFor("oldPassword [BoxCollider, UIInput] value=\"\"");
                Assert.Equal("newpass1", s.Server.State.FindAccount("tester1").IdPassword);
                // The remembered password follows the change, still not stored in plain text.
                Assert.DoesNotContain("newpass1", s.Prefs());
                Assert.Equal("newpass1", s.Password());

                // The gateway tab: the list has the bound gateway.
                s.Run("click SettingView/backButton", "click TopView/accountButton", "click wangguanButton", "wait 0.2", "click gatewayObj/Toggle2");
                tree = s.WaitFor("deviceTime [UILabel] text=\"网关:A1B2C3D40001\"");
                // No item 1 in the tree means the list holds a single gateway.
                Assert.DoesNotContain("1 [UIGatewayItem", tree);

                // Add one: its default password is the id's last 6 characters.
                tree = s.Run("click gatewayObj/Toggle1", "input gatewayId a1b2c3d40003", "click autoGatewaypasswordButton");
                // The default password is the id's last six characters in upper case: a1b2c3d40003
                // gives "D40003".
                Assert.Contains("gatewayPassword [BoxCollider, UIInput] value=\"D40003\"", tree);
                s.Run("input gatewayName 新家", "click gatewayAddButton");
                tree = s.WaitFor("deviceTime [UILabel] text=\"网关:A1B2C3D40003\"");
                Assert.Contains("sceneName [UILabel] text=\"新家\"", tree);
                Assert.Contains("deviceTime [UILabel] text=\"网关:A1B2C3D40001\"", tree);
                Assert.Equal("新家", s.Server.State.FindAccount("tester1").FindBinding("A1B2C3D40003").houseName);

                // A tick is undone by leaving the list. Delete the first after confirming: the list shrinks.
                s.Run("click itemRoot/1", "click gatewayObj/Toggle1", "wait 0.2", "click gatewayObj/Toggle2");
                s.WaitFor("deviceTime [UILabel] text=\"网关:A1B2C3D40003\"");
                // After reentering the tab, item 0 is A1B2C3D40001, the one the later asserts
                // expect gone.
                tree = s.Run("click itemRoot/0", "click gatewayDeleteButton", "wait 0.2");
                Assert.Contains("contentLabel [UILabel] text=\"确定删除网关吗？\"", tree);
                s.Run("click rightButton");
                // The deleted gateway's line disappearing is the sign the list has been rebuilt.
                tree = s.WaitFor("网关:A1B2C3D40001", true);
                Assert.Contains("网关:A1B2C3D40003", tree);
                Assert.DoesNotContain("PopView", tree);
                Assert.Null(s.Server.State.FindAccount("tester1").FindBinding("A1B2C3D40001"));
                Assert.NotNull(s.Server.State.FindAccount("tester1").FindBinding("A1B2C3D40003"));
            }
        }

        [Fact]
        public void LogOutFromTheTopBarOrTheSettingsKeepsTheName()
        {
            using (Session s = new Session(account: true, remembered: true))
            {
                s.WaitFor("CreateRoomView [UICreateRoomView]");
                // The top bar's log-out goes straight back to the account view, keeping the name
                // in the login field.
                s.Run("click TopView/accountButton", "click zhuxiaoButton");
                string tree = s.WaitFor("CreateAccountView [UICreateAccountView]");
                Assert.DoesNotContain("CreateRoomView", tree);
                Assert.Contains("loginLabel [BoxCollider, UIInput] value=\"tester1\"", tree);

                // No password is typed; the remembered one fills the form, so the login succeeds.
                s.Run("click loginButton");
                s.WaitFor("CreateRoomView [UICreateRoomView]");
                s.Run("click TopView/accountButton", "click passwordButton", "wait 0.2", "click logoutButton");
                tree = s.WaitFor("CreateAccountView [UICreateAccountView]");
                Assert.DoesNotContain("SettingView", tree);
                Assert.Contains("titleLabel [UILabel] text=\"登录\"", tree);
                Assert.Contains("loginLabel [BoxCollider, UIInput] value=\"tester1\"", tree);
            }
        }

        [Fact]
        public void RefusalsShowTheirTips()
        {
            using (Session s = new Session(account: true))
            {
                // Register: the client's own checks, then the server's code 303 for a taken name.
                s.WaitFor("titleLabel [UILabel] text=\"登录\"");
                s.Run("click changeButton");
                // An empty confirmation is refused by the client, so the returned tree already
                // holds the tip.
                Assert.Contains(Tip("输入的账号或密码不能为空"), Register(s, "tester2", "secret1", ""));
                Assert.Contains(Tip("两次输入的密码不一致"), Register(s, "tester2", "secret1", "secret2"));
                // "test1" has five characters, under the six the client requires.
                Assert.Contains(Tip("输入的账号或密码长度过短，最少6位"), Register(s, "test1", "secret1", "secret1"));
                Register(s, "tester1", "secret1", "secret1");
                s.WaitFor(Tip("用户注册存在"));
                // The server refused the taken name, so only the seeded account exists.
                Assert.Single(s.Server.State.Accounts);

                // Log in: 302 unknown name, 301 wrong password; the Login scene stays.
                s.Run("click changeButton", "input loginLabel nobody1", "input loginpasswordLabel secret1", "click loginButton");
                s.WaitFor(Tip("登陆用户名错误"));
                s.Run("input loginLabel tester1", "input loginpasswordLabel secret2", "click loginButton");
                Assert.Contains("CreateAccountView", s.WaitFor(Tip("登陆密码错误")));

                // Settings: 311 wrong old password; gateways: a bad id for the default password, 13 wrong password, 304 bound already.
                s.Run("input loginpasswordLabel secret1", "click loginButton");
                s.WaitFor("CreateRoomView [UICreateRoomView]");
                s.Run("click TopView/accountButton", "click passwordButton", "wait 0.2",
                    "input oldPassword secret2", "input newPassword newpass1", "input againPassword newpass1", "click modifyButton");
                s.WaitFor(Tip("输入旧密码错误"));
                Assert.Equal("secret1", s.Server.State.FindAccount("tester1").IdPassword);
                s.Run("click SettingView/backButton", "click TopView/accountButton", "click wangguanButton", "wait 0.2");
                // "D4001" has fewer than six characters, so no default password can be cut from it
                // and the tip shows at once.
                Assert.Contains(Tip("非法网关"), s.Run("input gatewayId D4001", "click autoGatewaypasswordButton"));
                s.Run("input gatewayId a1b2c3d40002", "input gatewayPassword 123456", "click gatewayAddButton");
                s.WaitFor(Tip("网关密码错误"));
                s.Run("input gatewayId a1b2c3d40001", "input gatewayPassword 123456", "click gatewayAddButton");
                s.WaitFor(Tip("网关注册存在"));
                // The refused additions left the one seeded binding.
                Assert.Single(s.Server.State.FindAccount("tester1").Bindings);

                // With the cloud gone, a request fails and its object goes with it.
                s.Server.Stop();
                s.Run("click gatewayAddButton");
                // The add button is clicked with the server down; the test passes once no
                // WebServiceTools object is left in the tree.
                s.WaitFor("[WebServiceTools]", true);
            }
        }
    }
}
