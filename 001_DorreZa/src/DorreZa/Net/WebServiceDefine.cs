namespace DorreZa.Net
{
    /// <summary>
    /// 请求方式
    /// </summary>
    public enum webServiceType
    {
        POST
    }

    /// <summary>
    /// Failures the client itself detects, numbered as the web return codes in ProtocolMessage.cs.
    /// A STATUS header the server sends is parsed into this type by its number, so a server code
    /// such as 301 arrives as (webServiceErrorCode)301.
    /// </summary>
    public enum webServiceErrorCode
    {
        URL_ERROR = 404,
        SYSTEM_ERROR = 406,
        ERROR_UNAUTHOR_OR_AUTHOR_TIMEOUT = 407,
        SERVICE_TIMEOUT = 408
    }

    //成功后的回调
    public delegate void webServiceSuccess<T>(T data);

    //失败后的回调
    public delegate void webServiceFailed(webServiceErrorCode error);
}
