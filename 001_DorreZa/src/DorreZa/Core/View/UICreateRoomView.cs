/*
 * Builds and tracks a scrolling strip of room items. UpdateItems instantiates one RoomItem prefab
 * per room plus a leading blank item, wires click and rename callbacks, and records each created
 * object in the caller's list so Destroy can remove them later. GetCeneterObj reports which item
 * counts as current: firstObj once after PlayFirstObjAni, the centered child otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorreZa.Core.View
{
	public class UICreateRoomView:MonoBehaviour
	{
		[SerializeField]
		private UIScrollView sv;
		[SerializeField]
		private UIGrid itemRoot;
		[SerializeField]
		private UICenterOnChild ceneterObj;
		[SerializeField]
		private UIButton delectButton;
		[SerializeField]
		private UIButton videoButton;
		[SerializeField]
		private UIButton copyButton;
		[SerializeField]
		private GameObject firstObj;
		[SerializeField]
		private bool isFirst;

		public void UpdateItems (List<DorreZa.Net.RoomList> data,UIEventListener.VoidDelegate callback,List<GameObject> objs,EventDelegate.Callback callback1)
		{
			// Loops Count+1 times: index 0 is a blank placeholder and index i maps to data[i-1].
			// With two rooms, items "0", "1" and "2" are made and firstObj ends on item "1"; with
			// none it stays on the placeholder.
			for (int i =0; i < data.Count+1; i++) {
				GameObject itemGo = NGUITools.AddChild(itemRoot.gameObject, Resources.Load<GameObject>("Prefab/UI/Room/RoomItem"));
				UIRoomItem item = itemGo.GetComponent<UIRoomItem>();
				item.SetItemOnClick(callback);
				item.SetModifySceneNameButton(callback1);
				itemGo.name = i.ToString();
				// The child input gets the same index name as its item.
				itemGo.GetComponentInChildren<UIInput>().name=i.ToString();
				objs.Add(itemGo);
				if(i==0)
				{
					item.UpdateRoomData(0,string.Empty,string.Empty,string.Empty);
					firstObj = itemGo;
				}else
				{
					if(i==1)
						firstObj = itemGo;
					item.UpdateRoomData(1,data[i-1].ScenesName,data[i-1].Time,data[i-1].MapUrl);
				}
				sv.ResetPosition();
				itemRoot.repositionNow = true;
			}
		}

		public void Destroy(List<GameObject> objs)
		{
			for (int i =0; i <objs.Count; i++) {
				Destroy(objs[i]);
			}
			objs.Clear();
		}

		public GameObject GetCeneterObj()
		{
			// One-shot: right after PlayFirstObjAni, the first room is returned before centering
			// decides.
			if(isFirst)
			{
				isFirst = false;
				 return firstObj;
			}
			return ceneterObj.centeredObject;
		}

		public void SetDelectButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(delectButton.gameObject).onClick = callback;
		}

		public void SetVideoButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(videoButton.gameObject).onClick = callback;
		}

		public void SetCopyButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(copyButton.gameObject).onClick = callback;
		}

		public void PlayFirstObjAni()
		{
			isFirst = true;
			firstObj.GetComponent<UIRoomItem>().PlayAni(true);
		}
	}
}
