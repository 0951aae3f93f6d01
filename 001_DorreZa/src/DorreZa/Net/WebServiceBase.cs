/*
 * Wraps one web request around a WebServiceTools component. The constructor creates a new
 * GameObject named after its instance id, attaches the component, and gives it the request values
 * along with this object's OnSuccess and OnFailed as its callbacks. Nothing is sent until the
 * caller invokes StartServiceDelegte, so callers should assign successCallBack and failedCallBack
 * first. The base OnSuccess ignores the response string, and OnFailed passes the error code on to
 * failedCallBack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace DorreZa.Net
{
    public class WebServiceBase<T>
    {
        /// <summary>
        /// 访问服务器使用的参数
        /// </summary>
        private WebServiceTools tools;
        protected Action startServiceDelegte;

        //成功后的回调
        public webServiceSuccess<T> successCallBack;
        //失败后的回调
        public webServiceFailed failedCallBack;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="baseURL"></param>
        /// <param name="paramList"></param>
        /// <param name="header"></param>
        /// <param name="bytes"></param>
        public WebServiceBase(string baseURL, IDictionary paramList,Dictionary<string,string> header, byte[] bytes) : this(false, baseURL, paramList, header, bytes) { }
        /// <summary>
        /// Defaults to a POST request whose parameters are sent as JSON.
        /// </summary>
        public WebServiceBase(bool canLoadLevel, string baseURL, IDictionary paramList, Dictionary<string, string> header, byte[] bytes) : this(canLoadLevel, webServiceType.POST, true, baseURL, paramList, header, bytes) { }
        public WebServiceBase(bool canLoadLevel, webServiceType type, bool isJson, string baseURL, IDictionary paramList,Dictionary<string, string> header, byte[] bytes) : this(canLoadLevel, new WebServiceValue(type, isJson, baseURL, paramList, header, bytes)) { }

        public WebServiceBase(bool canLoadLevel, WebServiceValue wsValue)
        {
            // Each instance owns a separate GameObject, so every request runs on its own
            // component.
            GameObject canvas = new GameObject();
            canvas.name = canvas.GetInstanceID().ToString();

            tools = canvas.AddComponent<WebServiceTools>();

            // With canLoadLevel the object survives scene loads, so a request still running
            // completes across a level change.
            if (canLoadLevel)
                GameObject.DontDestroyOnLoad(canvas);

            tools._wsValue = wsValue;
            tools._SuccessCallBack = OnSuccess;
            tools._FailedCallBack = OnFailed;
            // The component's StartService is only captured here; the request starts when the
            // delegate is invoked.
            startServiceDelegte = tools.StartService;
        }

        /// <summary>
        /// 开始服务委托
        /// </summary>
        public virtual Action StartServiceDelegte
        {
            get
            {
                return startServiceDelegte;
            }
        }

        /// <summary>
        /// web访问成功
        /// </summary>
        /// <param name="jsonString"></param>
        protected virtual void OnSuccess(string jsonString)
        {


        }

        /// <summary>
        /// web 访问失败,将该方法重写后使 自己的方法补充父类进去
        /// </summary>
        protected virtual void OnFailed(webServiceErrorCode error)
        {
            // A failure with no listener attached is dropped.
            if (failedCallBack != null)
                failedCallBack(error);
        }

    }
}
