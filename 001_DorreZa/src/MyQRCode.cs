/*
 * Runs a camera QR scan: a click starts the device camera coroutine and resets the decoder, and
 * the decoder's finished event forwards the decoded text as a UI_QRCode message. A finished scan
 * and the back button both unsubscribe from that event and stop the decoder and camera; back sends
 * an empty string instead of scanned text.
 */
using UnityEngine;
using DorreZa.Message;

public class MyQRCode : MonoBehaviour
{
    public static MyQRCode Instance;

    /// <summary>
    /// 获取二维码控制
    /// </summary>
    public QRCodeDecodeController m_Control;
    public DeviceCameraController m_DeviceCamera ;

    void Awake() {
        // Only the first instance to wake is stored; later ones are not destroyed and leave
        // Instance unchanged.
        if (Instance == null) {
            Instance = this;
        }
    }

    private void Start() {
        if (m_Control != null) {
            m_Control.e_QRScanFinished += qrScanFinished;
        }
    }

    void qrScanFinished(string dataText) {
        UIMessageManager.SendMsg(UIMessageType.UI_QRCode, dataText, 0f);

        if (m_Control != null) {
            m_Control.e_QRScanFinished -= qrScanFinished;
            m_Control.StopWork();
            m_DeviceCamera.StopWork();
        }
    }

    void Update () {
		
	}

    /// <summary>
    /// 打开描二维码
    /// </summary>
    public void OnClickQRCode() {
        StartCoroutine(m_DeviceCamera.CamCon());
        if (m_Control != null)
        {
            m_Control.Reset();
        }
    }
    /// <summary>
    /// 关闭描二维码
    /// </summary>
    public void OnClickBack() {
        UIMessageManager.SendMsg(UIMessageType.UI_QRCode, string.Empty, 0f);
        if (m_Control != null) {
            m_Control.e_QRScanFinished -= qrScanFinished;
            m_Control.StopWork();
            m_DeviceCamera.StopWork();

        }
    }
}
