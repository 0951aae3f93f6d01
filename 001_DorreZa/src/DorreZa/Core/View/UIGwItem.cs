/*
 * Shows one gateway ID in a list entry and passes a name as the click parameter.
 */
using UnityEngine;

namespace DorreZa.Core.View
{
    public class UIGwItem : MonoBehaviour
    {
        [SerializeField]
        private UILabel gwId = null;    //网关ID

        public void SetItemOnClick(UIEventListener.VoidDelegate callback, string name)
        {
            UIEventListener.Get(gameObject).onClick = callback;
            UIEventListener.Get(gameObject).parameter = name;
        }

        public void SetText(string _gwId)
        {
            // The guard reads the component's own name property, not _gwId.
            if (name != null)
            {
                gwId.text = _gwId;
            }
        }
    }
}
