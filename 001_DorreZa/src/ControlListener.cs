/*
 * Updates the 3D scene when a device reports a new state over the UI message bus. Start registers
 * GetMqtt_Control for UI_Mqtt_3DControlUI, and OnDestroy removes it. The handler takes a child
 * device ID and walks every control item built by Make3D. For each item whose port or lamp binding
 * matches that ID and endpoint, it decodes the endpoint data and passes it to the item's curtain
 * or light component.
 */
using UnityEngine;
using UnityEngine.UI;
using DorreZa;
using DorreZa.Message;
using DorreZa.Core;
using DorreZa.Net;
using DorreZa.Utils;
using DorreZa.Core.View;

public class ControlListener : MonoBehaviour {
    public static ControlListener m_Instance;
    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }
    // Use this for initialization
    void Start () {

        UIMessageManager.AddListener(UIMessageType.UI_Mqtt_3DControlUI, new MobaMessageFunc(GetMqtt_Control));
    }
    private void GetMqtt_Control(MobaMessage msg)
    {
        if (msg != null)
        {
           
            // The message parameter must be the device child ID as a string; a value of any other
            // type makes this cast throw.
            string childID = (string)msg.Param;
            for (int i = 0; i < Make3D.m_Instance.controlItemList.Count; i++)
            {
                // Each control item must carry a PortData component, because pd is used without a
                // null check.
                PortData pd = Make3D.m_Instance.controlItemList[i].GetComponent<PortData>();
                if (pd.portData != null)
                {
                    // An item can have both a port binding and a lamp binding; both are checked,
                    // so one message may update the same item twice.
                    if (pd.portData.device_childId == childID)
                    {
                        Device_childs de = LineTools.GetDeviceData(childID);
                        // Only the endpoint matching the item's ep is applied; other endpoints of
                        // the same device are skipped for this item.
                        for (int k = 0; k < de.data.Count; k++)
                        {
                            if (pd.portData.ep == de.data[k].ep)
                            {
                                
                                ResolveEpData resolveEpData = ControlUtils.GetEpData(de.deviceType, de.data[k].epData, de.data[k].ep);
                                // Types 65, 80 and 81 are curtains driven by a percentage string;
                                // every other type takes the light path.
                                if (de.deviceType == "65" || de.deviceType == "80" || de.deviceType == "81")
                                {
                                    //根据对应的4个状态信号，变动窗帘
                                    ControlCurtain con = Make3D.m_Instance.controlItemList[i].GetComponent<ControlCurtain>();
                                    // No number for a report GetEpData does not decode (type 65, an 80/81 report not
                                    // starting 00/01): the curtain stays as it is rather than float.Parse(null) throwing.
                                    if (con != null && resolveEpData._string != null)
                                    {
                                        Debug.LogWarning("resolveEpData._string==>"+resolveEpData._string);
                                        con.TweenPlay(float.Parse(resolveEpData._string));
                                    }
                                }
                                else
                                {
                                    //根据对应的3个状态信号，变动灯，颜色
                                    ControlLight con = Make3D.m_Instance.controlItemList[i].GetComponent<ControlLight>();
                                    if (con != null)
                                    {
                                        // Order matters here. The switch call resets colour and
                                        // brightness to raw values, brightness is then rescaled,
                                        // and colour is replaced only when decoding produced a
                                        // non-default Color.
                                        con.port_contro_powerswitch(resolveEpData._bool);
                                        con.port_contro_value(resolveEpData._value);
                                        if(resolveEpData._color != new Color())
                                        {
                                            con.port_contro_color(resolveEpData._color);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                if(pd.lampData != null)
                {
                    // A lamp binding always drives a light, whatever the device type is.
                    if (pd.lampData.device_childId == childID)
                    {
                        Device_childs de = LineTools.GetDeviceData(childID);
                        for (int k = 0; k < de.data.Count; k++)
                        {
                            if (pd.lampData.ep == de.data[k].ep)
                            {
                                ResolveEpData resolveEpData = ControlUtils.GetEpData(de.deviceType, de.data[k].epData, de.data[k].ep);
                                ControlLight con = Make3D.m_Instance.controlItemList[i].GetComponent<ControlLight>();
                                if (con != null)
                                {
                                    con.port_contro_powerswitch(resolveEpData._bool);
                                    con.port_contro_value(resolveEpData._value);
                                    if (resolveEpData._color != new Color())
                                    {
                                        con.port_contro_color(resolveEpData._color);
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }
    }
    void OnDestroy()
    {
        DestoryListener();
    }
    public void DestoryListener()
    {
        // Called from OnDestroy, and public so the listener can also be removed earlier.
        UIMessageManager.RemoveListener(UIMessageType.UI_Mqtt_3DControlUI, new MobaMessageFunc(GetMqtt_Control));
    }
}
