// Stand-in for UnityEngine.RectTransformUtility (Unity engine): screen point to a point in a RectTransform's own space. As in the
// UI stand-in's hit tests, a canvas's world x and y are screen pixels: the point is taken straight into the screen (along z) onto
// the rectangle's plane.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 normal = rect.rotation * Vector3.forward;
            if (Mathf.Abs(normal.z) < 1e-6f)
                return false;
            Vector3 onScreen = new Vector3(screenPoint.x, screenPoint.y, 0f);
            float along = Vector3.Dot(normal, rect.position - onScreen) / normal.z;
            localPoint = rect.InverseTransformPoint(onScreen + new Vector3(0f, 0f, along));
            return true;
        }
    }
}
