// Stand-in for UIRect (NGUI store asset): common base of widgets and panels; an alpha and the cached transform/object shortcuts.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }
}
