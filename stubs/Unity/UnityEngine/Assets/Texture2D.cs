// Stand-in for UnityEngine.Texture2D (Unity engine): a placeholder image holding its size (read from the PNG/JPEG
// header when made from downloaded bytes); pixels are not decoded, so every pixel reads as blank (clear), except in the
// frames of the device camera stand-in, which hold the pixels of the picture it reads (bottom row first).
namespace UnityEngine
{
    public partial class Texture2D : Texture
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

        // width * height pixels, row by row from the bottom; null for a blank texture.
        internal Color32[] pixels;

        internal Texture2D(int width, int height, Color32[] pixels)
            : this(width, height)
        {
            this.pixels = pixels;
        }

        // Coordinates outside the texture are clamped to its edge.
        public Color GetPixel(int x, int y)
        {
            if (pixels == null)
                return Color.clear;
            x = x < 0 ? 0 : x >= m_Width ? m_Width - 1 : x;
            y = y < 0 ? 0 : y >= m_Height ? m_Height - 1 : y;
            return pixels[y * m_Width + x];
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
