/*
 * Shows a question in the high layer above other views, without hiding the full-screen ones. Each
 * show opens the view: on first use, and after every close, this rebuilds the prefab and runs Init
 * to get the widget script. It then passes the text, labels and callbacks to UIPopView. Closing
 * destroys the object, and a scene change closes it because it is not static.
 */
using UnityEngine;
using DorreZa.Message;

namespace DorreZa.Core.View
{
    /// <summary>
    /// A question with one or two buttons. A button only calls its callback; the callback closes the popup when it is
    /// done, so a failed request can leave it open.
    /// </summary>
    public class PopView : BaseView<PopView>
    {
        public override ViewLayer layerType { get { return ViewLayer.HighLayer; } }
        public override bool IsStatic { get { return false; } }
        public override bool IsFullUI { get { return false; } }
        /// <summary>
        /// True, so each close destroys the object and the next show starts from a new prefab.
        /// </summary>
        public override bool isDestroy { get { return true; } }
        public override string url { get { return "Prefab/Common/PopView"; } }
        public override string viewName { get { return "PopView"; } }
        public override bool isAssetbundle { get { return false; } }
        public override bool isLoadFromConfig { get { return false; } }
        public override ViewType viewType { get { return ViewType.NormalView; } }

        private UIPopView mView;

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UIPopView>();
        }

        protected override void HandleAfterOpenView()
        {
        }

        protected override void HandleBeforeCloseView()
        {
        }

        public override void RegisterUpdateHandler()
        {
        }

        public override void CancelUpdateHandler()
        {
        }

        public override void Update()
        {
        }

        public void ShowOneButton(string text, string buttonText, Callback callback)
        {
            // OpenView must come first: mView is set only in Init, which runs when OpenView
            // creates the object, so on a first show or after a close mView is not yet set.
            OpenView();
            mView.ShowOneButton(text, buttonText, callback);
        }

        public void ShowTwoButton(string text, string leftText, string rightText, Callback leftCallback, Callback rightCallback)
        {
            OpenView();
            mView.ShowTwoButton(text, leftText, rightText, leftCallback, rightCallback);
        }
    }
}
