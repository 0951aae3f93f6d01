// Stand-in for UISlider (NGUI store asset): holds its value, 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    float mValue;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
