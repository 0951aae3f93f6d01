/*
 * Holds Inspector-assigned references to a bone Transform array, one SkinnedMeshRenderer and a
 * Renderer array. The two renderer fields are exposed through read-write properties. Start and
 * Update have empty bodies, so the component does nothing on its own.
 */
using UnityEngine;

public class MorphModel : MonoBehaviour
{
    [SerializeField]
    public Transform[] bones;

    [SerializeField]
    protected SkinnedMeshRenderer mrender;

    [SerializeField]
    protected Renderer[] mrenders;

    public SkinnedMeshRenderer mRender
    {
        get { return mrender; }
        set { mrender = value; }
    }

    public Renderer[] mRenders
    {
        get { return mrenders; }
        set { mrenders = value; }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
