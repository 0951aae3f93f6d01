// Stand-in for QRCodeDecodeController (camera QR code asset): decodes the QR codes the device camera sees and reports each
// result once through e_QRScanFinished, then waits until Reset. There is no camera: RaiseDecoded is the frame in which a code
// with the given text is read (a test or the player calls it). DecodeByStaticPic reads a still picture.
using System;
using UnityEngine;

public class QRCodeDecodeController : MonoBehaviour
{
    public event Action<string> e_QRScanFinished;

    bool decoding = true;

    public void Reset()
    {
        decoding = true;
    }

    public void StopWork()
    {
        decoding = false;
    }

    public void RaiseDecoded(string text)
    {
        if (!decoding)
            return;
        decoding = false;
        if (e_QRScanFinished != null)
            e_QRScanFinished(text);
    }

    // A code needs dark modules on a light ground; a picture without both holds none and reads as empty text.
    public static string DecodeByStaticPic(Texture2D tex)
    {
        bool dark = false, light = false;
        for (int y = 0; y < tex.height && !(dark && light); y++)
        {
            for (int x = 0; x < tex.width; x++)
            {
                Color c = tex.GetPixel(x, y);
                if (c.a > 0f && (c.r + c.g + c.b) / 3f < 0.5f)
                    dark = true;
                else
                    light = true;
            }
        }
        if (!(dark && light))
            return string.Empty;
        Debug.LogError("QRCodeDecodeController.DecodeByStaticPic: no QR decoder in this stand-in for a picture with content");
        return string.Empty;
    }
}
