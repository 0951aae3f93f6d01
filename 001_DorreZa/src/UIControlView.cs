/*
 * Holds the NGUI references for the item toolbar and exposes them to ControlView. Each setter
 * assigns the callback to onPress of that button's UIEventListener, replacing any earlier one, so
 * NGUI calls it with true on press and false on release. SetType shows exactly one of three button
 * layers for 0, 1 or 2 and leaves the layers untouched for any other value.
 */
using UnityEngine;

public class UIControlView : MonoBehaviour
{
    [SerializeField]
    private Transform BtnInfo;
    [SerializeField]
    private Transform BtnCopy;
    [SerializeField]
    private Transform BtnDelete;
    [SerializeField]
    private Transform BtnLock;
    /// <summary>
    /// Public so that ControlView can set "lock_info" or "unlock_info" for furniture.
    /// </summary>
    public UISprite SpriteLock;
    /// <summary>
    /// Layer1 to Layer3 are the alternative button groups that SetType switches between.
    /// </summary>
    [SerializeField]
    private GameObject Layer1;
    [SerializeField]
    private GameObject Layer2;
    [SerializeField]
    private GameObject Layer3;
    [SerializeField]
    private Transform BtnDeviceInfo;
    [SerializeField]
    private Transform BtnDeviceDel;
    [SerializeField]
    private Transform BtnDeviceLock;
    /// <summary>
    /// Device counterpart of SpriteLock, also set by ControlView.
    /// </summary>
    public UISprite SpriteDeviceLock;
    [SerializeField]
    private Transform BtnFloorInfo;

    public void SetBtnInfoOnPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(BtnInfo.gameObject).onPress = callBack;
    }

    public void SetBtnCopyOnPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(BtnCopy.gameObject).onPress = callBack;
    }

    public void SetBtnDeleteOnPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(BtnDelete.gameObject).onPress = callBack;
    }

    public void SetBtnLockOnPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(BtnLock.gameObject).onPress = callBack;
    }

    public void SetBtnDeviceInfoOnPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(BtnDeviceInfo.gameObject).onPress = callBack;
    }

    public void SetBtnDeviceDelOnPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(BtnDeviceDel.gameObject).onPress = callBack;
    }

    public void SetBtnFloorInfoPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(BtnFloorInfo.gameObject).onPress = callBack;
    }

    public void SetBtnDeviceLockPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(BtnDeviceLock.gameObject).onPress = callBack;
    }

    /// <summary>
    /// ControlView.SetType calls this first and then syncs the lock sprites only for 0 and 1.
    /// </summary>
    public void SetType(int type)
    {
        switch (type)
        {
            case 0:
                Layer1.SetActive(true);
                Layer2.SetActive(false);
                Layer3.SetActive(false);
                break;
            case 1:
                Layer1.SetActive(false);
                Layer2.SetActive(true);
                Layer3.SetActive(false);
                break;
            case 2:
                Layer1.SetActive(false);
                Layer2.SetActive(false);
                Layer3.SetActive(true);
                break;
        }
    }
}
