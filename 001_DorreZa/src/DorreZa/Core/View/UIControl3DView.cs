/*
 * Reparents a given tab transform under the serialized panelRoot so it shows inside this panel.
 */
using UnityEngine;
using DorreZa.Character;

namespace DorreZa.Core.View
{
    public class UIControl3DView : MonoBehaviour
    {
        [SerializeField]
        GameObject panelRoot;

        public void InsertTab(Transform tab)
        {
            tab.transform.parent = panelRoot.transform;
        }
    }
}
