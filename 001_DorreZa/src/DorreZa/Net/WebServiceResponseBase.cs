/*
 * Base for requests whose JSON reply is mapped onto T. Each constructor forwards to
 * WebServiceBase<T>, and OnSuccess turns the reply text into a T for the success callback.
 */
using MiniJSON;
namespace DorreZa.Net
{
    public class WebServiceResponseBase<T> : WebServiceBase<T>
    {
        public WebServiceResponseBase(string url, System.Collections.Hashtable parmList, System.Collections.Generic.Dictionary<string, string> header, byte[] bytes) : base(url, parmList, header, bytes)
        { }

        /// <summary>
        /// Passes fixed false and true flags to the base along with the given webServiceType.
        /// </summary>
        public WebServiceResponseBase(string url, System.Collections.Hashtable parmList, webServiceType type,
            System.Collections.Generic.Dictionary<string, string> header, byte[] bytes) :
            base(false, type, true, url, parmList, header, bytes)
        { }

        public WebServiceResponseBase(bool canOverLoad, string url, System.Collections.Hashtable parmList, System.Collections.Generic.Dictionary<string, string> header, byte[] bytes) : base(canOverLoad, url, parmList, header, bytes)
        { }

        override protected void OnSuccess(string jString)
        {
            // MiniJSON yields a tree of dictionaries and lists, then ValueParse maps it onto
            // typeof(T); the cast throws if the result is some other type.
            T data = (T)ValueParse.ParseJsonToClass(typeof(T), Json.Deserialize(jString));
            successCallBack(data);
        }
    }
}
