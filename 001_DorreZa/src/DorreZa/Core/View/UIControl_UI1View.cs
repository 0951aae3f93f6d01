/*
 * Holds the widgets of a two-state on/off panel and paints them from plain values, so the
 * controller keeps no widget references of its own. UpdateUI sets the name and the toggle state,
 * and SetTabButtonOnClick attaches click handlers to the On and Off toggles.
 */
using UnityEngine;
using DorreZa.Net;
using DorreZa.Core.View;
using DorreZa.Utils;
namespace DorreZa.Core.View

{
    public class UIControl_UI1View : MonoBehaviour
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

        /// <summary>
        /// A null name leaves the label unchanged. When online, both buttons are enabled and the
        /// toggles share group 1, so turning one on turns the other off. When offline, the group is
        /// set to 0 before both values are cleared and the buttons are disabled.
        /// </summary>
        public void UpdateUI(string _name, bool _isOnline, bool _isOpen)
        {
            if (_name != null)
            {
                deviceName.text = _name;
            }
            if (_isOnline)
            {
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
                buttonOn.group = 0;
                buttonOff.group = 0;
                buttonOn.value = false;
                buttonOff.value = false;
                buttonOnEnable.isEnabled = false;
                buttonOffEnable.isEnabled = false;
            }
        }

        /// <summary>
        /// Index 1 binds the On toggle and index 2 the Off toggle; other indexes do nothing.
        /// Assigning onClick replaces any earlier handler.
        /// </summary>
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

    }

}
