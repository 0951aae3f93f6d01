/*
 * Tracks which page of the guide scroll view is showing, and lets the caller attach one click
 * handler to every close collider; the page number is recomputed on each panel clip move and read
 * through GetIndex.
 */
using UnityEngine;

namespace DorreZa.Core.View
{
    //用途：新手引导界面
    public class UIGuideView : MonoBehaviour
    {
        [SerializeField] private BoxCollider[] buttons;

        SpringPanel sPanel;
        int index = 1;

        [SerializeField]
        UIPanel panel;

        [SerializeField]
        UIScrollView scrollView;

        void Start()
        {
            panel.onClipMove = new UIPanel.OnClippingMoved(ChangeIndex);
            ChangeIndex(panel);
        }

        private void ChangeIndex(UIPanel panel)
        {
            // Pages are treated as 2048 units wide: -localPosition.x is truncated to int and then
            // integer-divided, so x = -4500 gives 4500 / 2048 = 2 and index 3.
            int x = (int)-scrollView.transform.localPosition.x / 2048;
            index = x + 1;
        }

        public void SetCloseButtonOnClick(UIEventListener.VoidDelegate callback)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                UIEventListener.Get(buttons[i].gameObject).onClick = callback;
            }
        }

        public int GetIndex()
        {
            return index;
        }
    }
}
