// Stand-in for UnityEngine.Texture2D (Unity engine): a placeholder image holding its size (read from the PNG/JPEG
// header when made from downloaded bytes); pixels are not decoded, so every pixel reads as blank (clear).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        // Size of the engine's own placeholder textures: blank art, and data that is not an image.
        internal const int BlankSize = 4;
        internal const int InvalidImageSize = 8;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        internal Texture2D()
            : this(BlankSize, BlankSize)
        {
        }

        public Color GetPixel(int x, int y)
        {
            return Color.clear;
        }

        // The texture WWW.texture gives for downloaded bytes.
        internal static Texture2D FromImageBytes(byte[] data)
        {
            int w, h;
            if (ReadImageSize(data, out w, out h))
                return new Texture2D(w, h);
            return new Texture2D(InvalidImageSize, InvalidImageSize);
        }

        internal static bool ReadImageSize(byte[] d, out int width, out int height)
        {
            width = height = 0;
            if (d == null) return false;
            // PNG: signature, then the IHDR chunk with big-endian width and height.
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            // JPEG: walk the segments to a start-of-frame marker.
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) return false;
                    byte marker = d[i + 1];
                    if (marker == 0xFF) { i++; continue; }
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = (d[i + 5] << 8) | d[i + 6];
                        width = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
    }
}
