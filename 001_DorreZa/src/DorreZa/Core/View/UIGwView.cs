/*
 * Drives an NGUI panel that lists gateways and the devices under the chosen one. Callers pass
 * device data together with a parallel list of UIDeviceButton, and the filter and update methods
 * pair data[i] with buttonList[i] by position. Both lists must therefore keep the order in which
 * UpdateDevice created them. UpdateDevice also records each button in a private list, and every
 * frame the summed counts from that list set the insert button's label and visibility. Tab type
 * and the offline toggle decide which buttons are active, and a search then narrows that set
 * further.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using DorreZa.Message;
using DorreZa.Net;

namespace DorreZa.Core.View
{
	public class UIGwView : MonoBehaviour
	{
		[SerializeField] UIButton serchButton;//搜索按钮
		[SerializeField] UIInput serchLabel;//搜索输入框
		[SerializeField] UIScrollView tSv;//页签scrollview
		[SerializeField] UIScrollView dSv;//设备scrollview
		[SerializeField] UIGrid tRoot;//页签grid
		[SerializeField] UIGrid dRoot;//设备grid
		[SerializeField] GameObject tSelect;//页签选框
		[SerializeField] UIButton insertButton;//规划按钮
		[SerializeField] UILabel insertLabel;//规划按钮的label标签
		[SerializeField] GameObject gwListObj;//网关列表节点
		[SerializeField] UIButton updateButton;//刷新设备按钮
		[SerializeField] UIButton addDeviceButton;//添加新设备按钮
		[SerializeField] UIToggle lixianDeviceButton;//离线设备按钮
		[SerializeField] UIPopupList currentGw;//popList
		[SerializeField] UIGrid gwRoot;//当前网关网关列表设备Item
		[SerializeField] UILabel gwLabel;//当前网关文本
		[SerializeField] UIToggle[] toggleButtons;//页签按钮
		[SerializeField] UIPanel dPanel;//设备节点panel控件

		/// <summary>
		/// Every button UpdateDevice creates. Nothing in this class removes entries, so repeated
		/// UpdateDevice calls keep adding to the insert total.
		/// </summary>
		List<UIDeviceButton> buttons = new List<UIDeviceButton>();
		/// <summary>
		/// isOnDrag is true while the device list is dragged or coasting. myDrag is only ever set
		/// to true in this class.
		/// </summary>
		public bool isOnDrag;
		public bool myDrag;
		/// <summary>
		/// Mirrors whether the left mouse button is held, refreshed once per frame in Update.
		/// </summary>
		public bool OnPress;
		void Update()
		{
			// The scroll view delegates are assigned, not added, so reassigning them each frame
			// does not stack handlers.
			UpdateDragState();
			SetInsert(UpdateInsertText());
			if(Input.GetMouseButton(0))
			{
				OnPress = true;
			}
			else
			{
				OnPress = false;
			}
		}


		/// <summary>
		/// 获取离线按钮的状态
		/// </summary>
		/// <returns><c>true</c>, if toggle was ison, <c>false</c> otherwise.</returns>
		private bool GetlixianDeviceButtonStatus()
		{
			return lixianDeviceButton.value;
		}

		/// <summary>
		/// 设置insert按钮显隐
		/// </summary>
		/// <param name="count"></param>
		void SetInsert(int count)
		{
			insertLabel.text = string.Format("添加项目({0})", count.ToString());
			// A total of 3 shows "添加项目(3)" together with the button; a total of zero or less hides
			// it.
			if(count <= 0)
			{
				insertButton.gameObject.SetActive(false);
			}
			else
			{
				insertButton.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// 更新insert按钮上的文字
		/// </summary>
		/// <returns>The insert text.</returns>
		int UpdateInsertText()
		{
			int count = 0;
			for(int i = 0; i < buttons.Count; i++)
			{
				// The total is the plain sum of GetCount over every created button, hidden ones
				// included.
				count += buttons[i].GetCount();
			}
			return count;
		}

		/// <summary>
		/// 更新网关列表
		/// </summary>
		public void UpdateGwList(List<GatewayList> data, UIEventListener.VoidDelegate CallBack)
		{
			gwListObj.SetActive(true);
			gwLabel.text = "当前网关:未选择";
			// Items are appended without clearing gwRoot, so a second call adds a second set. Each
			// item is named by its index and passes its deviceId to the callback.
			for(int i = 0; i < data.Count; i++)
			{
				GameObject obj = NGUITools.AddChild(gwRoot.gameObject, Resources.Load<GameObject>("Prefab/UI/Scene/GwItem"));
				obj.name = i.ToString();
				var script = obj.GetComponent<UIGwItem>();
				script.SetText(data[i].deviceId);
				script.SetItemOnClick(CallBack, data[i].deviceId);
			}
			// repositionNow lets the grid lay out the new children on its next update rather than
			// immediately.
			gwRoot.repositionNow = true;
		}

		/// <summary>
		/// 关闭网关列表节点
		/// </summary>
		public void CloseGwList(List<GatewayList> gwIds, string currentGwID)
		{
			gwListObj.SetActive(false);
			gwLabel.text = "当前网关:";
			for(int j = 0; j < gwIds.Count; j++)
			{
				// Ids are appended to the popup's existing items. The value is set after them so
				// the current gateway can be among the choices.
				currentGw.items.Add(gwIds[j].deviceId);
			}
			currentGw.value = currentGwID;
			currentGw.gameObject.SetActive(true);
		}

		/// <summary>
		/// 设置tab按钮点击事件
		/// </summary>
		/// <param name="index">Index.</param>
		public void SetTabButtonOnClick(int index, UIEventListener.VoidDelegate callback)
		{
			// Assigning onClick replaces any earlier handler on that toggle; index must be inside
			// toggleButtons.
			UIEventListener.Get(toggleButtons[index].gameObject).onClick = callback;
		}

		/// <summary>
		/// 设置离线按钮onclick事件
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void SetLixianDeviceButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(lixianDeviceButton.gameObject).onClick = callback;
		}

		public void SetPopupListButton(EventDelegate.Callback callback)
		{
			EventDelegate.Add(currentGw.onChange, callback);
		}

		/// <summary>
		/// 获取当前popupList选中的值
		/// </summary>
		/// <returns>The popup label.</returns>
		public string GetPopupLabel()
		{
			return currentGw.value;
		}

		/// <summary>
		/// 异步更新设备节点
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="buttonList">Button list.</param>
		/// <param name="type">Type.</param>
		public void OnClickTabButton(List<Device_childs> data, List<UIDeviceButton> buttonList, int type)
		{
			//获取离线按钮的状态
			bool flag = GetlixianDeviceButtonStatus();
			// A type of 0 shows every type; any other value shows only devices whose type equals
			// it. With the offline toggle on, status is ignored; with it off, only devices with
			// status "1" can show. For type 2 with the toggle off, a type 2 device with status "0"
			// is hidden and one with status "1" is shown.
			for(int i = 0; i < data.Count; i++)
			{
				//如果选中离线按钮
				if(flag)
				{
					//显示所有设备
					if(type == 0)
					{
						buttonList[i].gameObject.SetActive(true);
					}
					//显示特定的设备
					else
					{
						//隐藏其他的设备
						if(data[i].type != type)
						{
							buttonList[i].gameObject.SetActive(false);
						}
						else
						{
							buttonList[i].gameObject.SetActive(true);
						}
					}
				}
				//如果没有选中离线按钮
				else
				{
					//隐藏离线的设备
					if(data[i].status != "1")
					{
						buttonList[i].gameObject.SetActive(false);
					}
					//显示在线的设备
					else
					{
						//显示所有设备
						if(type == 0)
						{
							buttonList[i].gameObject.SetActive(true);
						}
						//显示特定设备
						else
						{
							//隐藏其他的设备
							if(data[i].type != type)
							{
								buttonList[i].gameObject.SetActive(false);
							}
							else
							{
								buttonList[i].gameObject.SetActive(true);
							}
						}
					}
				}
			}

			//刷新dGrid节点
			dRoot.Reposition();
			//重置scrollview的位置
			dSv.ResetPosition();
		}

		/// <summary>
		/// 异步更新设备节点
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="buttonList">Button list.</param>
		public void OnClickTabButton(List<Device_childs> data, List<UIDeviceButton> buttonList)
		{
			bool flag = GetlixianDeviceButtonStatus();
			int index = 0;
			//获取当前那个tab页签处于选中状态
			for(int i = 0; i < toggleButtons.Length; i++)
			{
				if(toggleButtons[i].value)
				{
					index = i;
				}
			}

			for(int i = 0; i < data.Count; i++)
			{
				//如果选中离线按钮
				if(flag)
				{
					//显示所有设备
					if(index == 0)
					{
						buttonList[i].gameObject.SetActive(true);
					}
					//显示特定的设备
					else
					{
						//隐藏其他的设备
						if(data[i].type != index)
						{
							buttonList[i].gameObject.SetActive(false);
						}
						else
						{
							buttonList[i].gameObject.SetActive(true);
						}
					}
				}
				//如果没有选中离线按钮
				else
				{
					//隐藏离线的设备
					if(data[i].status != "1")
					{
						buttonList[i].gameObject.SetActive(false);
					}
					//显示在线的设备
					else
					{
						//显示所有设备
						if(index == 0)
						{
							buttonList[i].gameObject.SetActive(true);
						}
						//显示特定设备
						else
						{
							//隐藏其他的设备
							if(data[i].type != index)
							{
								buttonList[i].gameObject.SetActive(false);
							}
							else
							{
								buttonList[i].gameObject.SetActive(true);
							}
						}
					}
				}
			}

			dRoot.Reposition();
			dSv.ResetPosition();
		}

		/// <summary>
		/// 更新网关下的设备列表
		/// </summary>
		/// <param name="data">Data.</param>
		public void UpdateDevice(DeviceData data, UIEventListener.BoolDelegate CallBack, List<UIDeviceButton> deviceObjs, UIEventListener.VoidDelegate CallBack1)
		{
			// A null or empty device_childs list leaves the grid untouched.
			if(data.device_childs != null)
			{
				if(data.device_childs.Count > 0)
				{
					for(int i = 0; i < data.device_childs.Count; i++)
					{
						// Each button comes from the DeviceButton prefab and is named by its index
						// in device_childs.
						GameObject obj = NGUITools.AddChild(dRoot.gameObject, Resources.Load<GameObject>("Prefab/UI/Scene/DeviceButton"));
						obj.name = i.ToString();
						var script = obj.GetComponent<UIDeviceButton>();

						var id = data.device_childs[i].device_childId;
						var deviceName = data.device_childs[i].deviceName;
						var status = data.device_childs[i].status;
						// The icon name comes from deviceType, so deviceType 12 gives "UI_12".
						// When no texture is found, it falls back to "UI_000".
						Texture2D iTex = LoadModelImageResources.GetTexture(string.Format("UI_{0}",data.device_childs[i].deviceType));
						if(iTex == null) iTex = LoadModelImageResources.GetTexture("UI_000");
						script.UpdateFurniture(deviceName, status, iTex);
						script.SetItemOnPress(CallBack, id);
						script.SetFindDeviceButton(CallBack1, id);
						// Adding the button to both lists ties it to the caller's positional
						// updates and to the per-frame insert count.
						deviceObjs.Add(script);
						buttons.Add(script);
					}
					dRoot.repositionNow = true;
				}
			}
		}

		/// <summary>
		/// 更新设备在线状态的贴图
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="buttonList">Button list.</param>
		public void UpdateMqttStatus(DeviceData data, List<UIDeviceButton> buttonList)
		{
			if(data.device_childs != null)
			{
				if(data.device_childs.Count > 0)
				{
					// Statuses are copied by position, so buttonList must hold at least as many
					// buttons as device_childs, in the same order.
					for(int i = 0; i < data.device_childs.Count; i++)
					{
						var status = data.device_childs[i].status;
						buttonList[i].UpdateMqttStatus(status);
					}
				}
			}
		}

		/// <summary>
		/// 设置设备名称
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="buttonList">Button list.</param>
		public void UpdateMqttName(DeviceData data, List<UIDeviceButton> buttonList)
		{
			if(data.device_childs != null)
			{
				if(data.device_childs.Count > 0)
				{
					for(int i = 0; i < data.device_childs.Count; i++)
					{
						var name = data.device_childs[i].deviceName;
						buttonList[i].UpdateMqttName(name);
					}
				}
			}
		}

		/// <summary>
		/// 设备按钮是否有效，同时更新设备选中的状态
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="buttonList">Button list.</param>
		/// <param name="deviceIds">Device identifiers.</param>
		public void UpdateDeviceEnable(DeviceData data, List<UIDeviceButton> buttonList, List<string> deviceIds)
		{
			if(data.device_childs != null)
			{
				if(data.device_childs.Count > 0)
				{
					for(int i = 0; i < data.device_childs.Count; i++)
					{
						var status = data.device_childs[i].status;
						// Only the exact string "1" counts as online.
						bool isOnLine = status == "1" ? true : false;
						bool flag = false;
						// A device is enabled when its id appears in deviceIds. With deviceIds
						// ["a", "c"], device "b" is disabled and "c" is enabled.
						for(int j = 0; j < deviceIds.Count; j++)
						{
							if(data.device_childs[i].device_childId.Equals(deviceIds[j]))
							{
								buttonList[i].ButtonEnable(true, isOnLine);
								flag = true;
								break;
							}
						}
						if(!flag)
						{
							buttonList[i].ButtonEnable(false, isOnLine);
						}
					}
				}
			}
		}

		/// <summary>
		/// 选中tab页签，显示选框
		/// </summary>
		/// <param name="go">Go.</param>
		public void SelectToggleKuang(GameObject go)
		{
			// Moving tSelect under the chosen tab and zeroing its local position centers the frame
			// on that tab. Every device button's toggle is then reset.
			tSelect.transform.parent = go.transform;
			tSelect.transform.localPosition = Vector3.zero;
			for(int i = 0; i < buttons.Count; i++)
			{
				buttons[i].InitToggle();
			}
		}

		/// <summary>
		/// 刷新设备列表按钮
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void SetUpdateButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(updateButton.gameObject).onClick = callback;
		}

		/// <summary>
		/// Hiding by alpha keeps the device panel's objects active, so the grid layout and button
		/// state survive.
		/// </summary>
		public void PanelAlpha(bool show)
		{
			if(show)
			{
				dPanel.alpha = 1.0f;
			}
			else
			{
				dPanel.alpha = 0f;
			}
		}

		/// <summary>
		/// 设备列表打开状态
		/// </summary>
		public void UpdateDragState()
		{
			dSv.onDragStarted = () =>
			{
				isOnDrag = true;
				myDrag = true;
			};

			// Momentum after a release still counts as dragging until the list stops or the drag
			// finishes.
			dSv.onMomentumMove = () =>
			{
				isOnDrag = true;
				myDrag = true;
			};

			dSv.onStoppedMoving = () =>
			{
				isOnDrag = false;
			};
			dSv.onDragFinished = () =>
			{
				isOnDrag = false;
			};
		}

		/// <summary>
		/// 开始规划按钮点击事件
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void SetInsertButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(insertButton.gameObject).onClick = callback;
		}

		/// <summary>
		/// 初始化规划按钮
		/// </summary>
		public void InitInsert()
		{
			// The next Update shows the button again whenever the summed count is above zero.
			insertButton.gameObject.SetActive(false);
		}

		/// <summary>
		/// 设置搜索按钮点击事件
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void SetSerchButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(serchButton.gameObject).onClick = callback;
		}

		/// <summary>
		/// 获取输入框内容
		/// </summary>
		/// <returns>The serch text.</returns>
		public string GetSerchText()
		{
			return serchLabel.value;
		}

		/// <summary>
		/// 搜索设备
		/// </summary>
		/// <param name="dataList">Data list.</param>
		/// <param name="buttonList">Button list.</param>
		public void SerchDataList(List<Device_childs> dataList, List<UIDeviceButton> buttonList)
		{
			var serchString = serchLabel.value;
			if(string.IsNullOrEmpty(serchString))
			{
				// An empty query reactivates every button, which also drops any tab or offline
				// filter.
				InitButton(buttonList);
			}
			else
			{
				for(int i = 0; i < dataList.Count; i++)
				{
					// Visibility before the search is read first, because the loop below may
					// deactivate the button.
					bool visible = buttonList[i].gameObject.activeSelf;
					// Matching works per character: a name stays if any single character of the
					// query, in lower or upper case, occurs in it. The query "xb" keeps "bath"
					// through 'b', while "lamp" is hidden.
					for(int j = 0; j < serchString.Length; j++)
					{
						string serch = serchString[j].ToString();
						// A device with no name is always hidden by a non-empty query.
						if(string.IsNullOrEmpty(dataList[i].deviceName))
						{
							buttonList[i].gameObject.SetActive(false);
							break;
						}
						else
						{
							if(dataList[i].deviceName.Contains(serch.ToLower()) || dataList[i].deviceName.Contains(serch.ToUpper()))
							{
								// A match keeps the visibility the button had before the search. Search
								// therefore narrows the current tab filter instead of widening it.
								if(visible)
								{
									buttonList[i].gameObject.SetActive(true);
								}
								else
								{
									buttonList[i].gameObject.SetActive(false);
								}
								break;
							}
							else
							{
								buttonList[i].gameObject.SetActive(false);
							}
						}
					}
				}
				dRoot.Reposition();
				dSv.ResetPosition();
			}
		}

		/// <summary>
		/// 初始化设备列表
		/// </summary>
		/// <param name="buttonList">Button list.</param>
		public void InitButton(List<UIDeviceButton> buttonList)
		{
			// Activates every button in the list regardless of tab, status or search.
			for(int i = 0; i < buttonList.Count; i++)
			{
				buttonList[i].gameObject.SetActive(true);
			}
			dRoot.Reposition();
			dSv.ResetPosition();
		}

		/// <summary>
		/// 添加新设备按钮点击事件
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void SetAddDeviceButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(addDeviceButton.gameObject).onClick = callback;
		}

		/// <summary>
		/// 清空搜索内容
		/// </summary>
		public void SerchValueNull()
		{
			// Only the input text is cleared; buttons keep their filtered visibility until a
			// search or tab change runs.
			serchLabel.value = string.Empty;
		}
	}
}
