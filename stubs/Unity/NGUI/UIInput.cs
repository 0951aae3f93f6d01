// Stand-in for UIInput (NGUI store asset): a text field holding its value and showing it on its label. Submitting (the OnSubmit
// message, as the keyboard's done key) runs onSubmit with UIInput.current set to this field. Like the fields of NGUI's prefabs,
// it takes touches through a collider of its own; a disabled collider makes it read-only.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public UILabel label;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            if (label != null)
                label.text = mValue;
        }
    }

    // The older name of value.
    public string text
    {
        get { return value; }
        set { this.value = value; }
    }

    // A field always has a label: the first one below it, else a new "Label" child.
    void Awake()
    {
        if (label == null)
            label = GetComponentInChildren<UILabel>(true);
        if (label == null)
        {
            GameObject go = new GameObject("Label");
            go.transform.SetParent(transform, false);
            go.layer = gameObject.layer;
            label = go.AddComponent<UILabel>();
        }
        if (mValue.Length > 0)
            label.text = mValue;
    }

    void OnSubmit()
    {
        if (!enabled || !NGUITools.TakesInput(gameObject))
            return;
        UIInput previous = current;
        current = this;
        EventDelegate.Execute(onSubmit);
        current = previous;
    }
}
