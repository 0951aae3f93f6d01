// Stand-in for DeviceCameraController (camera QR code asset): opens and closes the device camera. The device is a picture file
// named by the setting DORREZA_CAMERA, in plain or raw PPM/PGM (P3/P6, P2/P5): CamCon waits a frame, as for the camera to
// start, and from then on until StopWork each frame is what the file holds (read again when the file changes). Without the
// setting or a readable file the camera sees nothing.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class DeviceCameraController : MonoBehaviour
{
    public bool isPlaying { get; private set; }

    // The picture the camera sees now; null when it sees nothing.
    internal Texture2D frame;

    string framePath;
    DateTime frameTime;

    public IEnumerator CamCon()
    {
        yield return null;
        isPlaying = true;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DORREZA_CAMERA")))
            Debug.LogWarning("DeviceCameraController: no camera picture (DORREZA_CAMERA is not set)");
    }

    public void StopWork()
    {
        isPlaying = false;
        frame = null;
        framePath = null;
    }

    void Update()
    {
        if (!isPlaying)
            return;
        string path = Environment.GetEnvironmentVariable("DORREZA_CAMERA");
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            frame = null;
            framePath = null;
            return;
        }
        DateTime time = File.GetLastWriteTimeUtc(path);
        if (path == framePath && time == frameTime)
            return;
        framePath = path;
        frameTime = time;
        try
        {
            frame = ReadNetpbm(File.ReadAllBytes(path));
        }
        catch (FormatException e)
        {
            Debug.LogError("DeviceCameraController: " + path + ": " + e.Message);
            frame = null;
        }
    }

    // A PPM (P3 plain, P6 raw) or PGM (P2, P5) picture; the file's top row becomes the texture's last.
    internal static Texture2D ReadNetpbm(byte[] data)
    {
        int pos = 0;
        string magic = Token(data, ref pos);
        bool colour = magic == "P3" || magic == "P6";
        bool plain = magic == "P3" || magic == "P2";
        if (!colour && magic != "P2" && magic != "P5")
            throw new FormatException("not a PPM/PGM picture");
        int width = Number(data, ref pos), height = Number(data, ref pos), max = Number(data, ref pos);
        if (width <= 0 || height <= 0 || max <= 0 || max > 65535)
            throw new FormatException("bad PPM/PGM header");
        pos++;
        int channels = colour ? 3 : 1;
        Color32[] pixels = new Color32[width * height];
        byte[] sample = new byte[3];
        for (int row = 0; row < height; row++)
        {
            for (int x = 0; x < width; x++)
            {
                for (int c = 0; c < channels; c++)
                {
                    int v;
                    if (plain)
                        v = Number(data, ref pos);
                    else if (max < 256)
                        v = Byte(data, pos++);
                    else
                    {
                        v = (Byte(data, pos) << 8) | Byte(data, pos + 1);
                        pos += 2;
                    }
                    sample[c] = (byte)(Math.Min(v, max) * 255 / max);
                }
                pixels[(height - 1 - row) * width + x] = colour
                    ? new Color32(sample[0], sample[1], sample[2], 255)
                    : new Color32(sample[0], sample[0], sample[0], 255);
            }
        }
        return new Texture2D(width, height, pixels);
    }

    static int Byte(byte[] data, int pos)
    {
        if (pos >= data.Length)
            throw new FormatException("picture data cut short");
        return data[pos];
    }

    static int Number(byte[] data, ref int pos)
    {
        int n;
        if (!int.TryParse(Token(data, ref pos), out n))
            throw new FormatException("bad number in PPM/PGM picture");
        return n;
    }

    // The next word, skipping white space and '#' comments; pos is left on the byte after it.
    static string Token(byte[] data, ref int pos)
    {
        while (pos < data.Length && (char.IsWhiteSpace((char)data[pos]) || data[pos] == '#'))
        {
            if (data[pos] == '#')
                while (pos < data.Length && data[pos] != '\n')
                    pos++;
            else
                pos++;
        }
        int start = pos;
        while (pos < data.Length && !char.IsWhiteSpace((char)data[pos]) && data[pos] != '#')
            pos++;
        if (pos == start)
            throw new FormatException("picture data cut short");
        return System.Text.Encoding.ASCII.GetString(data, start, pos - start);
    }
}
