/*
 * Wires one gateway tab's click to a callback carrying its page name.
 */
using UnityEngine;
namespace DorreZa.Core.View
{
    public class UIGwToggleButton : MonoBehaviour
    {
        public void SetItemOnClick(UIEventListener.VoidDelegate callback, string pageName)
        {
            UIEventListener.Get(gameObject).onClick = callback;
            UIEventListener.Get(gameObject).parameter = pageName;
        }
    }
}
