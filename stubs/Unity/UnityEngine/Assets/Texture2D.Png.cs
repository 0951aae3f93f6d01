// Stand-in for UnityEngine.Texture2D (Unity engine), continued: a texture the program fills from the screen and encodes as PNG
// (ReadPixels, Apply, EncodeToPNG). Nothing is rendered, so the screen reads black; the PNG is a real one of the texture's pixels.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public partial class Texture2D
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
            : this(width, height)
        {
        }

        // Copies the screen's rectangle source to (destX, destY) in the texture, clipped to both.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            if (pixels == null)
                pixels = new Color32[m_Width * m_Height];
            Color32 black = new Color32(0, 0, 0, 255);
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, tx = destX + x, ty = destY + y;
                    if (sx >= 0 && sy >= 0 && sx < Screen.width && sy < Screen.height && tx >= 0 && ty >= 0 && tx < m_Width && ty < m_Height)
                        pixels[ty * m_Width + tx] = black;
                }
        }

        // Sends the pixels to the graphics card; there is none, they stay here.
        public void Apply()
        {
        }

        // 8-bit RGBA, rows from the top, each row unfiltered, in one zlib stream.
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int y = m_Height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < m_Width; x++)
                {
                    Color32 c = pixels != null ? pixels[y * m_Width + x] : new Color32(0, 0, 0, 0);
                    raw.WriteByte(c.r);
                    raw.WriteByte(c.g);
                    raw.WriteByte(c.b);
                    raw.WriteByte(c.a);
                }
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
                raw.WriteTo(zlib);

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)m_Width);
            BigEndian(header, 4, (uint)m_Height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] buffer = new byte[12 + data.Length];
            BigEndian(buffer, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
                buffer[4 + i] = (byte)type[i];
            data.CopyTo(buffer, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= buffer[i];
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            BigEndian(buffer, 8 + data.Length, ~crc);
            png.Write(buffer, 0, buffer.Length);
        }

        static void BigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }
}
