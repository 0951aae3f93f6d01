/*
 * Holds the inspector-assigned NGUI widgets of a toolbar and its settings panel. It exposes
 * setters that attach press or click handlers, enable or disable colliders, swap sprite names to
 * show selection, and show an area label. The controlling code owns all the behaviour; this
 * component only forwards handlers and changes how widgets look.
 */
using UnityEngine;

public class UILineView : MonoBehaviour
{
    [SerializeField] Transform BtnBack;
    [SerializeField] Transform BtnRect;
    [SerializeField] Transform BtnWall;
    [SerializeField] Transform BtnSetting;
    [SerializeField] Transform Btn2D;
    [SerializeField] Transform Btn3D;

    [SerializeField] UIButton buttonSave;
    [SerializeField] Transform buttonUpload;
    [SerializeField] UIButton buttonPlus;
    [SerializeField] BoxCollider buttonPlusCollider;

    // 设置界面元素
    [SerializeField] GameObject SettingPanel;
    [SerializeField] Transform Setting_BtnClose;
    [SerializeField] Transform Setting_BtnFuZhu;
    [SerializeField] Transform Setting_BtnDaXiao;
    [SerializeField] Transform Setting_BtnZiYou;
    [SerializeField] Transform Setting_BtnXiFu;
    /// <summary>
    /// Public as well as serialized, so other code can change these sprites directly.
    /// </summary>
    [SerializeField] public UISprite Sprite_FuZhu;
    [SerializeField] public UISprite Sprite_DaXiao;
    [SerializeField] public UISprite Sprite_ZiYou;
    [SerializeField] public UISprite Sprite_XiFu;

    /// <summary>
    /// Public input fields that other code reads or assigns directly.
    /// </summary>
    public UIInput input1;
    public UIInput input2;
    [SerializeField] UILabel LabelArea;

    /// <summary>
    /// Press handlers receive the pressed state, true on press and false on release, so they run
    /// twice for each tap.
    /// </summary>
    public void SetBtnBackOnPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(BtnBack.gameObject).onPress = callBack;
    }

    public void SetBtnBackEnable(bool isEnable)
    {
        // Expects a BoxCollider on BtnBack; disabling it stops NGUI from delivering input to the
        // button.
        BtnBack.GetComponent<BoxCollider>().enabled = isEnable;
    }

    public void SetBtnSaveOnPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(buttonSave.gameObject).onPress = callBack;
    }

    public void SetButtonUploadOnPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(buttonUpload.gameObject).onPress = callBack;
    }

    public void SetBtnPlusOnPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(buttonPlus.gameObject).onPress = callBack;
    }

    public void SetBtnRectOnPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(BtnRect.gameObject).onPress = callBack;
    }

    public void SetBtnWallOnPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(BtnWall.gameObject).onPress = callBack;
    }
        
    public void SetBtnSettingOnPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(BtnSetting.gameObject).onPress = callBack;
    }

    public void SetBtn2DOnPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(Btn2D.gameObject).onPress = callBack;
    }

    public void SetBtn3DOnPress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(Btn3D.gameObject).onPress = callBack;
    }

    public void SetSetting_BtnClosePress(UIEventListener.BoolDelegate callBack)
    {
        UIEventListener.Get(Setting_BtnClose.gameObject).onPress = callBack;
    }

    /// <summary>
    /// The settings option buttons use onClick, unlike the toolbar buttons, which use onPress.
    /// </summary>
    public void SetSetting_BtnFuZhuOnClick(UIEventListener.VoidDelegate callBack)
    {
        UIEventListener.Get(Setting_BtnFuZhu.gameObject).onClick = callBack;
    }

    public void SetSetting_BtnDaXiaoOnClick(UIEventListener.VoidDelegate callBack)
    {
        UIEventListener.Get(Setting_BtnDaXiao.gameObject).onClick = callBack;
    }

    public void SetSetting_BtnZiYouOnClick(UIEventListener.VoidDelegate callBack)
    {
        UIEventListener.Get(Setting_BtnZiYou.gameObject).onClick = callBack;
    }

    public void SetSetting_BtnXiFuOnClick(UIEventListener.VoidDelegate callBack)
    {
        UIEventListener.Get(Setting_BtnXiFu.gameObject).onClick = callBack;
    }

    /// <summary>
    /// Affects only the plus button's collider; the button's sprite and other state are left
    /// unchanged.
    /// </summary>
    public void ButtonEnable(bool active)
    {
        buttonPlusCollider.enabled = active;
    }

    public void SetRectBtnSelected(bool isSelect)
    {
        // The selected and normal sprite names must exist in the widget's atlas for the swap to
        // show.
        UISprite sp = BtnRect.GetComponent<UISprite>();
        if(isSelect)
        {
            sp.spriteName = "button_rect";
        }
        else
        {
            sp.spriteName = "button_rect_normal";
        }
    }

    public void SetLineBtnSelected(bool isSelect)
    {
        UISprite sp = BtnWall.GetComponent<UISprite>();
        if(isSelect)
        {
            sp.spriteName = "button_line";
        }
        else
        {
            sp.spriteName = "button_line_normal";
        }
    }

    /// <summary>
    /// Selecting the settings button also shows SettingPanel and deselecting hides it, so the panel
    /// always follows the button state.
    /// </summary>
    public void SetSettingBtnSelected(bool isSelect)
    {
        UISprite sp = BtnSetting.GetComponent<UISprite>();
        if(isSelect)
        {
            sp.spriteName = "icon_settings_selected";
            SettingPanel.SetActive(true);
        }
        else
        {
            sp.spriteName = "button_settings";
            SettingPanel.SetActive(false);
        }
    }

    public void SetLabelArea(float area)
    {
        // "F2" gives two decimals, so 3.5 shows as "3.50㎡"; the decimal separator follows the
        // current culture.
        LabelArea.text = area.ToString("F2") + "㎡";
    }

    public void showLabelArea(bool show)
    {
        // Hides or shows the label object without changing its text.
        LabelArea.gameObject.SetActive(show);
    }
    
}
