/*
 * Shows a short text in the top layer and closes it when the widget script's timer runs out. The
 * view is static and no scene starts with it, so a scene change leaves it open. Each close
 * destroys its object.
 */
using UnityEngine;
using DorreZa.Message;

namespace DorreZa.Core.View
{
    /// <summary>
    /// A short text shown over everything for some seconds, then closed by itself. Showing a new text restarts the time.
    /// </summary>
    public class TipView : BaseView<TipView>
    {
        public override ViewLayer layerType { get { return ViewLayer.TopLayer; } }
        public override bool IsStatic { get { return true; } }
        public override bool IsFullUI { get { return false; } }
        public override bool isDestroy { get { return true; } }
        public override string url { get { return "Prefab/Common/TipView"; } }
        public override string viewName { get { return "TipView"; } }
        public override bool isAssetbundle { get { return false; } }
        public override bool isLoadFromConfig { get { return false; } }
        public override ViewType viewType { get { return ViewType.NormalView; } }

        private UITipView mView;

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UITipView>();
        }

        protected override void HandleAfterOpenView()
        {
        }

        protected override void HandleBeforeCloseView()
        {
            mView.StopTip();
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

        public void Show(string text, float seconds)
        {
            // Opening first lets Init set mView before the text and timer go to it.
            OpenView();
            mView.SetLabelText(text);
            mView.StartTimeOut(seconds, OnTimeOut);
        }

        private void OnTimeOut()
        {
            // False because a tip is not full-screen, so HideView has no earlier full-screen view
            // to reopen. The close also destroys the object, as isDestroy is true.
            CloseView(false);
        }
    }
}
