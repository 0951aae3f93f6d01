/*
 * Holds a keypad of twelve buttons, a lock button, a password field and a tips label. The
 * controller uses it to bind clicks, set the texts and enable or disable the whole pad at once.
 */
using UnityEngine;
using DorreZa.Net;
using DorreZa.Core.View;
using DorreZa.Utils;
using System.Timers;
namespace DorreZa.Core.View
{
	public class UIControl_UI5View : MonoBehaviour
	{
        [SerializeField]
        private UIButton[] buttons;

        [SerializeField]
        private UIButton lockButton;

        [SerializeField]
        private UIInput passwordStr;

        [SerializeField]
        private UILabel tipsStr;

        /// <summary>
        /// All twelve keys share one callback, which must tell them apart by the GameObject it
        /// receives; buttons needs at least twelve entries.
        /// </summary>
        public void SetTabButtonOnClick(UIEventListener.VoidDelegate callback)
        {
            for (int i = 0; i < 12;i ++ )
            {
                UIEventListener.Get(buttons[i].gameObject).onClick = callback;
            }
        }

        public void SetLockButtonOnClick(UIEventListener.VoidDelegate callback)
        {
            UIEventListener.Get(lockButton.gameObject).onClick = callback;
        }

        public void SetPasswordText(string _text)
        {
            passwordStr.value = _text;
        }

        public void SetTipsText(string _text)
        {
            tipsStr.text = _text;
        }

        /// <summary>
        /// Enables or disables the twelve keys and the lock button together.
        /// </summary>
        public void SetButtonEnable(bool isEnable)
        {
            for (int i = 0; i < 12; i++)
            {
                buttons[i].isEnabled = isEnable;
            }
            lockButton.isEnabled = isEnable;
        }
	}

}
