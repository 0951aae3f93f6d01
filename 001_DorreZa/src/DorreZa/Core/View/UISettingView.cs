/*
 * Holds the widgets of the settings screen and exposes them to a controller. Setters attach click
 * callbacks, and getters read the password and gateway inputs. The status methods switch between
 * the password and gateway tabs, and inside the gateway tab between its add and delete panes. The
 * gateway list is built from server data under itemRoot, and each created row is appended to a
 * caller-owned list that Destroy later walks to remove them. The screen keeps no state of its own
 * beyond its widgets.
 */
using UnityEngine;
using System.Collections.Generic;
using DorreZa.Net;

namespace DorreZa.Core.View
{ 
	public class UISettingView : MonoBehaviour 
	{
		[SerializeField]
		private GameObject backButton;//返回按钮
		[SerializeField]
		private GameObject modifyObj;//修改枚码对象
		[SerializeField]
		private GameObject gatewayObj;//网关设置对象
		[SerializeField]
		private UIToggle tabButton1;//tab按钮1
		[SerializeField]
		private UIToggle tabButton2;//tab按钮2
		[SerializeField]
		private UIButton logoutButton;//退出登录按钮
		[SerializeField]
		private UIButton modifyButton;//修改密码确定按钮	
		[SerializeField]
		private UIInput oldPassword;//旧密码
		[SerializeField]
		private UIInput newPassword;//新密码
		[SerializeField]
		private UIInput againPassword;//重复密码
		[SerializeField]
		private UIInput gatewayId;//网关id
		[SerializeField]
		private UIInput gatewayPassword;//网关密码
		[SerializeField]
		private UIInput gatewayName;//场景名
		[SerializeField]
		private UIButton gatewayAddButton;//添加网关按钮
		[SerializeField]
		private UIButton gatewayDeleteButton;//删除网关按钮
		[SerializeField]
		private UIToggle gatewayTabButton1;//添加按钮
		[SerializeField]
		private UIToggle gatewayTabButton2;//删除按钮
		[SerializeField]
		private GameObject gateAddObj;
		[SerializeField]
		private GameObject gateDeleteObj;
		[SerializeField]
		private UILabel gatetabLabel1;
		[SerializeField]
		private UILabel gatetabLabel2;
		[SerializeField]
		private UIGrid itemRoot;//存放item的位置
		[SerializeField]
		private UIButton autoGatewaypasswordButton;//自动生成密钥
		[SerializeField]
		private UIButton qrcodeButton;//二维码扫描按钮
		[SerializeField]
		private GameObject qrcodeMask;//二维码时的遮罩

		public void SetBackButtonOnClick(UIEventListener.VoidDelegate callback)//返回按钮
		{
			UIEventListener.Get(backButton.gameObject).onClick=callback;
		}

		/// <summary>
		/// Indexes other than 1 and 2 are ignored, here and in the other index-based methods.
		/// </summary>
		public void SetTabButtonOnClick(int index,UIEventListener.VoidDelegate callback)//tab按钮
		{
			switch (index) 
			{
			case 1:
				UIEventListener.Get(tabButton1.gameObject).onClick=callback;
				break;
			case 2:
				UIEventListener.Get(tabButton2.gameObject).onClick=callback;
				break;
			}
		}
		/// <summary>
		/// Only the chosen tab's toggle is written; the other tab's toggle is not set here.
		/// </summary>
		public void SetTabStatus(int index)
		{
			switch (index) 
			{
			case 1:
				gatewayObj.SetActive(false);
				modifyObj.SetActive(true);
				tabButton1.value = true;
				break;
			case 2:
				modifyObj.SetActive(false);
				gatewayObj.SetActive(true);
				tabButton2.value = true;
				break;
			}
		}
		public void SetGatewayTabButtonOnClick(int index,UIEventListener.VoidDelegate callback)//修改网关模式按钮
		{
			switch (index) 
			{
			case 1:
				UIEventListener.Get(gatewayTabButton1.gameObject).onClick=callback;
				break;
			case 2:
				UIEventListener.Get(gatewayTabButton2.gameObject).onClick=callback;
				break;
			}
		}
		/// <summary>
		/// Mirrors SetTabStatus for the add and delete panes, and also recolours the two tab
		/// labels.
		/// </summary>
		public void SetGatewayTabStatus(int index)
		{
			switch (index) 
			{
			case 1:
				gateDeleteObj.SetActive (false);
				gateAddObj.SetActive (true);
				gatewayTabButton1.value = true;
				// The selected label is tinted with 234, 222, 133 on a 0 to 255 scale, and the
				// other label is set to black.
				this.gatetabLabel1.color = new Color(234f/255f,222f/255f,133f/255);
				this.gatetabLabel2.color = new Color(0, 0, 0);
				break;
			case 2:
				gateAddObj.SetActive (false);
				gateDeleteObj.SetActive (true);
				gatewayTabButton2.value = true;
				this.gatetabLabel2.color = new Color(234f/255f,222f/255f,133f/255);
				this.gatetabLabel1.color = new Color(0, 0, 0);
				break;
			}
		}
		public void SetLogoutButtonOnClick(UIEventListener.VoidDelegate callback)//退出登录
		{
			UIEventListener.Get(logoutButton.gameObject).onClick=callback;
		}
		public void SetModifyButtonOnClick(UIEventListener.VoidDelegate callback)//修改密码确定按钮
		{
			UIEventListener.Get(modifyButton.gameObject).onClick=callback;
		}
		public void SetGatewayAddButtonOnClick(UIEventListener.VoidDelegate callback)//添加网关按钮
		{
			UIEventListener.Get(gatewayAddButton.gameObject).onClick=callback;
		}
		public void SetGatewayDeleteButtonOnClick(UIEventListener.VoidDelegate callback)//删除网关按钮
		{
			UIEventListener.Get(gatewayDeleteButton.gameObject).onClick=callback;
		}
		public void SetAutoGatewaypasswordButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(autoGatewaypasswordButton.gameObject).onClick=callback;
		}
		public void SetQRCodeButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(qrcodeButton.gameObject).onClick=callback;
		}
		/// <summary>
		/// The getters return the raw input text with no trimming or checks; only GetGatewayId
		/// changes the text it returns.
		/// </summary>
		public string GetOldPassword()//得到旧密码
		{
			return oldPassword.value;
		}
		public string GetNewPassword()//得到新密码
		{
			return newPassword.value;
		}
		public string GetAgainPassword()//得知重复密码
		{
			return againPassword.value;
		}
		public void SetGatewayId(string text)//设置网关id
		{
			gatewayId.value=text;
		}
		public string GetGatewayId()//获得网关id
		{
			// Upper-cased, so an id typed in lower case reads the same as one typed in upper case.
			return gatewayId.value.ToUpper();
		}
		public string GetGatewayPassword()//获得网关密码
		{
			return gatewayPassword.value ;
		}
		public string GetGatewayName()//获得输入的场景名
		{
			return gatewayName.value;
		}
		public void SetModifyNull()//清空密码设置 
		{
			oldPassword.value = string.Empty;
			newPassword.value = string.Empty;
			againPassword.value = string.Empty;
		}
		public void SetGatewayNull()//清空网关设置输入框
		{
			gatewayId.value = string.Empty;
			gatewayPassword.value = string.Empty;
			gatewayName.value = string.Empty;
		}
		public void SetGatewayPassword(string text)//设置网关密钥
		{
			gatewayPassword.value = text;
		}
		/// <summary>
		/// Adds rows on top of any rows already there, so a refresh needs Destroy with the same
		/// list first. Null data adds nothing.
		/// </summary>
		public void UpdateGateList(List<GatewayList> data,List<GameObject> deleteObjs,UIEventListener.VoidDelegate callback)//网关列表数据更新
		{
			if(data!=null)
			{
				for(int i=0;i<data.Count;i++)
				{
					// The prefab is loaded from Resources once per row. Each row is named after
					// its index and gets its device id as its click parameter.
					GameObject go = NGUITools.AddChild(itemRoot.gameObject,Resources.Load<GameObject>("Prefab/UI/Setting/GatewayItem"));
					UIGatewayItem item=go.GetComponent<UIGatewayItem>();
					item.SetItemOnClick(callback,data[i].deviceId);
					go.name=i.ToString();
					deleteObjs.Add(go);
					item.UpdateItem(data[i].houseName,data[i].deviceName,data[i].deviceId);
				}
				// Asks the grid to lay out the new rows on its next update.
				this.itemRoot.repositionNow =true;
			}
		}
		/// <summary>
		/// Destroys every row in the caller's list, then clears the list so it can be reused by the
		/// next UpdateGateList call.
		/// </summary>
		public void Destroy(List<GameObject> deleteObjs)
		{
			for(	int i=0;i<deleteObjs.Count;i++)
			{
				GameObject.Destroy(deleteObjs[i]);
			}
			deleteObjs.Clear();
		}
		/// <summary>
		/// Hides or shows the delete button itself, separately from the delete pane.
		/// </summary>
		public void SetDeleteGatewayButtonActive(bool active)
		{
			gatewayDeleteButton.gameObject.SetActive(active);
		}
		public void SetQrCodeMask(bool isShow)
		{
			qrcodeMask.SetActive(isShow);
		}
    }
}
