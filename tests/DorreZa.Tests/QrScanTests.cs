using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CloudStandIn;
using Player;
using Xunit;
using ZXing;
using ZXing.QrCode;

namespace DorreZa.Tests
{
    // Settings' gateway tab: the QR button opens the camera (a picture file, DORREZA_CAMERA) and a code it reads fills the
    // gateway-id field.
    [Collection("Player")]
    public class QrScanTests
    {
        const string GatewayId = "A1B2C3D40001";

        // Logs in (remembered password), opens the gateway settings, presses the QR button with the camera looking at the
        // picture, and gives the tree once the field is filled or after 2 s of game time.
        static string Scan(byte[] picture)
        {
            string data = Path.Combine(Path.GetTempPath(), "dorreza-test-" + Guid.NewGuid().ToString("N"));
            string camera = Path.Combine(data, "camera.ppm");
            using (CloudServer server = new CloudServer())
            {
                server.Start(0);
                server.State.AddAccount("tester1", "secret1");
                foreach (KeyValuePair<string, string> setting in server.Environment)
                    Environment.SetEnvironmentVariable(setting.Key, setting.Value);
                Environment.SetEnvironmentVariable("DORREZA_DATA", data);
                Environment.SetEnvironmentVariable("DORREZA_CAMERA", camera);
                Directory.CreateDirectory(data);
                File.WriteAllBytes(camera, picture);
                File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"),
                    "s\taccountName\ttester1\ns\taccountPassword\tsecret1\ni\tisRemeberPassword\t1\ni\tfirstLogin\t1\n");
                try
                {
                    Func<string, string> player = PlayerHost.StartFresh();
                    string tree = player("tree");
                    for (DateTime end = DateTime.Now.AddSeconds(20); !tree.Contains("wangguanButton") && DateTime.Now < end; )
                        tree = player("wait 0.2") + player("tree");
                    tree = player("click wangguanButton") + player("wait 1") + player("tree");
                    Assert.Contains("gatewayId [BoxCollider, UIInput] value=\"\"", tree);
                    tree = player("click qrcodeButton") + player("wait 2") + player("tree");
                    player("quit");
                    return tree;
                }
                finally
                {
                    foreach (KeyValuePair<string, string> setting in server.Environment)
                        Environment.SetEnvironmentVariable(setting.Key, null);
                    Environment.SetEnvironmentVariable("DORREZA_DATA", null);
                    Environment.SetEnvironmentVariable("DORREZA_CAMERA", null);
                    Directory.Delete(data, true);
                }
            }
        }

        // A raw PPM (P6) of the code's modules, black on white, with a quiet zone.
        static byte[] QrPicture(string text)
        {
            ZXing.Common.BitMatrix modules = new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, 200, 200);
            MemoryStream ppm = new MemoryStream();
            ppm.Write(Encoding.ASCII.GetBytes("P6\n" + modules.Width + " " + modules.Height + "\n255\n"));
            for (int y = 0; y < modules.Height; y++)
                for (int x = 0; x < modules.Width; x++)
                    ppm.Write(modules[x, y] ? new byte[] { 0, 0, 0 } : new byte[] { 255, 255, 255 });
            return ppm.ToArray();
        }

        [Fact]
        public void AGatewaysCodeFillsTheField()
        {
            string tree = Scan(QrPicture(GatewayId));
            Assert.True(tree.Contains("gatewayId [BoxCollider, UIInput] value=\"" + GatewayId + "\""), tree);
            // The scanner is gone once it has read the code.
            Assert.DoesNotContain("QRCode(Clone)", tree);
            Assert.DoesNotContain("qrcodeMask", tree);
        }

        [Fact]
        public void APictureWithoutACodeLeavesTheFieldEmpty()
        {
            string tree = Scan(Encoding.ASCII.GetBytes("P2\n4 2\n255\n0 255 0 255\n255 0 255 0\n"));
            Assert.Contains("gatewayId [BoxCollider, UIInput] value=\"\"", tree);
            // Still scanning.
            Assert.Contains("QRCode(Clone) [MyQRCode]", tree);
            Assert.Contains("qrcodeMask", tree);
        }
    }
}
