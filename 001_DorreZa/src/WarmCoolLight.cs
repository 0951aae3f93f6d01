/*
 * Drives a warm/cool light panel made of a circular brightness dial and a colour-temperature
 * slider. Both controls write a command into DEVICEDATA.epData, and Control sends it when the
 * press is released. While BG1 is held, PressHit turns the pointer angle into a fill amount and a
 * 0 to 255 brightness every frame. The slider side encodes a temperature from 0 to 500. SetControl
 * works in reverse, parsing a device reply into the dial fill and the slider value. UpdateUI
 * redraws the percentage label and the pointer from the fill.
 */
using System.Collections;
using UnityEngine;
using ObnoLix;

public class WarmCoolLight : MonoBehaviour
{
    public Camera UICam;
    public GameObject BG1;
    public GameObject Point;
    private float fillamount
    {
        get { return FillValueSp.fillAmount; }
    }
    public UISprite FillValueSp;

    public UILabel Label;
    public UISlider LightControllSlider;
    public GameObject LightSliderGO;
    public UILabel SLLabel;
    public GameObject ALLOFF;

    /// <summary>
    /// This is a shared command buffer: PressHit and ChangeLabelValue overwrite epData, and Control
    /// sends whichever command was written last.
    /// </summary>
    public _DEVICE_DATA DEVICEDATA;

    void Start()
    {
        UIEventListener.Get(this.ALLOFF).onClick = Button_x_onclick;
        UIEventListener.Get(this.BG1).onPress = this.BG1_OnPress;
        UIEventListener.Get(this.LightSliderGO).onPress = this.LS_OnPress;
    }

    void Awake()
    {
    }

    private void Update11()
    {
    }

    private void BG1_OnPress(GameObject gob, bool isPress)
    {
        // isgo keeps PressHit looping while BG1 is held; on release, the coroutine started here
        // ends at once because isgo is false.
        isgo = isPress;
        StartCoroutine(PressHit());

        if (isPress)
        {
            
        }
        else
        {
            Control();
        }
    }

    private void LS_OnPress(GameObject gob, bool isPress)
    {
        if (!isPress)
        {
            Control();
        }
    }


    void Control()
    {
        Debug.Log(DEVICEDATA.gwID + " " + DEVICEDATA.devID + " " + DEVICEDATA.type + " " + DEVICEDATA.ep + " " + DEVICEDATA.epData);
        // Errors from the device call are logged instead of propagating out of the UI event.
        try
        {
            OverallSituation.WL_DEVICECONNECTOR(DEVICEDATA.gwID, DEVICEDATA.devID, DEVICEDATA.type, DEVICEDATA.ep, DEVICEDATA.epData);
        }
        catch (System.Exception Ex)
        {
            Debug.Log(Ex);
        }
    }

    public void SetControl(_DEVICE_DATA data)
    {
        DEVICEDATA = data;
        Debug.Log("return epdata:"+ data.epData);

        // epData is read as hex: four characters from index 2 give the temperature and two from
        // index 6 give the brightness, so the reply needs at least eight characters.
        int temp = System.Convert.ToInt32(data.epData.Substring(2, 4),16);
        int brightness = System.Convert.ToInt32(data.epData.Substring(6, 2),16);
        Debug.Log("temprature:"+temp+"litval:"+brightness);

        // Example: brightness 255 gives pctToFmt(1) of about 0.889 and a fill of about 0.111.
        // UpdateUI then computes fmtToPct(0.889) = 1, which shows 100% with the pointer at about
        // -140 degrees.
        float fillvaamt = 1.0f - LannotecUtils.pctToFmt(brightness / 255.0f);
        float sliderval = temp / 500.0f;
        Debug.Log("fillvaamt:"+ fillvaamt+"sliderval:"+ sliderval);

        this.FillValueSp.fillAmount = fillvaamt;
        this.LightControllSlider.value = sliderval;

        UpdateUI();
    }

    private void UpdateUI()
    {
        float percent = LannotecUtils.fmtToPct(1f - fillamount);
        this.Label.text = (Mathf.RoundToInt(percent * 100)) + "%";
        // The pointer rotation fill * 360 - 180 reproduces the angle that PressHit read from the
        // cursor.
        this.Point.transform.localEulerAngles = new Vector3(180, 180, fillamount * 360 - 180);
    }

    public void ChangeLabelValue()
    {
        // The 0 to 1 slider value scales to 0 to 500 and is zero-padded to three digits. For
        // example, 0.25 gives 125, the label "125" and the command "1125".
        int LSValue = Mathf.FloorToInt(LightControllSlider.value * 500);
        SLLabel.text = LSValue.ToString();
        DEVICEDATA.epData = "1" + string.Format("{0:000}", LSValue);
    }

    private bool isgo;
    IEnumerator PressHit()
    {
        while (isgo)
        {
            Vector3 butv3 = UICam.ScreenToWorldPoint(Input.mousePosition);
            // Cursor position relative to the point (0, 100) in camera world space.
            Vector2 v2 = new Vector2(butv3.x, butv3.y - 100);
            Debug.Log(butv3);
            int Ang = (int)LannotecUtils.AngleBetween(new Vector2(0, 0.001f), v2);
            // Past 140 degrees either way, the loop stops, and dial updates resume only on the
            // next press.
            if (Ang > 140 || Ang < -140)
            {
                break;
            }
            Ang = Ang + 180;
            // Example: an angle of 0 gives fill 0.5, so fmtToPct sees angle 0 and returns 135/275,
            // about 0.491, which is brightness 125 and command "2125". An angle of 140 gives 0,
            // and -140 gives 255.
            this.FillValueSp.fillAmount = Ang / 360f;
            float percent = LannotecUtils.fmtToPct(1f - fillamount);
            int percent100 = Mathf.RoundToInt(percent * 255);
            // Brightness below 25 is sent as 0.
            if (percent100 < 25)
            {
                DEVICEDATA.epData = "2" + string.Format("{0:000}", 0);                
            }
            else
            {
                DEVICEDATA.epData = "2" + string.Format("{0:000}", percent100);
            }

            UpdateUI();
            
            // A plain yielded value resumes the loop on the next frame.
            yield return 1;
        }
        yield return 1;
    }
    private void Button_x_onclick(GameObject go)
    {
        // Hides the whole panel by deactivating its GameObject.
        this.gameObject.active = false;
    }
    
}
