/*
 * Paints an on/off panel with two 0 to 100 percent values: liangdu on a rotating dial and sewen on
 * a slider. UpdateUI sets both labels, the dial angle, the slider and the toggles. The dial object
 * and the slider expose press hooks. SetPercent and GetSewenPercent convert between widget
 * positions and the numbers shown while the user drags.
 */
using UnityEngine;
using DorreZa.Net;
using DorreZa.Core.View;
using DorreZa.Utils;
namespace DorreZa.Core.View
{
    public class UIControl_UI4View : MonoBehaviour
    {

        [SerializeField]
        private UILabel deviceName;

        [SerializeField]
        private UIToggle buttonOn;

        [SerializeField]
        private UIToggle buttonOff;

        [SerializeField]
        private UIButton buttonOnEnable;

        [SerializeField]
        private UIButton buttonOffEnable;

        [SerializeField]
        private UILabel liangduPercentLable;

        [SerializeField]
        private UILabel sewenPercentLable;

        [SerializeField]
        private GameObject button;

        [SerializeField]
        private GameObject ballCenter;

        [SerializeField]
        private UISlider slider;

        public void UpdateUI(string _name, bool _isOnline, bool _isOpen, float _liangdupercent,float _sewenpercent)
        {
            if (_name != null)
            {
                deviceName.text = _name;
            }
            // Uses 0.9 degrees per percent. For example, 33.3 gives 90 - 29.97 = 60.03, which is
            // floored to 60 degrees, while the label rounds 33.3 to 33.
            float angle = 90 - _liangdupercent / (10.0f / 9.0f);
            int index = Mathf.FloorToInt(angle);
            liangduPercentLable.text = Mathf.RoundToInt(_liangdupercent).ToString();
            ballCenter.transform.localEulerAngles = new Vector3(0, 0, index);

            // Sewen is floored for both the label and the slider: 45.7 shows 45 and sets the
            // slider to 0.45.
            sewenPercentLable.text = Mathf.FloorToInt(_sewenpercent).ToString();
            slider.value = Mathf.FloorToInt(_sewenpercent) / 100.0f;
            if (_isOnline)
            {
                // The dial collider follows the online state; the slider is not changed by either
                // branch.
                button.GetComponent<BoxCollider>().enabled = true;
                buttonOnEnable.isEnabled = true;
                buttonOffEnable.isEnabled = true;
                // Group 1 links the toggles, so setting one true below turns the other off.
                buttonOn.group = 1;
                buttonOff.group = 1;
                if (_isOpen)
                {
                    buttonOn.value = true;
                }
                else
                {
                    buttonOff.value = true;
                }
            }
            else
            {
                button.GetComponent<BoxCollider>().enabled = false;
                // The group goes to 0 before the values are cleared, so both toggles end up off.
                buttonOn.group = 0;
                buttonOff.group = 0;
                buttonOn.value = false;
                buttonOff.value = false;
                buttonOnEnable.isEnabled = false;
                buttonOffEnable.isEnabled = false;
            }
        }

        public void SetTabButtonOnClick(int index, UIEventListener.VoidDelegate callback)
        {
            switch (index)
            {
                case 1:
                    UIEventListener.Get(buttonOn.gameObject).onClick = callback;
                    break;
                case 2:
                    UIEventListener.Get(buttonOff.gameObject).onClick = callback;
                    break;
            }
        }

        public void SetButtonOnPress(UIEventListener.BoolDelegate callback)
        {
            UIEventListener.Get(button).onPress = callback;
        }

        /// <summary>
        /// The press handler goes on the slider's GameObject; assigning replaces any earlier one.
        /// </summary>
        public void SetSliderOnPress(UIEventListener.BoolDelegate callback)
        {
            UIEventListener.Get(slider.gameObject).onPress = callback;
        }

        /// <summary>
        /// Takes a fraction from 0 to 1 and shows its inverse as a percent: 0.3 floors to 30, and
        /// the label reads 70.
        /// </summary>
        public void SetPercent(float percent)
        {
            int index = Mathf.FloorToInt(percent * 100);
            liangduPercentLable.text = (100 - index).ToString();
        }

        /// <summary>
        /// Rounds to the nearest whole number: a slider at 0.456 returns 46.
        /// </summary>
        public int GetSewenPercent()
        {
            return Mathf.RoundToInt(slider.value*100);
        }

        public GameObject GetBallCenter()
        {
            return ballCenter;
        }
    }

}
