// Stand-in for UICenterOnChild (NGUI store asset): on the object holding a scroll view's items, springs the scroll view so a
// chosen child sits at the centre of the visible region (the clip offset), and remembers that child. After a drag it centres
// the child nearest to the centre.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    const float springStrength = 8f;

    GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    UIScrollView ScrollView()
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv != null)
            sv.centerOnChild = this;
        return sv;
    }

    void Start()
    {
        Recenter();
    }

    internal void Recenter()
    {
        UIScrollView sv = ScrollView();
        if (sv == null)
            return;
        UIPanel panel = sv.panel;
        Vector3 center = panel.cachedTransform.TransformPoint(panel.clipOffset);
        Transform closest = null;
        float min = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy)
                continue;
            float d = (t.position - center).sqrMagnitude;
            if (d < min)
            {
                min = d;
                closest = t;
            }
        }
        if (closest != null)
            CenterOn(closest);
    }

    public void CenterOn(Transform target)
    {
        UIScrollView sv = ScrollView();
        if (sv == null || target == null)
            return;
        UIPanel panel = sv.panel;
        Transform pt = panel.cachedTransform;
        Vector2 clip = panel.clipOffset;
        Vector3 offset = pt.InverseTransformPoint(target.position) - new Vector3(clip.x, clip.y, 0f);
        if (!sv.canMoveHorizontally)
            offset.x = 0f;
        if (!sv.canMoveVertically)
            offset.y = 0f;
        offset.z = 0f;
        mCenteredObject = target.gameObject;
        SpringPanel.Begin(panel.cachedGameObject, pt.localPosition - offset, springStrength);
    }
}
