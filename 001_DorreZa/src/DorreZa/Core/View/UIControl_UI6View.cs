/*
 * Paints an on/off panel with an extra pause button and binds click handlers to its three buttons.
 * UpdateUI follows the same pattern as the plain on/off panel, with the pause button enabled and
 * disabled along with the online state. Pause clicks are bound through their own method, separate
 * from the indexed toggle binding.
 */
using UnityEngine;
using DorreZa.Net;
using DorreZa.Core.View;
using DorreZa.Utils;

namespace DorreZa.Core.View
{
    public class UIControl_UI6View : MonoBehaviour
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
        private UIButton buttonPause;

        public void UpdateUI(string _name, bool _isOnline, bool _isOpen)
        {
            if (_name != null)
            {
                deviceName.text = _name;
            }
            // Online enables all three buttons and puts the toggles in group 1, so choosing one
            // deselects the other.
            if (_isOnline)
            {
                buttonOnEnable.isEnabled = true;
                buttonOffEnable.isEnabled = true;
                buttonPause.isEnabled = true;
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
                // The group goes to 0 before both values are cleared, leaving neither toggle lit
                // while offline.
                buttonOn.group = 0;
                buttonOff.group = 0;
                buttonOn.value = false;
                buttonOff.value = false;
                buttonOnEnable.isEnabled = false;
                buttonOffEnable.isEnabled = false;
                buttonPause.isEnabled = false;
            }
        }

        /// <summary>
        /// Index 1 binds the On toggle and index 2 the Off toggle; the pause button cannot be
        /// reached by index.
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

        /// <summary>
        /// Replaces any earlier click handler on the pause button.
        /// </summary>
        public void SetPauseButtonOnClick(UIEventListener.VoidDelegate callback)
        {
            UIEventListener.Get(buttonPause.gameObject).onClick = callback;
        }

    }

}
