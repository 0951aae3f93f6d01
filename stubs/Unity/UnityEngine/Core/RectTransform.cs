// Stand-in for UnityEngine.RectTransform (Unity engine): a Transform laid out as a rectangle inside its parent's rectangle
// (anchors, pivot, anchored position, size delta). The local position follows from the anchors and the parent's rect; rect is
// the rectangle the UI hit tests use.

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        Vector2 pivotValue = new Vector2(0.5f, 0.5f);
        Vector2 sizeDeltaValue = new Vector2(100f, 100f);
        Vector2 anchoredPos = Vector2.zero;

        public Vector2 anchoredPosition
        {
            get { return anchoredPos; }
            set { anchoredPos = value; }
        }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        public Vector2 anchorMin
        {
            get { return anchorMinValue; }
            set { anchorMinValue = value; }
        }

        public Vector2 anchorMax
        {
            get { return anchorMaxValue; }
            set { anchorMaxValue = value; }
        }

        RectTransform ParentRect()
        {
            return parent as RectTransform;
        }

        // Size: the anchors' share of the parent's size plus sizeDelta.
        Vector2 Size()
        {
            RectTransform p = ParentRect();
            Vector2 parentSize = p != null ? p.Size() : Vector2.zero;
            return new Vector2(parentSize.x * (anchorMaxValue.x - anchorMinValue.x) + sizeDeltaValue.x,
                parentSize.y * (anchorMaxValue.y - anchorMinValue.y) + sizeDeltaValue.y);
        }

        // The rectangle in this transform's own space, the pivot at the origin.
        public Rect rect
        {
            get
            {
                Vector2 size = Size();
                return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
            }
        }

        // Where anchoredPosition is measured from, in the parent's space: the anchors' point chosen by the pivot.
        Vector2 AnchorReference()
        {
            RectTransform p = ParentRect();
            if (p == null)
                return Vector2.zero;
            Rect pr = p.rect;
            return new Vector2(pr.x + pr.width * (anchorMinValue.x + (anchorMaxValue.x - anchorMinValue.x) * pivotValue.x),
                pr.y + pr.height * (anchorMinValue.y + (anchorMaxValue.y - anchorMinValue.y) * pivotValue.y));
        }

        public override Vector3 localPosition
        {
            get
            {
                Vector2 r = AnchorReference();
                return new Vector3(r.x + anchoredPos.x, r.y + anchoredPos.y, localPos.z);
            }
            set
            {
                Vector2 r = AnchorReference();
                anchoredPos = new Vector2(value.x - r.x, value.y - r.y);
                localPos = new Vector3(0f, 0f, value.z);
            }
        }
    }
}
