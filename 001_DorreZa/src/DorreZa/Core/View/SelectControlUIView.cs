/*
 * Lets the user pick one of two endpoints before opening the 3D control view for that endpoint.
 * Show copies the list, opens this full-screen view and hands the copy to UISelectControlUIView
 * with onClickButton as the click handler. A click sends the first or second entry to
 * Control3DView.Show, chosen by the clicked object's name, and then closes this view.
 */
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Character;
using DorreZa;
using DorreZa.Net;
using DorreZa.Message;

namespace DorreZa.Core.View
{
    public class SelectControlUIView:BaseView<SelectControlUIView>
    {
        private UISelectControlUIView mView;
        private CoroutineManager mCoroutineManager = new CoroutineManager();
        /// <summary>
        /// Private copy made in Show, so adding or removing items in the caller's list later does
        /// not change which entry a click picks.
        /// </summary>
        private List<Data> data;

        public SelectControlUIView()
            : base()
        {

        }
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
            get { return false; }
        }

        public override string url
        {
            get { return "Prefab/UI/3DControl/SelectControlUIView"; }
        }

        public override string viewName
        {
            get { return "SelectControlUIView"; }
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

        protected override void Init()
        {
            ClientLogger.Info(" ==>" + gameObject.name + " Init");
            mView = gameObject.GetComponent<UISelectControlUIView>();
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

        public void Show(List<Data> _data)
        {
            data = new List<Data>(_data);

            //显示自己
            OpenView();

            // One icon is drawn per entry, and each icon's click is routed to onClickButton.
            mView.UpdateUI(data, onClickButton);
        }

        public void onClickButton(GameObject go)
        {
            string keyName = go.name;

            switch (keyName)
            {
                case "Button1":
                    // Button1 needs at least one entry and Button2 at least two; a missing index
                    // throws ArgumentOutOfRangeException.
                    Singleton<Control3DView>.Instance.Show(data[0]);
                    break;
                case "Button2":
                    Singleton<Control3DView>.Instance.Show(data[1]);
                    break;
            }
            // Closes for any clicked name, including one not matched above.
            CloseView(true);
        }
    }
}
