/*
 * Runs the player twice in one session and checks each start through the scene-tree text that Run
 * returns. The first start must show the guide and download the model bundle into the session's
 * data folder. Dismissing the guide and then creating an account and logging in leads to the
 * room-creation view. The second start must open on the top and account views and leave the
 * bundle's write time unchanged.
 */
using System;
using System.IO;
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
            // Disposing the session at the end of the block ends it even when an assertion fails.
            using (PlayerSession s = new PlayerSession(null))
            {
                s.StartPlayer();
                // The wait gives the splash and bundle loading time to finish before the tree is
                // read.
                string tree = s.Run("wait 8");
                Assert.Contains("GuideView [UIGuideView]", tree);
                Assert.DoesNotContain("StartView", tree);
                string model = Path.Combine(s.Data, "ALLModelAndroid1.assetbundle");
                Assert.True(File.Exists(model));
                // Keeping this timestamp lets the second start show whether the bundle was written
                // again.
                DateTime downloaded = File.GetLastWriteTimeUtc(model);

                s.Player("click GuideView/buttons 0");
                tree = s.Run("wait 2");
                Assert.DoesNotContain("GuideView", tree);
                Assert.Contains("TopView [UITopView]", tree);
                Assert.Contains("CreateAccountView [UICreateAccountView]", tree);
                Assert.Contains("Main Camera [Camera]", tree);

                // The first login marks the first run as done.
                Assert.Contains("CreateRoomView [UICreateRoomView]", s.Run("input accountLabel alice01", "input accountpasswordLabel secret01",
                    "input accountpasswordAgainLabel secret01", "click accountButton", "wait 2", "click loginButton", "wait 2"));

                // This start reuses the same session, so whatever the first run left in its data
                // folder is still there.
                s.StartPlayer();
                tree = s.Run("wait 8");
                Assert.DoesNotContain("GuideView", tree);
                Assert.Contains("TopView [UITopView]", tree);
                Assert.Contains("CreateAccountView [UICreateAccountView]", tree);
                // An equal write time means the second start did not download the bundle again.
                Assert.Equal(downloaded, File.GetLastWriteTimeUtc(model));
            }
        }
    }
}
