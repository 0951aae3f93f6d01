// Stand-in for UIToggle (NGUI store asset): an on/off widget. A click flips it; toggles sharing a non-zero group act as radio
// buttons (turning one on turns the others off, and clicking the one that is on keeps it on).
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public int group = 0;

    bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value)
                return;
            mValue = value;
            if (value && group != 0)
            {
                foreach (UIToggle other in FindObjectsOfType<UIToggle>())
                    if (other != this && other.group == group)
                        other.value = false;
            }
        }
    }

    void OnClick()
    {
        if (!enabled || !NGUITools.TakesInput(gameObject))
            return;
        if (group != 0 && mValue)
            return;
        value = !mValue;
    }
}
