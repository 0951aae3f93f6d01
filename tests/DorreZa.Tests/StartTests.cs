using System;
using System.Collections.Generic;
using System.IO;
using CloudStandIn;
using Player;
using Xunit;

namespace DorreZa.Tests
{
    // The start, as a user sees it: splash and bundles, the first-run guide, the Login scene; a later start skips the guide.
    [Collection("Player")]
    public class StartTests
    {
        [Fact]
        public void FirstStartShowsTheGuideAndLaterStartsGoStraightToLogin()
        {
            string data = Path.Combine(Path.GetTempPath(), "dorreza-test-" + Guid.NewGuid().ToString("N"));
            using (CloudServer server = new CloudServer())
            {
                server.Start(0);
                foreach (KeyValuePair<string, string> setting in server.Environment)
                    Environment.SetEnvironmentVariable(setting.Key, setting.Value);
                Environment.SetEnvironmentVariable("DORREZA_DATA", data);
                try
                {
                    Func<string, string> player = PlayerHost.StartFresh();
                    string tree = player("wait 8") + player("tree");
                    Assert.Contains("GuideView [UIGuideView]", tree);
                    Assert.DoesNotContain("StartView", tree);
                    string model = Path.Combine(data, "ALLModelAndroid1.assetbundle");
                    Assert.True(File.Exists(model));
                    DateTime downloaded = File.GetLastWriteTimeUtc(model);

                    player("click GuideView/buttons 0");
                    tree = player("wait 2") + player("tree");
                    Assert.DoesNotContain("GuideView", tree);
                    Assert.Contains("TopView [UITopView]", tree);
                    Assert.Contains("CreateAccountView [UICreateAccountView]", tree);
                    Assert.Contains("Main Camera [Camera]", tree);

                    // The first login marks the first run as done.
                    foreach (string line in new[] { "input accountLabel alice01", "input accountpasswordLabel secret01",
                        "input accountpasswordAgainLabel secret01", "click accountButton", "wait 2",
                        "click loginButton", "wait 2" })
                        player(line);
                    Assert.Contains("CreateRoomView [UICreateRoomView]", player("tree"));
                    player("quit");

                    player = PlayerHost.StartFresh();
                    tree = player("wait 8") + player("tree");
                    Assert.DoesNotContain("GuideView", tree);
                    Assert.Contains("TopView [UITopView]", tree);
                    Assert.Contains("CreateAccountView [UICreateAccountView]", tree);
                    Assert.Equal(downloaded, File.GetLastWriteTimeUtc(model));
                    player("quit");
                }
                finally
                {
                    foreach (KeyValuePair<string, string> setting in server.Environment)
                        Environment.SetEnvironmentVariable(setting.Key, null);
                    Environment.SetEnvironmentVariable("DORREZA_DATA", null);
                    Directory.Delete(data, true);
                }
            }
        }
    }
}
