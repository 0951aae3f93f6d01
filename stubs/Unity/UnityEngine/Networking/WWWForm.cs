// Stand-in for UnityEngine.WWWForm (Unity engine): form fields sent url-encoded as a WWW post body.
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly StringBuilder fields = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (fields.Length > 0) fields.Append('&');
            fields.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
        }

        internal byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }
    }
}
