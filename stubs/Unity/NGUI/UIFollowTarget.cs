// Stand-in for UIFollowTarget (NGUI store asset, as the program extends it with startFollow and h): once following, keeps its
// UI object over a point h units above the 3D target, projecting it through the main camera to the screen and back out through
// the UI camera each frame.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    public Transform target { get; set; }
    public bool startFollow;
    public float h;

    void LateUpdate()
    {
        if (!startFollow || target == null)
            return;
        Camera gameCamera = Camera.main;
        Camera uiCamera = UICamera.mainCamera;
        if (gameCamera == null || uiCamera == null)
            return;
        Vector3 screen = gameCamera.WorldToScreenPoint(target.position + Vector3.up * h);
        transform.position = uiCamera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
        Vector3 local = transform.localPosition;
        local.z = 0f;
        transform.localPosition = local;
    }
}
