// Stand-in for UnityEngine.Camera (Unity engine): no rendering; projects between screen, viewport and world
// from the camera's transform (position, rotation), its lens settings and the Screen size.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = false;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        // The enabled camera on an active object tagged "MainCamera"; else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public float aspect
        {
            get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
        }

        // Half extents of the view at depth in front of the camera (perspective) or of the whole view (orthographic).
        private Vector2 HalfExtents(float depth)
        {
            float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5) * depth;
            return new Vector2(h * aspect, h);
        }

        private Vector3 CameraToWorld(Vector3 local)
        {
            return transform.position + transform.rotation * local;
        }

        private Vector3 WorldToCamera(Vector3 world)
        {
            return Quaternion.Inverse(transform.rotation) * (world - transform.position);
        }

        private static Vector2 ScreenToNdc(Vector3 p)
        {
            return new Vector2(2f * p.x / Screen.width - 1f, 2f * p.y / Screen.height - 1f);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 ndc = ScreenToNdc(position);
            Vector2 half = HalfExtents(position.z);
            return CameraToWorld(new Vector3(ndc.x * half.x, ndc.y * half.y, position.z));
        }

        // z of the result is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = WorldToCamera(position);
            Vector2 half = HalfExtents(local.z);
            float nx = half.x != 0f ? local.x / half.x : 0f;
            float ny = half.y != 0f ? local.y / half.y : 0f;
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        // From the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector2 ndc = ScreenToNdc(position);
            Vector2 half = HalfExtents(nearClipPlane);
            Vector3 near = CameraToWorld(new Vector3(ndc.x * half.x, ndc.y * half.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.rotation * Vector3.forward : near - transform.position;
            return new Ray(near, dir);
        }
    }
}
