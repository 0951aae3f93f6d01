// Stand-in for QRCodeDecodeController (camera QR code asset): decodes the QR codes the device camera sees and reports each
// result once through e_QRScanFinished, then waits until Reset. Each frame it reads the picture of the camera that is playing
// (DeviceCameraController); DecodeByStaticPic reads a still picture. The decoding is ZXing.Net's, on the pixels' luminance.
using System;
using System.Collections.Generic;
using UnityEngine;
using ZXing;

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

    void Update()
    {
        if (!decoding)
            return;
        foreach (DeviceCameraController cam in FindObjectsOfType<DeviceCameraController>())
        {
            if (!cam.isPlaying || cam.frame == null)
                continue;
            string text = DecodeByStaticPic(cam.frame);
            if (text.Length == 0)
                continue;
            decoding = false;
            if (e_QRScanFinished != null)
                e_QRScanFinished(text);
            return;
        }
    }

    // The text of the QR code in the picture, or empty text when it holds none.
    public static string DecodeByStaticPic(Texture2D tex)
    {
        if (tex == null || tex.pixels == null)
            return string.Empty;
        int w = tex.width, h = tex.height;
        byte[] luminance = new byte[w * h];
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                // The texture's bottom row first; the luminance source's top row first.
                Color32 c = tex.pixels[y * w + x];
                luminance[(h - 1 - y) * w + x] = (byte)((c.r * 299 + c.g * 587 + c.b * 114) / 1000);
            }
        }
        BarcodeReaderGeneric reader = new BarcodeReaderGeneric();
        reader.Options.PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.QR_CODE };
        reader.Options.TryHarder = true;
        Result result = reader.Decode(new RGBLuminanceSource(luminance, w, h, RGBLuminanceSource.BitmapFormat.Gray8));
        return result != null ? result.Text : string.Empty;
    }
}
