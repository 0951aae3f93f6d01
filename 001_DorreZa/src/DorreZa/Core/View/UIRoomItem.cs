/*
 * Displays one room entry. UpdateRoomData fills the name input and time label, then either shows a
 * built-in texture or downloads a preview image by URL in a coroutine, with a rotating sprite
 * showing meanwhile. PlayAni scales the item and sets isSelect once the tween ends.
 */
using UnityEngine;
using System.Collections;
using DorreZa.Message;

namespace DorreZa.Core.View
{
	public class UIRoomItem:MonoBehaviour
	{
		[SerializeField]
		private UIInput roomName;
		[SerializeField]
		private UILabel roomTime;
		[SerializeField]
		private UITexture roomTex;
		[SerializeField]
		private TweenScale tc;
		[SerializeField]
		private GameObject  rotateSprite;

		/// <summary>
		/// 0 for the blank placeholder item and 1 for a real room, as UICreateRoomView passes it.
		/// </summary>
		public int state;

		public bool isSelect;

		public void SetItemOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(gameObject).onClick = callback;
		}
		public void SetModifySceneNameButton(EventDelegate.Callback callback)
		{
			EventDelegate.Add(roomName.onSubmit,callback);
		}

		public string GetSceneName()
		{
			return roomName.value;
		}

		public void SetSceneName(string sceneName)
		{
			roomName.value = sceneName;
		}

		public void UpdateRoomData(int _state,string _roomName,string _roomTime,string _url)
		{
			state = _state;
			if(_roomName != null)
			{
				 // An empty name marks the placeholder, and its collider is turned off so the name
				 // can't be edited. A null name leaves the current one untouched.
				 if(_roomName.Equals(string.Empty))
				{
					roomName.value = _roomName;
					roomName.GetComponent<BoxCollider>().enabled = false;
				}else{
					roomName.value = _roomName;
				}
			}
	      if(_roomTime != null)
			roomTime.text = _roomTime;
			if(_url.Equals(string.Empty))
			{
				rotateSprite.SetActive(false);
				roomTex.type = UIBasicSprite.Type.Simple;
				roomTex.mainTexture = Resources.Load<Texture> ("Texture/CreateRoom");
			}else{
				rotateSprite.SetActive(true);
				roomTex.SetDimensions(600,450);
				roomTex.type = UIBasicSprite.Type.Sliced;
				LoadTex(_url);
			}
		}

		public void LoadTex(string url)
		{
			StartCoroutine(DownTex(url));
		}

		public IEnumerator DownTex(string url)
		{
			WWW www = new WWW (url);
			yield return	www;
			// Reachability is checked after the request ends; with no network, a fresh download of
			// the same URL is started.
			if(Application.internetReachability==NetworkReachability.NotReachable)
			{
				StartCoroutine(DownTex(url));
			} else{
				// Errors appear in a one-button popup whose button just closes it.
				if(!string.IsNullOrEmpty(www.error))
			    	Singleton<PopView>.Instance.ShowOneButton(www.error, "确定", callback);
				else if(www.isDone)
				{
					rotateSprite.SetActive(false);
					roomTex.mainTexture = www.texture;
				}
			}
			www.Dispose();
		}
		public void PlayAni(bool isTrue)
		{
			if(isTrue)
			{
				tc.Play(true);
				// isSelect changes only when the tween finishes, not at the call.
				tc.SetOnFinished(delegate {isSelect = true;});
			}else{
				tc.Play(false);
				tc.SetOnFinished(delegate {isSelect = false;});
			}
		}

		void callback()
	    {
			Singleton<PopView>.Instance.CloseView(true);
	    }
	}
}
