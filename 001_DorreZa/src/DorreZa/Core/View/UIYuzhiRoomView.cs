/*
 * Builds the preset room screen from server data. CreateButtons makes one filter toggle per page
 * plus a leading toggle for all rooms, CreateRooms makes one tile per room, and OnClickRooms shows
 * only the chosen page's tiles. roomList keeps the tiles in creation order, which OnClickRooms
 * pairs index by index with the same data list.
 */
using System.Collections.Generic;
using UnityEngine;
using DorreZa;
using DorreZa.Message;
using DorreZa.Net;

namespace DorreZa.Core.View
{
	public class UIYuzhiRoomView:MonoBehaviour
	{
		[SerializeField]
		private UIGrid buttonRoot;
		[SerializeField]
		private UIGrid roomRoot;
		[SerializeField]
		private UIScrollView sv;
		[SerializeField]
		 List<UIYuZhiRoomItem> roomList = new List<UIYuZhiRoomItem>();

		public void CreateButtons(List<RT> data,List<UIHuXingButton> buttonList,UIEventListener.VoidDelegate callback)
		{
			if(data != null)
			{
				// Index 0 is the fixed first toggle and starts selected; later toggles take
				// data[i-1].PageName. Names are indices so a click can find its position in
				// buttonList.
				for (int i =0; i < data.Count+1; i++) {
					GameObject go = NGUITools.AddChild(buttonRoot.gameObject, Resources.Load<GameObject>("Prefab/UI/Room/Toggle"));
					UIHuXingButton item = go.GetComponent<UIHuXingButton>();
					buttonList.Add(item);
					go.name = i.ToString();
					if(i == 0)
					{
						item.SetButtonText("热门户型");
						item.SetItemOnClick(callback,"热门户型");
						item.SetUILabelColor(true);
					}else
					{
						item.SetButtonText(data[i-1].PageName);
						item.SetItemOnClick(callback,data[i-1].PageName);
						item.SetUILabelColor(false);
					}
				}
				buttonRoot.repositionNow = true;
			}
		}

		public void CreateRooms(List<PT> data,UIEventListener.VoidDelegate callback)
		{
			if(data != null)
			{
				if (data.Count == 0)
				{
					return;
				}
				for (int i =0; i < data.Count; i++) {
					GameObject go = NGUITools.AddChild(roomRoot.gameObject, Resources.Load<GameObject>("Prefab/UI/Room/YuZhiRoomItem"));
					UIYuZhiRoomItem item = go.GetComponent<UIYuZhiRoomItem>();
					roomList.Add(item);
					item.SetItemOnClick(callback,data[i].name);
					go.name = i.ToString();
					Texture2D tex = LoadModelImageResources.GetTexture(data[i].name);
					item.UpdateRoomData(data[i].name,tex);
				}
				roomRoot.repositionNow = true;
			}
		}

		public void OnClickRooms(List<PT> data,string name)
		{
			for (int i =0; i < data.Count; i++) {
				// The first toggle's label shows every tile; other labels show only tiles whose
				// PageName matches. Example: for pages A, B, A, the name A shows tiles 0 and 2.
				if(name == "热门户型")
				{
					roomList[i].gameObject.SetActive(true);
					continue;
				}
				if(data[i].PageName != name)
				{
					roomList[i].gameObject.SetActive(false);
				}else{
					roomList[i].gameObject.SetActive(true);
				}
			}
			// Reposition and scroll reset run after the visibility changes, so hidden tiles leave
			// no gaps.
			roomRoot.Reposition();
			sv.ResetPosition();
		}
	}
}
