/*
 * Runs one HTTP request as a coroutine on its own GameObject, reports the result through two
 * callbacks and UI waiting-view messages, and then destroys that GameObject. A caller sets
 * _wsValue, _SuccessCallBack and _FailedCallBack and then calls StartService, which posts the
 * JSON-serialized parameters or the raw bytes and hands the WWW to CallService. CallService waits
 * frame by frame up to the timeout and sorts the outcome by reachability, WWW error text and the
 * STATUS response header. The static part holds the server address, the servlet paths and a shared
 * header table with a user token.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System;
using System.Collections.Generic;
using DorreZa.Message;
using DorreZa.Utils;

namespace DorreZa.Net
{
    /// <summary>
    /// 
    /// Web service server component.
    /// 
    /// This component will handle the web service calling, just like:
    /// GetWebService(string serviceUrl), PostWebServiceWithJson(string serviceUrl, string jstring, Dictionary<string, string> header, byte[] bytes)
    /// 
    /// This component will do the callBack job while service has finished.
    /// 
    /// </summary>

    public class WebServiceTools : MonoBehaviour 
	{
        /// <summary>
        /// Process-wide header table, set once through InitHeader; UserToken and ChangeUserToken
        /// read and update its "USER-TOKEN" entry.
        /// </summary>
        private static Hashtable webServiceHeader;

        public static string WL_URL;
        public static string SERVLET_DESIGNAPP;
        public static string SERVLET_VERSION;
        public static string SERVLET_DEVICES;
        public static string SERVLET_PHOTO;

		/// <summary>
		/// All three public fields must be set before StartService; if any is missing it returns
		/// without sending.
		/// </summary>
		public webServiceSuccess<string> _SuccessCallBack;
		public webServiceFailed _FailedCallBack;
		public WebServiceValue _wsValue;

		/// <summary>
		/// Measured against Time.time, which is scaled game time, so with Time.timeScale at 0 the
		/// 30 seconds never run out.
		/// </summary>
		private float customTimeOut = 30f;// 上传或下载超时时间

        static WebServiceTools()
        {
            // The server address comes from the DORREZA_SERVER environment variable when it is
            // set. The servlet paths are appended with no separator, so this value has to end in
            // "/".
            WL_URL = Environment.GetEnvironmentVariable("DORREZA_SERVER") ?? "http://app.service.example:35013/";
            SERVLET_DESIGNAPP = "AppProject/servlet/DesignApp";
            SERVLET_VERSION = "AppProject/servlet/Version";
            SERVLET_DEVICES = "DeviceSystem/servlet/Devices";
            SERVLET_PHOTO = "AppProject/servlet/Photo";
            // The static constructor runs before any other static member is used, so as long as
            // CreateHash returns a table, later InitHeader calls find it already set and keep it.
            InitHeader(IOTools.CreateHash(new object[] { "APP-KEY", "YOUR_APP_KEY", "APP-TOKEN", "YOUR_APP_TOKEN", "USER-TOKEN", "YOUR_USER_TOKEN" }));
        }

        public static void InitHeader(Hashtable header)
        {
            if (webServiceHeader == null)
            {
                webServiceHeader = header;
            }
        }

        public static string UserToken
        {
            get
            {
                // Returns the token only when the entry exists and is non-empty; otherwise it
                // throws rather than return an empty token.
                if (webServiceHeader.ContainsKey("USER-TOKEN") && webServiceHeader["USER-TOKEN"] != null && !string.IsNullOrEmpty(webServiceHeader["USER-TOKEN"].ToString()))
                {
                    return webServiceHeader["USER-TOKEN"].ToString();
                }
                throw new Exception("Get some error hare!");
            }
        }

        private static void ChangeUserToken(string token)
        {
            // Replaces the token only when the key already exists and the value differs; it never
            // adds a missing key.
            if (webServiceHeader != null && webServiceHeader.ContainsKey("USER-TOKEN") && !webServiceHeader["USER-TOKEN"].ToString().Equals(token))
            {
                webServiceHeader["USER-TOKEN"] = token;
            }
        }

        public void StartService()
        {
            if (_wsValue == null || _SuccessCallBack == null || _FailedCallBack == null)
            {
                return;
            }
            // Only a POST with _isJson set sends anything; any other combination returns without a
            // request.
            if (_wsValue._type == webServiceType.POST)
            {
                if (_wsValue._isJson)
                {
                    PostWebServiceWithJson(_wsValue._baseURL, MiniJSON.Json.Serialize(_wsValue._paramList), _wsValue._header, _wsValue._bytes);
                }
            }
        }

        #region 获取Web Service

        private void GetWebService(string serviceUrl)
        {
            WWW www = new WWW(serviceUrl);
            StartCoroutine(CallService(www));
        }
        #endregion

        #region 发送Web Service

        private void PostWebServiceWithJson(string serviceUrl, string jstring, Dictionary<string, string> header, byte[] bytes)
        {
            WWW www;
            // An empty bytes array sends the JSON text as a UTF-8 body. Any other array is sent as
            // is and jstring is dropped, which is what SetRoomTex relies on. Both forms carry the
            // header and go out as POST.
            if (bytes.Length == 0)
            {
                www = new WWW(serviceUrl, System.Text.Encoding.UTF8.GetBytes(jstring), header);
            }
            else
            {
                www = new WWW(serviceUrl, bytes, header);
            }

            StartCoroutine(CallService(www));
        }

        private void PostWebServiceWithoutJson(string serviceUrl)
        {
            WWW www = new WWW(serviceUrl, System.Text.Encoding.UTF8.GetBytes("{}"));
            StartCoroutine(CallService(www));
        }
        #endregion

		/// <summary>
		/// Each path through this coroutine calls exactly one of the two callbacks, posts one
		/// waiting-view message, then disposes the WWW and releases the GameObject.
		/// </summary>
		private IEnumerator CallService(WWW www)
        {
            //显示进度条
            UIMessageManager.SendMsg(UIMessageType.UI_WaitingView_WebRequest_Start, "请求开始...", 0);

            float serviceStartTime = Time.time;

            while (!www.isDone)
            {
                // On timeout the request is disposed and the GameObject released here, so the code
                // after the loop does not run.
                if (Time.time - serviceStartTime >= customTimeOut)
                {
                    Debug.Log("Service time out!");
                    _FailedCallBack(webServiceErrorCode.SERVICE_TIMEOUT);
                    UIMessageManager.SendMsg(UIMessageType.UI_WaitingView_WebRequest_TimeOut, this, 0);
                    www.Dispose();
                    ReleaseSelf();
                    yield break;
                }
                yield return null;
            }

            // Checked only after the request finishes, so with no network the call reports
            // SERVICE_TIMEOUT even if WWW ended without an error.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _FailedCallBack(webServiceErrorCode.SERVICE_TIMEOUT);
                UIMessageManager.SendMsg(UIMessageType.UI_WaitingView_WebRequest_TimeOut, this, 0);
            }
            else if (string.IsNullOrEmpty(www.error))
            {
                // A STATUS header other than "0" is parsed into webServiceErrorCode by name or
                // number, and MsgUtils turns the same value into the failure text. A reply without
                // a STATUS header throws at this lookup.
                if (www.responseHeaders["STATUS"].ToString() != "0")
                {
                    webServiceErrorCode error = (webServiceErrorCode)Enum.Parse(typeof(webServiceErrorCode), www.responseHeaders["STATUS"].ToString());
                    _FailedCallBack(error);
                    string error_text = MsgUtils.GetError(www.responseHeaders["STATUS"].ToString());
                    UIMessageManager.SendMsg(UIMessageType.UI_WaitingView_WebRequest_Failed, error_text, 0);
                }
                else
                {
                    _SuccessCallBack(www.text);
                    string success_text = string.Empty;
                    // The success text depends on the request. A "cmd" parameter gives
                    // GetSuccess(Type header, cmd), so AddDevice yields ("control", "59"). Without
                    // one, the Type header alone is used, so PrefabRooms yields ("pt", ""). With
                    // neither, as for GetVersion, the text is "version".
                    if (_wsValue._paramList["cmd"] == null)
                    {
                        if (_wsValue._header.ContainsKey("Type"))
                        {
                            success_text = MsgUtils.GetSuccess(_wsValue._header["Type"], string.Empty);
                        }
                        else
                        {
                            success_text = MsgUtils.GetSuccess("version", string.Empty);
                        }
                    }
                    else
                    {
                        // This branch reads the Type header without checking for it, so any
                        // request with a "cmd" parameter needs one.
                        success_text = MsgUtils.GetSuccess(_wsValue._header["Type"], _wsValue._paramList["cmd"].ToString());
                    }
                    UIMessageManager.SendMsg(UIMessageType.UI_WaitingView_WebRequest_End, success_text, 0);
                }
            }
            else
            {
                // Only the first space-separated word of the error is tested. "401 Unauthorized"
                // gives the unauthorized code, a first word containing "404" or starting with
                // "java" gives URL_ERROR, and anything else gives SYSTEM_ERROR.
                string[] strlist = www.error.Split(' ');
                if (strlist[0].Equals("401"))
                {
                    _FailedCallBack(webServiceErrorCode.ERROR_UNAUTHOR_OR_AUTHOR_TIMEOUT);
                    UIMessageManager.SendMsg(UIMessageType.UI_WaitingView_WebRequest_TimeOut, this, 0);
                }
                else if (strlist[0].Contains("404") || strlist[0].StartsWith("java"))
                {
                    _FailedCallBack(webServiceErrorCode.URL_ERROR);
                    UIMessageManager.SendMsg(UIMessageType.UI_WaitingView_WebRequest_Error, this, 0);
                }
                else
                {
                    _FailedCallBack(webServiceErrorCode.SYSTEM_ERROR);
                    UIMessageManager.SendMsg(UIMessageType.UI_WaitingView_WebRequest_Error, this, 0);
                }
            }
            www.Dispose();
            ReleaseSelf();
        }

        /// <summary>
        /// A variant that posts the JSON as form field "data" and judges success by the body rather
        /// than by headers: a JSON object with "errorStatus" fails and anything else succeeds. It
        /// sends no UI messages.
        /// </summary>
        private IEnumerator YieldService(string serviceUrl, string jstring)
        {
            WWWForm form = new WWWForm();
            form.AddField("data", jstring);

            WWW www = new WWW(serviceUrl, form);

            float serviceStartTime = Time.time;

            while (!www.isDone)
            {
                if (Time.time - serviceStartTime >= customTimeOut)
                {
                    _FailedCallBack(webServiceErrorCode.SERVICE_TIMEOUT);
                    www.Dispose();
                    ReleaseSelf();

                    yield break;
                }
                yield return null;
            }

            if (string.IsNullOrEmpty(www.error))
            {
                // The body must deserialize to a JSON object; otherwise response is null and
                // Contains throws.
                IDictionary response = MiniJSON.Json.Deserialize(www.text) as IDictionary;
                if (response.Contains("errorStatus"))
                {
                    webServiceErrorCode error = (webServiceErrorCode)Enum.Parse(typeof(webServiceErrorCode), response["errorStatus"].ToString());
                    _FailedCallBack(error);
                }
                else
                {
                    _SuccessCallBack(www.text);
                }
            }
            else
            {
                string[] strlist = www.error.Split(' ');
                if (strlist[0].Equals("401"))// unauthorized
                {
                    _FailedCallBack(webServiceErrorCode.ERROR_UNAUTHOR_OR_AUTHOR_TIMEOUT);
                }
                else if (strlist[0].Contains("404") || strlist[0].StartsWith("java"))// url error
                {
                    _FailedCallBack(webServiceErrorCode.URL_ERROR);
                }
                else
                {
                    _FailedCallBack(webServiceErrorCode.SYSTEM_ERROR);
                }
            }

            www.Dispose();
            ReleaseSelf();
        }

        public void ReleaseSelf()
        {
            Destroy(gameObject);
        }
    }
}
