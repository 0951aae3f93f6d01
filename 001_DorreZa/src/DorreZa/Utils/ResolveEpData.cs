using Newtonsoft.Json.Linq;
using UnityEngine;

namespace DorreZa.Utils
{
    /// <summary>
    /// 解析远程获取的json数据
    /// </summary>
    public class ResolveEpData
    {
        /// <summary>
        /// Plain fields that keep their defaults until set: false, null, 0 and transparent black.
        /// </summary>
        public bool _bool;//已经解析出来的数据，布尔值

        public string _string;//已经解析出来的数据，字符串值

        public string _wendu;//已经解析出来的数据，字符串值

        public string _shidu;//已经解析出来的数据，字符串值

        public float _value;//已经解析出来的数据，float值

        public Color _color;//已经解析出来的数据，颜色值

        public JObject jos;//class Newtonsoft.Json.Linq.JObject,读Json数据
    }
}
