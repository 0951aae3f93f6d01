/*
 * Runs the loading screen. It fades in when opened, and on UI_AssetBundleDown_Start a coroutine
 * reports the average of the image and model load percentages until it reaches 100. It then fades
 * out, and TweenAlphaEnd either opens GuideView or loads the Login scene, depending on
 * isXinshouyindao. That flag comes from PlayerPrefs in Init and can be forced true by the
 * UI_Xinshouyindao message. toProgress and displayProgress are shared by every progress coroutine,
 * which step displayProgress toward toProgress and push each value to the view.
 */
using System.Collections;
using UnityEngine;
using DorreZa.Message;

namespace DorreZa.Core.View
{
    public class StartView : BaseView<StartView>
    {

        public override ViewLayer layerType
        {
            get { return ViewLayer.BaseLayer; }
        }

        public override bool IsStatic
        {
            get { return false; }
        }

        public override bool IsFullUI
        {
            get { return true; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        public override string url
        {
            get { return "Prefab/UI/Login/StartView"; }
        }

        public override string viewName
        {
            get { return "StartView"; }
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

        private UIStartView mView;

        /// <summary>
        /// Target and currently shown percentage; the coroutines move displayProgress up to
        /// toProgress.
        /// </summary>
        private int toProgress = 0;
        private int displayProgress = 0;

        private bool isXinshouyindao;

        private CoroutineManager mCoroutineManager = new CoroutineManager();

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");

            mView = gameObject.GetComponent<UIStartView>();

            // True when the firstLogin key reads 0, including when it was never written.
            isXinshouyindao = PlayerPrefs.GetInt(TempData.firstLogin) == 0 ? true : false;

            string str = isXinshouyindao ? "需要播放新手引导" : "不需要播放新手引导";
            Debug.LogWarning(str);
        }

        protected override void HandleAfterOpenView()
        {
            // Starts the fade-in with no completion callback.
            mView.StartTweenAlpha(null);
        }

        protected override void HandleBeforeCloseView()
        {

        }

        public override void RegisterUpdateHandler()
        {
            UIMessageManager.AddListener(UIMessageType.UI_AssetBundleDown_Start, OnGetMsg);
            UIMessageManager.AddListener(UIMessageType.UI_Xinshouyindao, OnGetMsg);
        }

        public override void CancelUpdateHandler()
        {
            UIMessageManager.RemoveListener(UIMessageType.UI_AssetBundleDown_Start, OnGetMsg);
            UIMessageManager.RemoveListener(UIMessageType.UI_Xinshouyindao, OnGetMsg);
        }

        public override void Update()
        {

        }

        public override void Destroy()
        {
            base.Destroy();
        }

        private void OnGetMsg(MobaMessage msg)
        {
            if (msg == null)
            {
                return;
            }
            UIMessageType id = (UIMessageType)msg.ID;
            switch (id)
            {
                case UIMessageType.UI_AssetBundleDown_Start:
                    // Runs on the view's own CoroutineManager rather than a MonoBehaviour.
                    mCoroutineManager.StartCoroutine(DownAssetBundleProgress());
                    break;
                case UIMessageType.UI_AssetBundleDown_End:
                    mCoroutineManager.StartCoroutine(EndScene_Coroutine());
                    break;
                case UIMessageType.UI_Xinshouyindao:
                    // Forces the GuideView route even if PlayerPrefs said otherwise.
                    isXinshouyindao = true;
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// Counts up by 1 every 0.1 s to 60 (six seconds from 0), then by 1 every 0.2 s to 70 (two
        /// more seconds).
        /// </summary>
        private IEnumerator StartScene_Coroutine()
        {
            toProgress = 60;
            while (displayProgress < toProgress)
            {
                displayProgress++;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForEndOfFrame();


            toProgress = 70;
            while (displayProgress < toProgress)
            {
                displayProgress++;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForSeconds(0.2f);
            }

            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Adds 5 per frame and stops as soon as the value reaches or passes 100; from 70 that
        /// takes six frames.
        /// </summary>
        private IEnumerator EndScene_Coroutine()
        {
            toProgress = 100;
            while (displayProgress < toProgress)
            {
                displayProgress += 5;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(0.5f);

            // With the flag set, it fades out and TweenAlphaEnd opens GuideView; otherwise it
            // closes at once and opens LoginView.
            if(isXinshouyindao)
            {
                mView.EndTweenAlpha(TweenAlphaEnd);
            }
            else
            {
                CloseView(true);
                Singleton<LoginView>.Instance.OpenView();
            }

        }
        /// <summary>
        /// 加载资源包的进度
        /// </summary>
        private IEnumerator DownAssetBundleProgress()
        {
            toProgress = 100;

            // The cast applies to the summed floats before the integer division, so 45.7 + 60.2 =
            // 105.9 becomes 105, then 52.
            displayProgress = (int)(LoadModelImageResources.ImagePrecent + LoadModelImageResources.ModelPrecent) / 2;

            // Re-reads the static percentages each frame; the loop ends only when their average
            // reaches 100.
            while (displayProgress < toProgress)
            {

                displayProgress = (int)(LoadModelImageResources.ImagePrecent + LoadModelImageResources.ModelPrecent) / 2;

                SetLoadingPercentage(displayProgress);

                yield return new WaitForEndOfFrame();
            }

            // Shows the final value again; if the average was already 100 before the loop, this is
            // the only update.
            SetLoadingPercentage(displayProgress);

            yield return new WaitForSeconds(0.5f);

            // Fades out, then TweenAlphaEnd chooses the next screen.
            mView.EndTweenAlpha(TweenAlphaEnd);
        }

        private void TweenAlphaEnd()
        {
            // GuideView's close button later loads the Login scene, so both branches end there.
            if(isXinshouyindao)
            {
                CloseView(true);
                Singleton<GuideView>.Instance.OpenView();
            }
            else
            {
                SceneManager.Instance.ChangeScene(SceneIndex.Login);
            }
            
        }

        private void SetLoadingPercentage(int progress)
        {
            // Skips the update when the view component is missing, for example after the view is
            // destroyed while a coroutine is still running.
            if (mView != null)
            {
                mView.SetProgress(progress);
                mView.SetProgressText(progress);
            }
        }
    }
}
