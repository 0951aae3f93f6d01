namespace DorreZa.Message
{
    /// <summary>
    /// Ids of the messages that views and scene scripts send each other through UIMessageManager.
    /// </summary>
    public enum UIMessageType
    {
        // 场景切换的加载界面
        UI_LoadingView_ChangeScene_Start,
        UI_LoadingView_ChangeScene_End,

        // 资源包下载
        UI_AssetBundleDown_Start,
        UI_AssetBundleDown_End,

        // 新手引导
        UI_Xinshouyindao,

        // 网络请求
        UI_WaitingView_WebRequest_Start,
        UI_WaitingView_WebRequest_End,
        UI_WaitingView_WebRequest_Failed,
        UI_WaitingView_WebRequest_TimeOut,
        UI_WaitingView_WebRequest_Error,

        // TopView
        UI_TopView_UpdateTitle,
        UI_TopView_BackButton,
        UI_TopView_CloseSettingButton,
        UI_TopView_ShowLogin,
        UI_TopView_ShowRegisted,
        UI_TopView_CloseWangguan,
        UI_TopView_Hide,
        UI_TopView_Show,

        // 2D编辑：添加家具和设备
        UI_Create_Furniture_OnClick,
        UI_Create_Furniture_OnPress,
        UI_Create_Device_OnClick,
        UI_Create_Device_OnPress,
        UI_Finish_Furniture,
        UI_Finish_Device,

        // 设备状态和控制
        UI_Mqtt,
        UI_Mqtt_3DControlUI,
        Mqtt_Control,

        // 扫描二维码
        UI_QRCode,
    }
}
