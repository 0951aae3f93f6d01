/*
 * Tweens the camera with iTween and, when the tween finishes, opens or closes the device control
 * views. Move can save the current position and rotation first. A later returning move then tweens
 * back to lastRotate and closes both views. A forward move hands its data list to AnimationEnd.
 */
using UnityEngine;
using System.Collections;
using DorreZa.Net;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DorreZa;
using DorreZa.Core.View;

public class CameraMove : MonoBehaviour
{

    public static CameraMove m_Instance;

    public Vector3 lastPos = new Vector3(3.259f, 5, -0.459f);

    public Vector3 lastRotate = new Vector3(-60, 0, 0);

    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {


    }


   
    public void Move(Vector3 start, Vector3 end, Vector3[] path,bool isRecord,bool isReturn,List<Data> dataList)
    {
        
        // Recording must happen on the forward move, before the tween starts; otherwise a later
        // return goes back to an older or default rotation.
        if (isRecord)
        {
            lastPos = gameObject.transform.position;
            lastRotate = gameObject.transform.eulerAngles;
        }
        Hashtable ht = new Hashtable();

        ht.Add("easeType", iTween.EaseType.easeOutQuint);
        if (isReturn)
        {
            ht.Add("rotation", lastRotate);
        }
        ht.Add("time", 0.5f);
        ht.Add("islocal", false);
        ht.Add("loopType", "none");
        if (isReturn)
        {
            // iTween calls these callbacks by name on the oncompletetarget object, so renaming
            // AnimationEnd or AnimationEndClose silently stops them from running.
            ht.Add("oncomplete", "AnimationEndClose");
        }
        else
        {
            ht.Add("oncomplete", "AnimationEnd");
            ht.Add("oncompleteparams", dataList);
        }

        ht.Add("oncompletetarget",gameObject);


        iTween.MoveTo(gameObject, ht);
    }

    void AnimationUpdate(bool f)
    {
        Debug.Log("update :" + f);
    }
    

    void AnimationStart(float f)
    {
        Debug.Log("start :" + f);
    }
    void AnimationEnd(List<Data> dataList)
    {
        if (dataList != null)
        {
            // One item opens the single control view. Two items set StopRay and open the selection
            // view. Any other count does nothing.
            if (dataList.Count == 1)
            {
                Control3DView.Instance.Show(dataList[0]);
            }
            else if (dataList.Count == 2)
            {
                Debug.LogWarning("StopRay = true");
                Make3D.m_Instance.StopRay=true;
                SelectControlUIView.Instance.Show(dataList);
            }
           
           
        }
      
    }
    void AnimationEndClose()
    {
        Control3DView.Instance.CloseIView();
        SelectControlUIView.Instance.CloseView(true);
    }
}
