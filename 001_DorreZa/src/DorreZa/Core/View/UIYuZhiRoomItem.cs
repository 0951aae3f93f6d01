/*
 * Shows one preset room tile and passes its name as the click parameter. UpdateRoomData skips null
 * values and keeps the current content.
 */
using UnityEngine;

namespace DorreZa.Core.View
{
	public class UIYuZhiRoomItem:MonoBehaviour
	{
		[SerializeField]
		private UILabel roomName;
		[SerializeField]
		private UITexture roomTex;

		public void SetItemOnClick(UIEventListener.VoidDelegate callback,string name)
		{
			UIEventListener.Get(gameObject).onClick = callback;
			UIEventListener.Get(gameObject).parameter = name;
		}

		public void UpdateRoomData(string _roomName,Texture _tex)
		{
			if(_roomName !=null)
			{
				roomName.text = _roomName;
			}
			if(_tex != null)
			{
				roomTex.mainTexture= _tex;
			}
		}
	}
}
