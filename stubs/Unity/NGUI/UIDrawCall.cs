// Stand-in for UIDrawCall (NGUI store asset): the clipping modes a panel can have, and a draw call's render queue.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        ConstrainButDontClip,
    }

    public int renderQueue;
}
