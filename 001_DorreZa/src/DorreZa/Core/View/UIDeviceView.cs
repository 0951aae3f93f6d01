using UnityEngine;

namespace DorreZa.Core.View
{
    /// <summary>
    /// Outer device popup with two tabs and a fade in or out over the whole panel.
    /// </summary>
    public class UIDeviceView : MonoBehaviour
    {
        [SerializeField]
        private UIButton closeButton = null;

        [SerializeField]
        private UIToggle tabButton1 = null;

        [SerializeField]
        private UIToggle tabButton2 = null;

        [SerializeField]
        private GameObject panelRoot = null;

        [SerializeField]
        private TweenAlpha mTweenAlpha = null;

        /// <summary>
        /// 设置关闭按钮的回调
        /// </summary>
        /// <param name="callback"></param>
        public void SetCloseButtonOnClick(UIEventListener.VoidDelegate callback)
        {
            UIEventListener.Get(closeButton.gameObject).onClick = callback;
        }

        public void SetTabButtonOnClick(int index, UIEventListener.VoidDelegate callback)
        {
            // Only tabs 1 and 2 exist; any other index is ignored.
            switch (index)
            {
                case 1:
                    UIEventListener.Get(tabButton1.gameObject).onClick = callback;
                    break;
                case 2:
                    UIEventListener.Get(tabButton2.gameObject).onClick = callback;
                    break;
            }
        }

        public void InsertTab(Transform tab)
        {
            // Moves the tab under panelRoot. Setting Transform.parent keeps its world position.
            tab.transform.parent = panelRoot.transform;
        }

        //先渐变再调用回调函数
        public void StartTweenAlpha(EventDelegate.Callback callback = null)
        {
            // Fades from 0 to 1 over one second. SetOnFinished replaces the tween's finished list,
            // so only this call's callback, if any, fires.
            mTweenAlpha.from = 0;
            mTweenAlpha.to = 1;
            mTweenAlpha.duration = 1f;
            mTweenAlpha.Begin();
            mTweenAlpha.SetOnFinished(callback);
        }

        //先渐变再调用回调函数
        public void EndTweenAlpha(EventDelegate.Callback callback = null)
        {
            // Same as StartTweenAlpha but from 1 to 0, with the same replacing of the finished
            // callback.
            mTweenAlpha.from = 1;
            mTweenAlpha.to = 0;
            mTweenAlpha.duration = 1f;
            mTweenAlpha.Begin();
            mTweenAlpha.SetOnFinished(callback);
        }
    }
}
