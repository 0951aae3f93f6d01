/*
 * Shows a loading screen that fills a progress bar in steps while a scene changes. Registering the
 * update handler subscribes to the scene-change start and end messages and starts a coroutine that
 * creeps from the current value to 70 percent. The end message starts a second coroutine that runs
 * to 100 percent and then closes the view. The shown progress lives in two counters that Destroy
 * resets to zero.
 */
using System.Collections;
using UnityEngine;
using DorreZa.Message;

namespace DorreZa.Core.View
{
    public class LoadView : BaseView<LoadView>
    {
        public override ViewLayer layerType { get { return ViewLayer.TopLayer; } }
        public override bool IsStatic { get { return true; } }
        public override bool IsFullUI { get { return false; } }
        public override bool isDestroy { get { return true; } }

        public override string url { get { return "Prefab/Common/LoadView"; } }

        public override string viewName { get { return "LoadView"; } }

        public override bool isAssetbundle { get { return false; } }

        public override bool isLoadFromConfig { get { return false; } }

        public override ViewType viewType { get { return ViewType.NormalView;} }

        /// <summary>
        /// Runs the progress coroutines; Update stops everything here before starting a new one, so
        /// repeated calls do not stack.
        /// </summary>
        private CoroutineManager mCoroutineManager = new CoroutineManager();
        private UILoadView mView;

        /// <summary>
        /// Target percent for the running stage: 60, then 70, then 100.
        /// </summary>
        private int toProgress;
        /// <summary>
        /// Percent currently shown, raised toward toProgress one step per wait.
        /// </summary>
        private int displayProgress;

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");

            mView = this.gameObject.GetComponent<UILoadView>();
        }

        protected override void HandleAfterOpenView()
        {
        }

        protected override void HandleBeforeCloseView()
        {
        }

        public override void RegisterUpdateHandler()
        {
            UIMessageManager.AddListener(UIMessageType.UI_LoadingView_ChangeScene_Start, OnGetMsg);
            UIMessageManager.AddListener(UIMessageType.UI_LoadingView_ChangeScene_End, OnGetMsg);
            // Starts the opening animation as soon as the listeners are in place.
            Update();
        }

        public override void CancelUpdateHandler()
        {
            UIMessageManager.RemoveListener(UIMessageType.UI_LoadingView_ChangeScene_Start, OnGetMsg);
            UIMessageManager.RemoveListener(UIMessageType.UI_LoadingView_ChangeScene_End, OnGetMsg);
        }

        public override void Update()
        {
            mCoroutineManager.StopAllCoroutine();
            mCoroutineManager.StartCoroutine(StartScene_Coroutine(), true);
        }

        public override void Destroy()
        {
            // Zeroing both counters makes the next opening climb from 0 instead of from where the
            // last load stopped.
            toProgress = 0;
            displayProgress = 0;
            base.Destroy();
        }

        private void OnGetMsg(MobaMessage msg)
        {
            if (msg != null)
            {
                UIMessageType ex = (UIMessageType)msg.ID;
                switch (ex)
                {
                    case UIMessageType.UI_LoadingView_ChangeScene_Start:
                        break;
                    case UIMessageType.UI_LoadingView_ChangeScene_End:
                        // Started without stopping the opening coroutine, so the run to 100 takes
                        // over from whatever value displayProgress holds.
                        mCoroutineManager.StartCoroutine(EndScene_Coroutine(), true);
                        break;
                }
            }
        }

        //换场景开启
        IEnumerator StartScene_Coroutine()
        {
            // 60 steps at 0.1 seconds take about 6 seconds from 0.
            toProgress = 60;
            while (displayProgress < toProgress)
            {
                displayProgress += 1;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForEndOfFrame();

            // The last ten points slow to 0.2 seconds each, about 2 more seconds, and stop at 70
            // until the end message arrives.
            toProgress = 70;
            while (displayProgress < toProgress)
            {
                ++displayProgress;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForSeconds(0.2F);
            }

            yield return new WaitForEndOfFrame();
        }

        //换场景关闭
        IEnumerator EndScene_Coroutine()
        {
            toProgress = 100;
            while (displayProgress < toProgress)
            {
                // Steps of 5 can pass 100, for example 63 to 103. The view clamps the shown value,
                // and the loop then ends.
                displayProgress += 5;
                SetLoadingPercentage(displayProgress);
                yield return new WaitForEndOfFrame();
            }

            // Holds the full bar on screen briefly before closing.
            yield return new WaitForSeconds(0.5f);
            CloseView(true);
        }

        private void SetLoadingPercentage(int progress)
        {
            if (mView != null)
            {
                mView.SetProgress(progress);
                mView.SetProgressText(progress);
            }
        }

        public void ShowLoading(string type)
        {
            // Expects mView to be set in Init before the background is chosen.
            OpenView();
            mView.SetBg(type);
        }
    }

}
