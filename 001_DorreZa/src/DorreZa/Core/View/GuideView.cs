/*
 * Shows the GuideView prefab on the high layer with a single close button, which changes the scene
 * to Login. StartView opens it through its singleton after its fade-out when the first-login flag
 * is set. It registers no messages, so that button is its only input.
 */
using UnityEngine;
using DorreZa.Message;
using DorreZa.Net;

namespace DorreZa.Core.View
{
    public class GuideView : BaseView<GuideView>
    {

        public override ViewLayer layerType
        {
            get { return ViewLayer.HighLayer; }
        }

        public override bool IsStatic
        {
            get { return false; }
        }

        public override bool IsFullUI
        {
            get { return false; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        public override string url
        {
            get { return "Prefab/UI/Login/GuideView"; }
        }

        public override string viewName
        {
            get { return "GuideView"; }
        }

        public override bool isAssetbundle
        {
            get { return false; }
        }

        public override bool isLoadFromConfig
        {
            get { return false; }
        }

        public override ViewType viewType
        {
            get { return ViewType.NormalView; }
        }

        private UIGuideView mView;

        private CoroutineManager mCoroutineManager = new CoroutineManager();

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");

            mView = gameObject.GetComponent<UIGuideView>();

            // Only the close button is wired; the UIGuideView component must be on the same
            // GameObject.
            mView.SetCloseButtonOnClick(onclickCloseButton);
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

        public override void Destroy()
        {
            base.Destroy();
        }

        /// <summary>
        /// Leaves by loading the Login scene instead of calling CloseView; the view is marked for
        /// destruction, so the scene change disposes of it.
        /// </summary>
        private void onclickCloseButton(GameObject go)
        {
            SceneManager.Instance.ChangeScene(SceneIndex.Login);
        }
    }
}
