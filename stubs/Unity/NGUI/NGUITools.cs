// Stand-in for NGUITools (NGUI store asset): adding a prefab copy under a parent, finding a component up the hierarchy, and
// the input gate the widgets share (a disabled collider or button takes no touches, as the camera's raycast would miss it).
using UnityEngine;

public static class NGUITools
{
    // A copy of the prefab placed under the parent at its origin, unrotated, unscaled, on the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    // The first T on the object or one of its parents.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
            return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
                return comp;
        }
        return null;
    }

    internal static bool TakesInput(GameObject go)
    {
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled)
            return false;
        UIButton button = go.GetComponent<UIButton>();
        return button == null || button.isEnabled;
    }
}
