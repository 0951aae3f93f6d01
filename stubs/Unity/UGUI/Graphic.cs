// Stand-in for UnityEngine.UI.Graphic (Unity UI): base of the UI widgets that draw on a canvas. Nothing is rendered; a graphic
// holds its colour, and when its vertices are marked dirty it rebuilds its mesh once before the frame ends (its rectangle as a quad,
// then every mesh effect on the object). The GraphicRaycaster hit-tests graphics by their RectTransform.
using UnityEngine;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        Color graphicColor = Color.white;
        bool verticesDirty = true;
        internal readonly VertexHelper mesh = new VertexHelper();

        public virtual Color color
        {
            get { return graphicColor; }
            set { graphicColor = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public virtual void SetVerticesDirty()
        {
            verticesDirty = true;
        }

        // The canvas rebuilds dirty graphics after the scripts' updates, before the frame is drawn.
        void LateUpdate()
        {
            if (!verticesDirty)
                return;
            verticesDirty = false;
            mesh.Clear();
            OnPopulateMesh(mesh);
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
                if (effect.enabled)
                    effect.ModifyMesh(mesh);
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin, 0f), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax, 0f), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax, 0f), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin, 0f), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }
}
