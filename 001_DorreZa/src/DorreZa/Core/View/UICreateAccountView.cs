/*
 * Holds the inspector-assigned NGUI widgets of the registration and login panel. CreateAccountView
 * fetches it with GetComponent and uses it to attach button handlers, read and write input values,
 * set the remember-password toggle and switch between the two halves.
 */
using UnityEngine;

namespace DorreZa.Core.View
{
    public class UICreateAccountView : MonoBehaviour
    {
        [SerializeField]
        private GameObject accountObj;
        [SerializeField]
        private GameObject loginObj;
        [SerializeField]
        private UIButton accountButton;
        [SerializeField]
        private UIButton loginButton;
        [SerializeField]
        private UIToggle remeberPasswordButton;

        [SerializeField]
        private UIInput accountLabel;
        [SerializeField]
        private UIInput accountpasswordLabel;
        [SerializeField]
        private UIInput accountpasswordAgainLabel;
        [SerializeField]
        private UIInput loginLabel;
        [SerializeField]
        private UIInput loginpasswordLabel;

        /// <summary>
        /// The two halves are always set opposite: true shows the login half, false shows the
        /// registration half.
        /// </summary>
        public void IsAccount(bool isAccount)
        {
            accountObj.SetActive(!isAccount);
            loginObj.SetActive(isAccount);
        }

        public void SetAccountButtonOnClick(UIEventListener.VoidDelegate callback)
        {
            // Assigning onClick replaces any delegate already set on the button rather than adding
            // another.
            UIEventListener.Get(accountButton.gameObject).onClick = callback;
        }

        public void SetLoginButtonOnClick(UIEventListener.VoidDelegate callback)
        {
            UIEventListener.Get(loginButton.gameObject).onClick = callback;
        }

        public void SetRemeberPasswordButtonOnClick(UIEventListener.VoidDelegate callback)
        {
            UIEventListener.Get(remeberPasswordButton.gameObject).onClick = callback;
        }

        /// <summary>
        /// Writes both login inputs; CreateAccountView uses it both for saved credentials and for a
        /// just-registered account.
        /// </summary>
        public void SetLoginValue(string name,string password)
        {
            loginLabel.value = name;
            loginpasswordLabel.value = password;
        }

        public string GetAccountLabel()
        {
            return accountLabel.value;
        }

        public string GetAccountPasswordLabel()
        {
            return accountpasswordLabel.value;
        }

        public string GetAccountPasswordAgainLabel()
        {
            return accountpasswordAgainLabel.value;
        }

        public string GetLoginLabel()
        {
            return loginLabel.value;
        }

        public string GetLoginPasswordLabel()
        {
            return loginpasswordLabel.value;
        }

        public void SetCheckBoxStatus(bool isRemeberPassword)
        {
            // Sets the toggle directly, so the shown state follows the caller's flag.
            remeberPasswordButton.value = isRemeberPassword;
        }

        /// <summary>
        /// Empties only the three registration inputs; the login inputs keep their values.
        /// </summary>
        public void SetAccountLabelNull()
        {
            accountLabel.value = string.Empty;
            accountpasswordLabel.value = string.Empty;
            accountpasswordAgainLabel.value = string.Empty;
        }
    }
}
