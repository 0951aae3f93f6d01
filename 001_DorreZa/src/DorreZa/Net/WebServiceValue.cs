using System.Collections;
using System.Collections.Generic;

namespace DorreZa.Net
{
    /// <summary>
    /// Web service value.
    /// </summary>
    public class WebServiceValue
    {

        /// <summary>
        /// 该web请求的类型
        /// </summary>
        public webServiceType _type;

        /// <summary>
        /// 参数类型
        /// </summary>
        public bool _isJson;

        /// <summary>
        /// 请求的url的路径
        /// </summary>
        public string _baseURL;

        /// <summary>
        /// 请求的参数列表
        /// </summary>
        public IDictionary _paramList;

        /// <summary>
        /// 请求的头部信息
        /// </summary>
        public Dictionary<string, string> _header;

        /// <summary>
        /// 请求的数据信息
        /// </summary>
        public byte[] _bytes;

        /// <summary>
        /// WebServiceValue,构造函数
        /// </summary>
        /// <param name="type"></param>
        /// <param name="bURL"></param>
        /// <param name="pList"></param>
        public WebServiceValue(webServiceType type,bool isJson, string bURL, IDictionary pList, Dictionary<string, string> header, byte[] bytes)
        {
            // Stores the references as given, so later changes by the caller to the parameter
            // list, header or bytes show up in the request.
            _type = type;
            _isJson = isJson;
            _baseURL = bURL;
            _paramList = pList;
            _header = header;
            _bytes = bytes;
        }
    }
}
