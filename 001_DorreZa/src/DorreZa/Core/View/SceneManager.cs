/*
 * Switches game scenes, applying each request one frame after it is made. ChangeScene, BackScene
 * and ReloadScene only store a target in mNextSceneState and raise a flag. Update consumes that
 * flag, moves the current scene into the previous one and starts a load. A load runs in this
 * order: ViewTree prepares the views, Unity loads the scene by build index, and ViewTree starts
 * the new views. ViewTree's end callback then launches the final view step. Each new load first
 * stops every coroutine in the private CoroutineManager, so an unfinished earlier load is
 * abandoned.
 */
using DorreZa.Message;

using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace DorreZa.Core.View
{
    /// <summary>
    /// 场景的加载、卸载和切换的管理器
    /// </summary>
    public class SceneManager : MonoBehaviour
    {
        [SerializeField]
        private int mNextSceneState;

        [SerializeField]
        private int mCurSceneState;



        [SerializeField]
        private int mPreSceneState;

        /// <summary>
        /// Checked before canChangeScene, so a reload wins over a pending change in the same frame
        /// and leaves mPreSceneState untouched.
        /// </summary>
        private bool doReloadScene = false;
        public bool canChangeScene = false;
        private bool isLoadFromBundle = false;
        private AsyncOperation async;

        /// <summary>
        /// Every load step, including the nested ViewTree coroutines, is started through this
        /// manager so that one StopAllCoroutine call cancels a whole load.
        /// </summary>
        private CoroutineManager mCoroutineManager = new CoroutineManager();
        private static SceneManager mInstance;

        public static SceneManager Instance { get { return mInstance; } }

        #region 生命周期函数

        void Awake()
        {
            // The static accessor points at the most recently awakened instance.
            mInstance = this;
            // mPreSceneState is not reset here and keeps its serialized value until the first
            // switch.
            mCurSceneState = mNextSceneState = (int)SceneIndex.NONE;

            RegisterMsgHandler();
        }


        void OnDestroy()
        {
            if (mCoroutineManager != null)
            {
                // Stopping the coroutines here means no load step keeps running after this object
                // is destroyed.
                mCoroutineManager.StopAllCoroutine();
            }
            UnRegisterMsgHandler();
        }

        void Update()
        {
            UpdateChangeScene();
        }

        #endregion

        #region 消息注册/反注册/关闭



        protected void RegisterMsgHandler()
        {

        }

        protected void UnRegisterMsgHandler()
        {

        }

        #endregion

        #region 场景切换

        /// <summary>
        /// 每帧判断是否切换场景
        /// </summary>
        private void UpdateChangeScene()
        {
            if (doReloadScene)
            {
                doReloadScene = false;
                // A reload reloads the current scene without shifting the previous-scene record.
                mCurSceneState = mNextSceneState;
                LoadingSceneWithoutBundle();
            }
            else if (canChangeScene)
            {
                ClientLogger.Info("==>切换当前场景 mCurSceneState = " + mCurSceneState + " mNextSceneState = " + mNextSceneState
                    + " mPreSceneState = " + mPreSceneState);
                canChangeScene = false;

                // Example: with HOME current, ChangeScene(LOGIN) makes HOME the previous scene and
                // LOGIN the current one. BackScene then targets HOME and makes LOGIN the previous
                // scene, so repeated BackScene calls alternate between the two scenes.
                if (mCurSceneState != mPreSceneState)
                {
                    mPreSceneState = mCurSceneState;

                }

                // The current state changes before loading starts, so isHomeScene and isLoginScene
                // already report the target scene while it is still loading.
                mCurSceneState = mNextSceneState;
                LoadingSceneWithoutBundle();
            }
        }


        private void LoadingSceneWithBundle(int scene)
        {
            ClientLogger.Info("==>LoadingSceneWithBundle...mCurSceneState = " + scene);
        }

        private void LoadingSceneWithoutBundle()
        {
            // Stopping first cancels any load or end phase still in progress before the new load
            // begins.
            mCoroutineManager.StopAllCoroutine();
            LoadSceneStart();
            isLoadFromBundle = false;
        }

        /// <summary>
        /// 加载场景起始, 在该阶段会销毁旧的场景的资源，以及加载并初始化新的场景所必须的资源
        /// </summary>
        private IEnumerator LoadSceneStart_Coroutine(int scene)
        {

            float time1 = Time.realtimeSinceStartup * 1000;

            // The callback is installed before the first ViewTree step so that the end
            // notification for this load reaches OnLoadSceneEndCallback.
            ViewTree.Instance.OnLoadingViewEndCallback = OnLoadSceneEndCallback;
            // Yielding on Routine suspends this coroutine until the nested ViewTree coroutine has
            // finished.
            yield return mCoroutineManager.StartCoroutine(ViewTree.Instance.LoadSceneViewsPre_Coroutine((SceneIndex)scene)).Routine;

            float time3 = Time.realtimeSinceStartup * 1000;
            // This is a non-async load by build index that replaces the loaded scenes.
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            float time4 = Time.realtimeSinceStartup * 1000;
            // The logged duration, in milliseconds, covers only the LoadScene call.
            ClientLogger.Info("==> LoadLevel ： " + (SceneIndex)scene + " 耗时" + (time4 - time3));
            yield return mCoroutineManager.StartCoroutine(ViewTree.Instance.LoadSceneViewsStart_Coroutine((SceneIndex)scene)).Routine;

            float time2 = Time.realtimeSinceStartup * 1000;
            ClientLogger.Info("==> LoadSceneStart_Coroutine ：场景资源加载耗时...scene = " + (SceneIndex)scene + " " + (time2 - time1));
        }

        private void OnLoadSceneEndCallback(int scene)
        {
            // Clearing the callback keeps a later notification from starting a second end phase
            // unless a new load sets it again.
            ViewTree.Instance.OnLoadingViewEndCallback = null;

            LoadSceneEnd(scene);
        }



        /// <summary>
        /// 加载场景结束, 在该阶段会初始化目标场景所必须的Behaviours 
        /// </summary>
        public void LoadSceneEnd(int scene)
        {
            // The end phase runs in the same manager, so a following load's StopAllCoroutine also
            // cancels it.
            mCoroutineManager.StartCoroutine(LoadSceneEnd_Coroutine(scene));
        }

        /// <summary>
        /// 加载场景起始, 在该阶段会销毁旧的场景的资源，以及加载并初始化新的场景所必须的资源
        /// </summary>
        public void LoadSceneStart()
        {
            mCoroutineManager.StartCoroutine(LoadSceneStart_Coroutine(mCurSceneState));
        }



        /// <summary>
        /// 加载场景结束, 在该阶段会初始化目标场景所必须的Behaviours 
        /// </summary>
        private IEnumerator LoadSceneEnd_Coroutine(int scene)
        {
            ClientLogger.Info("==> LoadSceneEnd_Coroutine ：场景加载完毕...scene = " + (SceneIndex)scene);
            yield return mCoroutineManager.StartCoroutine(ViewTree.Instance.LoadSceneViewsEnd_Coroutine((SceneIndex)scene)).Routine;
        }

        

        /// <summary>
        /// 判断是否在主场景
        /// </summary>
        public bool isHomeScene
        {
            get
            {
                return (mCurSceneState == (int)SceneIndex.VALNEREX_HOME); 
            }
        }

        public bool isLoginScene
        {
            get
            {
                return mCurSceneState == (int)SceneIndex.VALNEREX_LOGIN;
            }
        }
        /// <summary>
        /// 切换场景
        /// </summary>
        public void ChangeScene(SceneIndex scene, bool isloading = false)
        {
            ClientLogger.Info("切换场景...scene = " + scene + " isloading = " + isloading);

            // Several calls in one frame overwrite each other, so only the last target is loaded;
            // isloading is only logged.
            mNextSceneState = (int)scene;
            canChangeScene = true;
        }

        /// <summary>
        /// 返回上一个场景
        /// </summary>
        public void BackScene(bool isloading = false)
        {
            ClientLogger.Info("==>返回上一个场景 SenceState= " + mPreSceneState + " isloading = " + isloading);

            // Returns to whatever Update last stored as the previous scene.
            mNextSceneState = mPreSceneState;
            canChangeScene = true;
        }


        /// <summary>
        /// 重新加载场景
        /// </summary>
        public void ReloadScene(bool isloading = false)
        {
            ClientLogger.Info("==>重新加载当前场景 SenceState= " + mCurSceneState + " isloading = " + isloading);
            // Setting next equal to current lets UpdateChangeScene reload the same scene through
            // the normal load path.
            mNextSceneState = mCurSceneState;
            doReloadScene = true;
        }

        #endregion

    }


}
