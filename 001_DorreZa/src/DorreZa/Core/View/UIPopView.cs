/*
 * Fills the popup's widgets, which are set on the prefab, for a one-button or two-button question.
 * Unused buttons and their labels are hidden. Each shown button gets its text and a click handler
 * that runs the given callback.
 */
using UnityEngine;
using DorreZa.Message;

namespace DorreZa.Core.View
{
    /// <summary>
    /// Popup widgets: the text, one middle button, or a left and a right button, each with its label.
    /// </summary>
    public class UIPopView : MonoBehaviour
    {
        [SerializeField]
        private UILabel contentLabel;

        [SerializeField]
        private UIButton okButton;
        [SerializeField]
        private UILabel okLabel;

        [SerializeField]
        private UIButton leftButton;
        [SerializeField]
        private UILabel leftLabel;

        [SerializeField]
        private UIButton rightButton;
        [SerializeField]
        private UILabel rightLabel;

        public void ShowOneButton(string text, string buttonText, Callback callback)
        {
            contentLabel.text = text;
            SetButton(okButton, okLabel, buttonText, callback);
            HideButton(leftButton, leftLabel);
            HideButton(rightButton, rightLabel);
        }

        public void ShowTwoButton(string text, string leftText, string rightText, Callback leftCallback, Callback rightCallback)
        {
            contentLabel.text = text;
            HideButton(okButton, okLabel);
            SetButton(leftButton, leftLabel, leftText, leftCallback);
            SetButton(rightButton, rightLabel, rightText, rightCallback);
        }

        private void SetButton(UIButton button, UILabel label, string text, Callback callback)
        {
            button.gameObject.SetActive(true);
            label.gameObject.SetActive(true);
            label.text = text;
            // Assigned, not added, so a button reused by a later question drops the earlier
            // callback. A null callback makes the click do nothing and leaves the popup open.
            UIEventListener.Get(button.gameObject).onClick = delegate (GameObject go)
            {
                if (callback != null)
                {
                    callback();
                }
            };
        }

        private void HideButton(UIButton button, UILabel label)
        {
            // The label is switched off as well, matching SetButton, which switches both on, so a
            // label from an earlier question does not stay visible.
            button.gameObject.SetActive(false);
            label.gameObject.SetActive(false);
        }
    }
}
