// Stand-in for UIPopupList (NGUI store asset): a drop-down of text items. A click opens the list as a "Drop-down List" child
// holding one labelled object per item (named after it); clicking an item selects it and closes the list. A change of value
// runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mSelected;
    GameObject mList;

    public string value
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value)
                return;
            mSelected = value;
            EventDelegate.Execute(onChange);
        }
    }

    void OnClick()
    {
        if (!enabled || !NGUITools.TakesInput(gameObject))
            return;
        if (mList != null)
            Close();
        else
            Open();
    }

    void Open()
    {
        mList = new GameObject("Drop-down List");
        mList.transform.SetParent(transform, false);
        mList.layer = gameObject.layer;
        foreach (string item in items)
        {
            GameObject go = new GameObject(item);
            go.transform.SetParent(mList.transform, false);
            go.layer = gameObject.layer;
            go.AddComponent<UILabel>().text = item;
            UIEventListener listener = UIEventListener.Get(go);
            listener.parameter = item;
            listener.onClick = OnItemClick;
        }
    }

    void Close()
    {
        Destroy(mList);
        mList = null;
    }

    void OnItemClick(GameObject go)
    {
        string item = (string)UIEventListener.Get(go).parameter;
        Close();
        value = item;
    }
}
