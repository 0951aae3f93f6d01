/*
 * On trigger entry, this object is subtracted once from the entering object through a new
 * BooleanRT; the component is then disabled and this object is deactivated.
 */
using UnityEngine;

public class HoleItemCollider : MonoBehaviour
{
    public HoleItemCollider()
    {
    }
    // Use this for initialization
    void Start()
    {
    }
    void OnTriggerEnter(Collider other)
    {
        other.gameObject.AddComponent<BooleanRT>();
        BooleanRT boolTest = other.gameObject.GetComponent<BooleanRT>();
        boolTest.obj1 = other.transform;
        boolTest.obj2 = transform;
        boolTest.type = BooleanType.Subtract;
        boolTest.ExecuteOnClick();
        boolTest.enabled = false;
        gameObject.SetActive(false);
    }
}
