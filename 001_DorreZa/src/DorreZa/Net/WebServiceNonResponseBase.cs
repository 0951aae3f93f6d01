/*
 * Base for requests whose reply body is not read. It forwards its arguments to
 * WebServiceBase<bool> and, on success, reports true instead of parsing the text.
 */
using MiniJSON;

namespace DorreZa.Net
{
    public class WebServiceNonResponseBase : WebServiceBase<bool>
    {
        public WebServiceNonResponseBase(string url, System.Collections.Hashtable parmList, System.Collections.Generic.Dictionary<string, string> header, byte[] bytes) : base(url, parmList, header, bytes)
        { }
        public WebServiceNonResponseBase(bool canOverLoad, string url, System.Collections.Hashtable parmList, System.Collections.Generic.Dictionary<string, string> header, byte[] bytes) : base(canOverLoad, url, parmList, header, bytes)
        { }

        /// <summary>
        /// jString is ignored, so any successful reply yields true.
        /// </summary>
        override protected void OnSuccess(string jString)
        {
            successCallBack(true);
        }
    }
}
