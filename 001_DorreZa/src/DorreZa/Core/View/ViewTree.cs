using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Message;

namespace DorreZa.Core.View
{
    /// <summary>
    /// The UI root, in the boot scene and kept across scenes: the views live under one object per ViewLayer. It knows
    /// the views that exist and the full-screen ones that are open, and on a scene change closes the views that don't
    /// outlive the scene and opens the views the new scene starts with.
    /// </summary>
    public class ViewTree : MonoBehaviour
    {
        public static ViewTree Instance;

        /// <summary>
        /// Called with the scene once its views are open (SceneManager then runs the end phase).
        /// </summary>
        public Action<int> OnLoadingViewEndCallback;

        private Dictionary<ViewLayer, Transform> layers = new Dictionary<ViewLayer, Transform>();

        // Views whose object exists
        private List<IView> views = new List<IView>();

        // Open full-screen views, the one shown last
        private List<IView> fullViews = new List<IView>();

        void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            foreach (ViewLayer layer in Enum.GetValues(typeof(ViewLayer)))
            {
                GameObject go = new GameObject(layer.ToString());
                go.transform.SetParent(transform, false);
                layers[layer] = go.transform;
            }
            // No waiting view exists: the text of a refused request (MsgUtils.GetError of its result code) shows as a tip.
            UIMessageManager.AddListener(UIMessageType.UI_WaitingView_WebRequest_Failed, OnRequestFailed);
        }

        private void OnRequestFailed(MobaMessage msg)
        {
            Singleton<TipView>.Instance.Show((string)msg.Param, 2);
        }

        /// <summary>
        /// The views each scene starts with.
        /// </summary>
        private IView[] SceneViews(SceneIndex scene)
        {
            switch (scene)
            {
                case SceneIndex.Login:
                    return new IView[] { Singleton<LoginView>.Instance, Singleton<TopView>.Instance, Singleton<CreateAccountView>.Instance };
                case SceneIndex.Room:
                    return new IView[] { Singleton<TopView>.Instance, Singleton<CreateRoomView>.Instance };
                case SceneIndex.Home:
                    return new IView[] { Singleton<LineView>.Instance };
                case SceneIndex.Home3D:
                    return new IView[] { Singleton<Home3DView>.Instance, Singleton<IconView>.Instance };
                default:
                    return new IView[0];
            }
        }

        private bool IsSceneView(IView view)
        {
            foreach (SceneIndex scene in Enum.GetValues(typeof(SceneIndex)))
            {
                if (Array.IndexOf(SceneViews(scene), view) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Closes the views that don't outlive the change to scene: all but the static ones, and of these the ones that
        /// another scene starts with unless this scene starts with them too. Views that are not static are destroyed.
        /// </summary>
        public IEnumerator LoadSceneViewsPre_Coroutine(SceneIndex scene)
        {
            UIMessageManager.SendMsg(UIMessageType.UI_LoadingView_ChangeScene_Start);
            IView[] next = SceneViews(scene);
            foreach (IView view in views.ToArray())
            {
                if (!view.IsStatic || (IsSceneView(view) && Array.IndexOf(next, view) < 0))
                {
                    view.CloseView(false);
                    if (view.gameObject != null)
                    {
                        view.Destroy();
                    }
                }
            }
            views.RemoveAll(view => view.gameObject == null);
            yield break;
        }

        /// <summary>
        /// Once the scene has loaded (the frame after LoadScene, so that what the views start, such as their requests'
        /// objects, belongs to the new scene and is not destroyed with the old one), opens the views the scene starts
        /// with, then hands over to the end phase.
        /// </summary>
        public IEnumerator LoadSceneViewsStart_Coroutine(SceneIndex scene)
        {
            yield return null;
            foreach (IView view in SceneViews(scene))
            {
                view.OpenView();
            }
            if (OnLoadingViewEndCallback != null)
            {
                OnLoadingViewEndCallback((int)scene);
            }
            yield break;
        }

        /// <summary>
        /// Once the scene's objects have run a frame, tells the loading view that the change is over.
        /// </summary>
        public IEnumerator LoadSceneViewsEnd_Coroutine(SceneIndex scene)
        {
            yield return null;
            UIMessageManager.SendMsg(UIMessageType.UI_LoadingView_ChangeScene_End);
        }

        internal Transform GetLayer(ViewLayer layer)
        {
            return layers[layer];
        }

        internal void AddView(IView view)
        {
            if (!views.Contains(view))
            {
                views.Add(view);
            }
        }

        internal void RemoveView(IView view)
        {
            views.Remove(view);
            fullViews.Remove(view);
        }

        /// <summary>
        /// An opened view goes above the others of its layer (TopZ views stay on top); a full-screen one hides the other
        /// full-screen views, which stop taking messages until they are shown again (so a back button is handled by the
        /// view in front only).
        /// </summary>
        internal void ShowView(IView view)
        {
            view.transform.SetAsLastSibling();
            foreach (IView other in views)
            {
                if (other.zType == ViewZType.TopZ && other.gameObject != null && other.transform.parent == view.transform.parent)
                {
                    other.transform.SetAsLastSibling();
                }
            }
            if (view.IsFullUI)
            {
                fullViews.Remove(view);
                foreach (IView other in fullViews)
                {
                    if (other.gameObject != null)
                    {
                        other.gameObject.SetActive(false);
                        other.CancelUpdateHandler();
                    }
                }
                fullViews.Add(view);
            }
        }

        /// <summary>
        /// A closed full-screen view that was shown last gives the screen back to the one shown before it, which opens
        /// again when showPrevFullUI.
        /// </summary>
        internal void HideView(IView view, bool showPrevFullUI)
        {
            int index = fullViews.IndexOf(view);
            if (index < 0)
            {
                return;
            }
            fullViews.RemoveAt(index);
            if (showPrevFullUI && index == fullViews.Count && fullViews.Count > 0)
            {
                fullViews[fullViews.Count - 1].OpenView();
            }
        }
    }
}
