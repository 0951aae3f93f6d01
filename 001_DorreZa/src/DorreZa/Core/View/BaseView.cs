using UnityEngine;
using DorreZa.Net;

namespace DorreZa.Core.View
{
    /// <summary>
    /// Base of every view: a singleton controller over one UI object, the prefab at url, kept under ViewTree's layer
    /// object for layerType. The first OpenView creates the object, names it viewName and calls Init once; every open
    /// shows it and runs RegisterUpdateHandler and HandleAfterOpenView. CloseView runs HandleBeforeCloseView and
    /// CancelUpdateHandler, hides the object and destroys it when isDestroy, so the next open creates and inits it anew.
    /// Update is never called per frame; a view calls its own Update where it needs it.
    /// </summary>
    public abstract class BaseView<T> : Singleton<T>, IView where T : new()
    {
        private GameObject mGameObject;
        private bool mIsOpen;

        // 层级
        public abstract ViewLayer layerType { get; }

        // 层内的前后
        public virtual ViewZType zType
        {
            get { return ViewZType.NormalZ; }
        }

        // 是否是静态（切换场景时不关闭）
        public abstract bool IsStatic { get; }

        // 是否是全屏UI（打开时隐藏其他全屏UI）
        public abstract bool IsFullUI { get; }

        // 关闭时是否销毁
        public abstract bool isDestroy { get; }

        // UI预设路径
        public abstract string url { get; }

        public abstract string viewName { get; }

        public abstract bool isAssetbundle { get; }

        public abstract bool isLoadFromConfig { get; }

        public abstract ViewType viewType { get; }

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject != null ? mGameObject.transform : null; }
        }

        protected abstract void Init();

        protected abstract void HandleAfterOpenView();

        protected abstract void HandleBeforeCloseView();

        public abstract void RegisterUpdateHandler();

        public abstract void CancelUpdateHandler();

        public abstract void Update();

        /// <summary>
        /// Creates the view's object, hidden, if it does not exist.
        /// </summary>
        public override void SingletonCreate()
        {
            if (mGameObject == null)
            {
                Create();
                mGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Closes the view and destroys its object.
        /// </summary>
        public override void SingletonDestroy()
        {
            CloseView(false);
            if (mGameObject != null)
            {
                Destroy();
            }
        }

        public void OpenView()
        {
            // The object is gone when it was destroyed with a view it was put into.
            if (mGameObject == null)
            {
                mIsOpen = false;
                Create();
            }
            mIsOpen = true;
            mGameObject.SetActive(true);
            ViewTree.Instance.ShowView(this);
            RegisterUpdateHandler();
            HandleAfterOpenView();
        }

        /// <summary>
        /// Gives the view the data it shows before it is opened; views that show no data leave it.
        /// </summary>
        public virtual void OpenViewData(Data data)
        {
        }

        public void CloseView(bool showPrevFullUI = true)
        {
            if (!mIsOpen)
            {
                return;
            }
            mIsOpen = false;
            HandleBeforeCloseView();
            CancelUpdateHandler();
            if (mGameObject != null)
            {
                mGameObject.SetActive(false);
            }
            ViewTree.Instance.HideView(this, showPrevFullUI);
            if (isDestroy)
            {
                Destroy();
            }
        }

        public virtual void Destroy()
        {
            if (mGameObject != null)
            {
                Object.Destroy(mGameObject);
            }
            mGameObject = null;
            mIsOpen = false;
            ViewTree.Instance.RemoveView(this);
        }

        private void Create()
        {
            GameObject prefab = Resources.Load<GameObject>(url);
            mGameObject = Object.Instantiate(prefab, ViewTree.Instance.GetLayer(layerType));
            mGameObject.name = viewName;
            ViewTree.Instance.AddView(this);
            Init();
        }
    }
}
