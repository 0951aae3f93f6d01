/*
 * Static serialize and deserialize entry points for byte buffers; the shown bodies return null for
 * both serialize forms and default(T) when deserializing.
 */
using DorreZa.Protocol;

namespace DorreZa.Protocol.Helper
{
    /// <summary>
    /// 序列化帮助类
    /// </summary>

    public class SerializeHelper
    {

        public static byte[] Serialize<T>(T data)
        {
            return null;
        }

        public static byte[] Serialize(object data)
        {
            return null;
        }

        public static T Deserialize<T>(byte[] buffer)
        {
            return default(T);
        }
    }
}
