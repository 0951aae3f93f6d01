/*
 * Exposes the gateway binding form to its controller: one method attaches the bind button's click
 * handler, and two return the id and password inputs.
 */
using UnityEngine;

namespace DorreZa.Core.View
{
    //用途：绑定网关输入界面

    public class UIWangguanView : MonoBehaviour
    {
        [SerializeField] private UIButton button;
        [SerializeField] private UIInput idLabel;
        [SerializeField] private UIInput passwordLabel;

        /// <summary>
        /// 绑定网关button
        /// </summary>
        /// <param name="callback">回调</param>
        public void SetBindButtonOnClick(UIEventListener.VoidDelegate callback)
        {
            UIEventListener.Get(button.gameObject).onClick = callback;
        }

        /// <summary>
        /// 获取网关ID
        /// </summary>
        /// <returns></returns>
        public string GetIdLabel()
        {
            // Both getters upper-case the typed text, so an entry such as ab12 is returned as
            // AB12.
            return idLabel.value.ToUpper();
        }

        /// <summary>
        /// 获取网关密码
        /// </summary>
        /// <returns></returns>
        public string GetPasswordLabel()
        {
            return passwordLabel.value.ToUpper();
        }
    }
}
