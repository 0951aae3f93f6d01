using System;
using System.IO;
using System.Text;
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

        // Logs in (remembered password), opens the gateway settings (and types text into the gateway-id field when given), presses
        // the QR button with the camera looking at the picture, and gives check the session and the tree once the field is filled
        // or after 2 s of game time.
        static void Scan(byte[] picture, string text, Action<PlayerSession, string> check)
        {
            using (PlayerSession s = new PlayerSession())
            {
                string camera = Path.Combine(s.Data, "camera.ppm");
                s.AddAccount(0);
                Environment.SetEnvironmentVariable("DORREZA_CAMERA", camera);
                File.WriteAllBytes(camera, picture);
                try
                {
                    s.StartPlayer();
                    s.WaitFor("wangguanButton");
                    string tree = s.Run("click wangguanButton", "wait 1");
                    Assert.Contains("gatewayId [BoxCollider, UIInput] value=\"\"", tree);
                    if (text != null)
                        s.Run("input gatewayId " + text);
                    check(s, s.Run("click qrcodeButton", "wait 2"));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("DORREZA_CAMERA", null);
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
            Scan(QrPicture(GatewayId), null, (s, tree) =>
            {
                Assert.True(tree.Contains("gatewayId [BoxCollider, UIInput] value=\"" + GatewayId + "\""), tree);
                // The scanner is gone once it has read the code.
                Assert.DoesNotContain("QRCode(Clone)", tree);
                Assert.DoesNotContain("qrcodeMask", tree);
            });
        }

        [Fact]
        public void APictureWithoutACodeLeavesTheFieldAsItIsAndBackClearsIt()
        {
            Scan(Encoding.ASCII.GetBytes("P2\n4 2\n255\n0 255 0 255\n255 0 255 0\n"), "A1B2C3", (s, tree) =>
            {
                Assert.Contains("gatewayId [BoxCollider, UIInput] value=\"A1B2C3\"", tree);
                // Still scanning.
                Assert.Contains("QRCode(Clone) [MyQRCode]", tree);
                Assert.Contains("qrcodeMask", tree);

                // Back sends an empty text: the field is cleared and the scanner is gone.
                s.Run("click QRCode(Clone)/backButton");
                tree = s.Run("wait 1");
                Assert.Contains("gatewayId [BoxCollider, UIInput] value=\"\"", tree);
                Assert.DoesNotContain("QRCode(Clone)", tree);
                Assert.DoesNotContain("qrcodeMask", tree);
            });
        }
    }
}
