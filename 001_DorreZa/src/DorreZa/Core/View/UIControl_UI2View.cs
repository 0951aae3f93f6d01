/*
 * Paints an on/off panel that also shows a percentage on a rotating dial, and exposes press hooks
 * for the dial. UpdateUI sets the name, the percent label, the dial angle and the toggles.
 * SetPercent lets a caller show a value while the dial is being dragged. GetBallCenter hands out
 * the rotated object so the caller can read or turn it.
 */
using UnityEngine;
using DorreZa.Net;
using DorreZa.Core.View;
using DorreZa.Utils;
namespace DorreZa.Core.View
{
    public class UIControl_UI2View : MonoBehaviour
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
        private UILabel percentLable;

        [SerializeField]
        private GameObject button;

        [SerializeField]
        private GameObject ballCenter;

        public void UpdateUI(string _name, bool _isOnline, bool _isOpen,float _percent)
        {
            if (_name != null)
            {
                deviceName.text = _name;
            }
            percentLable.text = _percent.ToString();
            // Maps 0 to 100 percent onto 90 to 0 degrees, since dividing by 10/9 is the same as
            // multiplying by 0.9. For example, 50 gives 90 - 45 = 45 degrees, and 100 gives 0
            // degrees.
            float angle = 90 - _percent / (10.0f / 9.0f);
            ballCenter.transform.localEulerAngles = new Vector3(0, 0, angle);
            if (_isOnline)
            {
                // The dial's collider is enabled only while online, so presses on the dial get no
                // response offline.
                button.GetComponent<BoxCollider>().enabled = true;
                buttonOnEnable.isEnabled = true;
                buttonOffEnable.isEnabled = true;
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
                // The group is cleared before the values, so both toggles can be left off
                // together.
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

        /// <summary>
        /// Assigning onPress replaces any earlier press handler on the dial object.
        /// </summary>
        public void SetButtonOnPress(UIEventListener.BoolDelegate callback)
        {
            UIEventListener.Get(button).onPress = callback;
        }

        /// <summary>
        /// Takes a fraction from 0 to 1 and shows its inverse as a whole percent: 0.25 floors to
        /// 25, and the label reads 75.
        /// </summary>
        public void SetPercent(float percent)
        {
            int index = Mathf.FloorToInt(percent * 100);
            percentLable.text = (100 - index).ToString();
        }

        public GameObject GetBallCenter()
        {
            return ballCenter;
        }

    }

}
