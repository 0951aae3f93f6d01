/*
 * Places furniture and device items on a 2D floor plan and turns the plan into saved data or input
 * for the 3D view. Items are GameObjects in ItemDic, keyed by the number in their name. Walls are
 * VectorLines in lineDic, and each wall key yields the names of its two end points, which are
 * looked up in pointDic. UpdateItem copies each item's stored data onto its UI image, and
 * SaveEveryDataString calls it before it reads all three dictionaries into an EveryData whose
 * furniture is sorted by sibling index. Save3D_Data divides plan values by 100 and writes walls,
 * items and mesh outlines into the static LineTools lists. The other helpers pick a start spot for
 * a new item, find the nearest wall edge to a point, and show rulers from an item's sides to the
 * walls.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Vectrosity;
using DorreZa.Core.View;
using DorreZa.Message;
using DorreZa.Net;
using MiniJSON;
using DorreZa.Core;

public partial class Make2D : MonoBehaviour {

	public enum MState
	{
		Stand,
		Draw,
		Editor,
		Delete,
		EditorDragPoint,
		EditorDragLine,
		None
	}
	public enum WallState
	{
		Wall_Stand,
		Wall_Draw,
		Wall_Create,
		Wall_Delete,
		Wall_Editor,
		Wall_EditorDragPoint,
		Wall_EditorDragLine,
		None
	}
	/// <summary>
	/// SetFurnitureDrag sets the mode to Furniture when an item is picked up.
	/// </summary>
	public enum DrawType
	{
		Rect,
		Wall,
		Door,
		None,
		SetScale,
		Furniture,
		Room,
		All,
		MakeRoom
	}

	/// <summary>
	/// Pushes stored data onto each item's UI image. Furniture gets its position, angle, label and
	/// port links, and its sibling index is read back. Devices get visibility, angle and position.
	/// Objects with other tags are skipped.
	/// </summary>
	public void UpdateItem()
	{
		IDictionaryEnumerator enumerator = ItemDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			GameObject obj = enumerator.Value as GameObject;
			if (obj.tag == "furniture")
			{
				Image image = obj.GetComponent<Image>();

				Furniture furniture = obj.GetComponent<Furniture>();
				image.rectTransform.anchoredPosition = furniture.itemData.Pos2D;
				// C# remainder keeps the sign, so 370 becomes 10 while -30 stays -30.
				furniture.itemData.Angle = furniture.itemData.Angle % 360;
				// The current draw order is written back because saving sorts furniture by
				// siblingIndex.
				furniture.itemData.siblingIndex = image.rectTransform.GetSiblingIndex();

				// The first power image holds the socket link and a second one holds the light
				// link. Any further images are not read.
				if (furniture.powerImages.Count > 0)
				{
					furniture.itemData.portData = furniture.powerImages[0].GetComponent<FurniturePort>().portData;
					if (furniture.powerImages.Count == 2)
					{
						furniture.itemData.powerLightData = furniture.powerImages[1].GetComponent<FurniturePort>().portData;
					}
				}

				image.rectTransform.localEulerAngles = new Vector3(0, 0, furniture.itemData.Angle);
				image.color = Color.white;

				// A blank or whitespace-only label clears the child Text instead of showing
				// spaces.
				if (furniture.itemData.Label.Trim() != string.Empty)
				{									
					image.GetComponentInChildren<Text>().text = furniture.itemData.Label.Trim();

				}
				else
				{
					image.GetComponentInChildren<Text>().text = string.Empty;
				}
			}
			else if (obj.tag == "device")
			{
				Image image = obj.GetComponent<Image>();
				Furniture furniture = obj.GetComponent<Furniture>();
                // Hidden devices are deactivated but are still rotated and positioned below.
                if (furniture.deviceData.show)
                {
                    image.gameObject.SetActive(true);
                }
                else
                {
                    image.gameObject.SetActive(false);
                }
                image.rectTransform.localEulerAngles = new Vector3(0, 0, furniture.deviceData.angle);
				image.rectTransform.anchoredPosition = furniture.deviceData.Pos2D;
				image.color = Color.white;
			}
		}
	}
	
	//获取item的初始位置
	public Vector2 FindItemInitPos()
	{
		// Returns a spot 50 units past the largest x and the largest y over all wall points, which
		// may come from different points. Points (0,0) and (300,200) give (350,250). With no
		// points it returns the origin.
		if (pointDic.Count == 0)
		{
			return Vector2.zero;
		}

		// The maximum on an axis starts at -20000, so every real point above that value replaces
		// it.
		float maxX = -20000;
		float maxY = -20000;

		IDictionaryEnumerator enumerator = pointDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			GameObject point = enumerator.Value as GameObject;
			RectTransform rect = point.GetComponent<RectTransform>();

			if (rect.anchoredPosition.x > maxX)
			{
				maxX = rect.anchoredPosition.x;
			}

			if (rect.anchoredPosition.y > maxY)
			{
				maxY = rect.anchoredPosition.y;
			}
		}
		
		return new Vector2(maxX + 50F, maxY + 50F);
	}

	//获得当前点到贴合的线
	private string FindForceLine(Vector2 C, float minDis, ref Vector2[] matchLine)
	{
		// Checks both side edges of every wall, each offset half the line width from the centre
		// line. An edge counts when the foot of the perpendicular from C is nearer than minDis and
		// LineTools.GetIntersection returns 1 for C-to-foot against that edge. Returns that wall's
		// key and writes the edge ends into matchLine. With no match it returns an empty string
		// and leaves matchLine as passed.
		IDictionaryEnumerator enumerator = lineDic.GetEnumerator();
		
		string lineKey = string.Empty;

		Vector2 cross = Vector2.one;
		while (enumerator.MoveNext())
		{
			VectorLine line = enumerator.Value as VectorLine;
			string[] point_Name = LineTools.GetLineTwoPointNames(enumerator.Key + string.Empty);

			Vector2 A = pointDic[point_Name[0]].GetComponent<RectTransform>().anchoredPosition;
			Vector2 B = pointDic[point_Name[1]].GetComponent<RectTransform>().anchoredPosition;

			// CalcAngle is in degrees and is converted to radians here. Index i pairs the same
			// side of A and B, so each i is one edge.
			Vector2[] linePoint_A = LineTools.GetVerticalPos(A, line.lineWidth / 2, CalcAngle(A, B) * Mathf.Deg2Rad);
			Vector2[] linePoint_B = LineTools.GetVerticalPos(B, line.lineWidth / 2, CalcAngle(A, B) * Mathf.Deg2Rad);
							
			for (int i = 0; i < 2; i++)
			{
				Vector2 D = LineTools.CalcPointToLine(linePoint_A[i], linePoint_B[i], C);
				if (Vector2.Distance(C, D) < minDis)
				{
					if (LineTools.GetIntersection(C, D, linePoint_A[i], linePoint_B[i], ref cross) == 1)
					{
						// minDis shrinks with each hit, so a later edge must be strictly closer to
						// take over the match.
						minDis = Vector2.Distance(C, D);
						lineKey = enumerator.Key + string.Empty;

						matchLine[0] = linePoint_A[i];
						matchLine[1] = linePoint_B[i];
					}
				}
			}
		}

		return lineKey;
	}

	//检查有无覆盖
	private void CheckFurnitureRay(Furniture f)
	{
		// Measures from the middle of each of the item's four sides outward to the nearest wall
		// edge. It shows or hides one ruler per side in furnitureStaff: 0 right, 1 front, 2 left,
		// 3 back.
		Vector2 F_Point = Vector2.zero;
		float Angle = 0;
		if (f.tag == "furniture")
		{
			F_Point = f.itemData.Pos2D;
			Angle = f.itemData.Angle;
		}
		else if (f.tag == "device")
		{
			F_Point = f.deviceData.Pos2D;
			Angle = f.deviceData.angle;
		}
		float x = 0;
		float y = 0;
		// Furniture half-sizes come from its catalogue Length and Width. Devices use half of their
		// RectTransform size.
		if (f.tag == "furniture")
		{
			x = LineTools.GetItemAttr(f.itemData.name).Length / 2;
			y = LineTools.GetItemAttr(f.itemData.name).Width / 2;
		}
		else if (f.tag == "device")
		{
			x = f.GetComponent<RectTransform>().sizeDelta.x / 2;
			y = f.GetComponent<RectTransform>().sizeDelta.y / 2;
		}
		// The right and left points lie x from the centre at Angle and Angle+180. The front and
		// back points lie y away at Angle+90 and Angle+270.
		Vector2 RightPos = LineTools.CalcPointOnArc(F_Point, x, Angle);
		Vector2 FrontPos = LineTools.CalcPointOnArc(F_Point, y, Angle + 90);
		Vector2 LeftPos = LineTools.CalcPointOnArc(F_Point, x, Angle + 180);
		Vector2 BackPos = LineTools.CalcPointOnArc(F_Point, y, Angle + 270);

		// Each ray runs from the centre through a side point, with 5000 passed as its length, so
		// it forms a long segment for the intersection tests.
		Vector2 RightRayPos = LineTools.GetRay(F_Point, RightPos, 5000); //右边的射线
		Vector2 FrontRayPos = LineTools.GetRay(F_Point, FrontPos, 5000); //前面的射线
		Vector2 LeftRayPos = LineTools.GetRay(F_Point, LeftPos, 5000); //左边的射线
		Vector2 BackRayPos = LineTools.GetRay(F_Point, BackPos, 5000); //后面的射线

		Vector2 cross = Vector2.zero;

		// (-5000,-5000) marks "no hit". Minimums start at 5000, so only crossings nearer than that
		// are kept.
		float minRight = 5000;
		Vector2 RightCrossPos = new Vector2(-5000, -5000);

		float minFront = 5000;
		Vector2 FrontCrossPos = new Vector2(-5000, -5000);

		float minLeft = 5000;
		Vector2 LeftCrossPos = new Vector2(-5000, -5000);

		float minBack = 5000;
		Vector2 BackCrossPos = new Vector2(-5000, -5000);

		IDictionaryEnumerator enumerator = lineDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			VectorLine line = enumerator.Value as VectorLine;
			string[] point_Name = LineTools.GetLineTwoPointNames(enumerator.Key + string.Empty);

			Vector2 A = pointDic[point_Name[0]].GetComponent<RectTransform>().anchoredPosition;
			Vector2 B = pointDic[point_Name[1]].GetComponent<RectTransform>().anchoredPosition;

			Vector2[] linePoint_A = LineTools.GetVerticalPos(A, line.lineWidth / 2, CalcAngle(A, B) * Mathf.Deg2Rad);
			Vector2[] linePoint_B = LineTools.GetVerticalPos(B, line.lineWidth / 2, CalcAngle(A, B) * Mathf.Deg2Rad);

			// Every side edge of every wall is tested against all four rays, and the nearest
			// crossing is kept per ray.
			for (int i = 0; i < 2; i++)
			{
				if (LineTools.GetIntersection(RightPos, RightRayPos, linePoint_A[i], linePoint_B[i], ref cross) == 1)
				{
					if (minRight > Vector2.Distance(cross, RightPos))
					{
						minRight = Vector2.Distance(cross, RightPos);
						RightCrossPos = cross;
					}
				}

				if (LineTools.GetIntersection(FrontPos, FrontRayPos, linePoint_A[i], linePoint_B[i], ref cross) == 1)
				{
					if (minFront > Vector2.Distance(cross, FrontPos))
					{
						minFront = Vector2.Distance(cross, FrontPos);
						FrontCrossPos = cross;
					}
				}

				if (LineTools.GetIntersection(LeftPos, LeftRayPos, linePoint_A[i], linePoint_B[i], ref cross) == 1)
				{
					if (minLeft > Vector2.Distance(cross, LeftPos))
					{
						minLeft = Vector2.Distance(cross, LeftPos);
						LeftCrossPos = cross;
					}
				}

				if (LineTools.GetIntersection(BackPos, BackRayPos, linePoint_A[i], linePoint_B[i], ref cross) == 1)
				{
					if (minBack > Vector2.Distance(cross, BackPos))
					{
						minBack = Vector2.Distance(cross, BackPos);
						BackCrossPos = cross;
					}
				}
			}

			// Only the right ray is also tested against the wall's centre line from A to B.
			if (LineTools.GetIntersection(RightPos, RightRayPos, A, B, ref cross) == 1)
			{
				if (minRight > Vector2.Distance(cross, RightPos))
				{
					minRight = Vector2.Distance(cross, RightPos);
					RightCrossPos = cross;
				}
			}


		}

		// A hidden ruler is activated and moved to the top before it is redrawn from the side
		// point to its hit. Without a hit, an active ruler is hidden.
		if (RightCrossPos != new Vector2(-5000, -5000))
		{
			if (!furnitureStaff[0].activeSelf)
			{
				furnitureStaff[0].SetActive(true);
				furnitureStaff[0].GetComponent<RectTransform>().SetAsLastSibling();
			}
			furnitureStaff[0].GetComponentInChildren<Staff>().UpdateStaff(RightPos, RightCrossPos);
		}
		else if (furnitureStaff[0].activeSelf)
		{
			furnitureStaff[0].SetActive(false);
		}


		if (FrontCrossPos != new Vector2(-5000, -5000))
		{
			if (!furnitureStaff[1].activeSelf)
			{
				furnitureStaff[1].SetActive(true);
				furnitureStaff[1].GetComponent<RectTransform>().SetAsLastSibling();
			}
			furnitureStaff[1].GetComponentInChildren<Staff>().UpdateStaff(FrontPos, FrontCrossPos);
		}
		else if (furnitureStaff[1].activeSelf)
		{
			furnitureStaff[1].SetActive(false);
		}


		if (LeftCrossPos != new Vector2(-5000, -5000))
		{
			if (!furnitureStaff[2].activeSelf)
			{
				furnitureStaff[2].SetActive(true);
				furnitureStaff[2].GetComponent<RectTransform>().SetAsLastSibling();
			}
			furnitureStaff[2].GetComponentInChildren<Staff>().UpdateStaff(LeftPos, LeftCrossPos);
		}
		else if (furnitureStaff[2].activeSelf)
		{
			furnitureStaff[2].SetActive(false);
		}


		if (BackCrossPos != new Vector2(-5000, -5000))
		{
			if (!furnitureStaff[3].activeSelf)
			{
				furnitureStaff[3].SetActive(true);
				furnitureStaff[3].GetComponent<RectTransform>().SetAsLastSibling();
			}
			furnitureStaff[3].GetComponentInChildren<Staff>().UpdateStaff(BackPos, BackCrossPos);
		}
		else if (furnitureStaff[3].activeSelf)
		{
			furnitureStaff[3].SetActive(false);
		}


	}

	//显示角度
	void ShowAidedAngle(bool show, float R)
	{
		// Showing moves the angle marker and its text to the top and sizes the marker to R by R.
		// The anchor goes 20 units beyond half that size, so R 100 sets the anchor to (0,70).
		// Hiding only acts while the marker is active.
		if (show)
		{
			aidedAngle.gameObject.SetActive(true);
			aidedAngle.rectTransform.SetAsLastSibling();

			angleText.gameObject.SetActive(true);
			angleText.rectTransform.SetAsLastSibling();

			aidedAngle.rectTransform.sizeDelta = new Vector2(R, R);
			angleAnchor.anchoredPosition = new Vector2(0, R / 2 + 20);
		}
		else if (aidedAngle.gameObject.activeSelf)
		{
			aidedAngle.gameObject.SetActive(false);
			angleText.gameObject.SetActive(false);
		}
	}
	
	// 查询当前电器设备上面的插座上有多少用电的东西
	public List<int>[] FindItem2Device(Device_childs device_childs)
	{
		// Builds one list per socket entry, in the order of device_childs.data. Each list holds
		// the numeric names of furniture whose first power image matches that entry. Furniture
		// without portData is skipped, and an empty list means nothing matches that socket.
		List<Data> list_data = device_childs.data;
		List<int>[] powerObject = new List<int>[list_data.Count];

		for (int i = 0; i < list_data.Count; i++)
		{
			powerObject[i] = new List<int>();
			IDictionaryEnumerator enumerator = ItemDic.GetEnumerator();
			while (enumerator.MoveNext())
			{
				GameObject obj = enumerator.Value as GameObject;
				if (obj.tag != "furniture")
				{
					continue;
				}
				Furniture f = obj.GetComponent<Furniture>();
				if (f.itemData.portData != null && f.powerImages[0].GetComponent<FurniturePort>().Equal(list_data[i]))
				{
					// int.Parse throws FormatException if an item name is not an integer.
					powerObject[i].Add(int.Parse(obj.name));
				}
			}
		}

		return powerObject;
	}
	
	// 获取可用电图片
	public Sprite[] GetPowerImage()
	{
		// Returns the field array itself, so changes made by a caller show up here too.
		return powerSprites;
	}

	public void SetScaleFactor(float scale)
	{
		canvasScaler.scaleFactor = scale;
	}

	//设置家具拖动
	public void SetFurnitureDrag(GameObject go)
	{
		// Starts dragging an item: its name is parsed as the ItemDic key, it is reordered, and it
		// is moved under the mouse. A null object only shows a tip and leaves the selection
		// unchanged.
		if (go == null)
		{
			TipView.Instance.Show("小林，没有这张图片！我们没有办法！", 10);
			return;
		}
		selectItem = int.Parse(go.name);

		if (go.tag == "furniture")
		{
			//床垫
			if (LineTools.GetItemAttr(go.GetComponent<Furniture>().itemData.name).LevelType == 7)
			{
				// Items of LevelType 7 go to sibling index 5 so they stay beneath other items.
				// Every other item goes last and draws on top.
				go.GetComponent<Image>().rectTransform.SetSiblingIndex(5);
			}
			else
			{
				go.GetComponent<Image>().rectTransform.SetAsLastSibling();
			}
			// The new sibling index is stored right away, because saving and Save3D_Data compare
			// it.
			ItemDic[selectItem].GetComponent<Furniture>().itemData.siblingIndex = go.GetComponent<Image>().rectTransform.GetSiblingIndex();

			// ScreenToUGUI turns the mouse position into the anchored space that item positions
			// use.
			ItemDic[selectItem].GetComponent<Furniture>().itemData.Pos2D = ScreenToUGUI(Input.mousePosition);

			// curAngle is seeded from the stored angle. Devices get no sibling index or angle
			// update here.
			curAngle = ItemDic[selectItem].GetComponent<Furniture>().itemData.Angle;
		}
		else if (go.tag == "device")
		{
            //床垫
            if (LineTools.GetDeviceAttr(go.GetComponent<Furniture>().deviceData.configid).LevelType == 7)
            {
                go.GetComponent<Image>().rectTransform.SetSiblingIndex(5);
            }
            else
            {
                go.GetComponent<Image>().rectTransform.SetAsLastSibling();
            }
            ItemDic[selectItem].GetComponent<Furniture>().deviceData.Pos2D = ScreenToUGUI(Input.mousePosition);
		}
		
		//IITEM拖拽
		ItemDic[selectItem].GetComponent<RectTransform>().anchoredPosition = ScreenToUGUI(Input.mousePosition);
		// The Furniture mode plus canMove_Item switch on item moving.
		drawType = DrawType.Furniture;
		canMove_Item = true;

		returnFurnitureView = true;

		// With leaveEarly set, the drag still starts, but returnFurnitureView is cleared and the
		// flag is reset, so it acts only once. Both finish messages are sent and the device view
		// opens.
		if (leaveEarly)//switch 添加直接离开
		{
			returnFurnitureView = false;
			leaveEarly = false;
			useNGUI = true;
            UIMessageManager.SendMsg(UIMessageType.UI_Finish_Furniture);
			UIMessageManager.SendMsg(UIMessageType.UI_Finish_Device);
			LineView.Instance.canTouchUI = true;
			DeviceView.Instance.OpenView();
		}
	}

	//保存3D数据
	public void Save3D_Data()
	{
		// Rebuilds the LineTools 3D lists from scratch: walls, then items, then mesh outlines.
		// Plan values are divided by 100.
		LineTools.lineDic_3D.Clear();
		IDictionaryEnumerator enumerator = lineDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			VectorLine line = enumerator.Value as VectorLine;

			// The wall centre is the midpoint of points2. (0,0) to (400,0) gives centre (2,0) and
			// length 4.
			Vector2 posIntern = Vector2.Lerp(line.points2[0], line.points2[1], 0.5F) / 100;
			float length = Vector2.Distance(line.points2[0], line.points2[1]) / 100;
			float angle = CalcAngle(line.points2[0], line.points2[1]);
			Wall.WallData wallData = new Wall.WallData(posIntern, length, angle);
			wallData.wall_name = enumerator.Key + string.Empty;

			wallData.wall_height = wallHeight / 100F;
            wallData.wall_thickness = line.lineWidth / 100F;

			LineTools.lineDic_3D.Add(wallData);
		}

		LineTools.itemList_3D.Clear();
		enumerator = ItemDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			GameObject obj = enumerator.Value as GameObject;
			if (obj.tag == "device")
			{
				Furniture p = obj.GetComponent<Furniture>();
				// Every call replaces a device's itemData with a new ItemData filled from
				// deviceData and its catalogue entry. A device with no catalogue entry keeps the
				// empty one and is not exported.
				obj.GetComponent<Furniture>().itemData = new ItemData();
				ItemData itemData = obj.GetComponent<Furniture>().itemData;
				AllDeviceData deviceData = LineTools.GetDeviceAttr(p.deviceData.configid);

				if (deviceData != null)
				{
						itemData.Pos3D_Y = deviceData.PreseHeight;
						itemData.Pos2D = p.deviceData.Pos2D;
						itemData.modelType = 1;
						itemData.name = p.deviceData.deviceID;
						itemData.deviceConfigid = p.deviceData.configid;
						itemData.Angle = p.deviceData.angle;
						itemData.deviceType = deviceData.LevelType;

						// FACE devices take switchRealPos as their 2D position instead of Pos2D.
						if (deviceData.LevelType == DorreZa.Utils.DeviceType.FACE)
						{
							itemData.Pos2D = p.deviceData.switchRealPos;
							LineTools.itemList_3D.Add(itemData);
						}
						else if (deviceData.LevelType != DorreZa.Utils.DeviceType.EMPTY) //床头灯不添加
						{
							LineTools.itemList_3D.Add(itemData);
						}
				}
			}
			else if (obj.tag == "furniture")
			{
				ItemData itemdata = obj.GetComponent<Furniture>().itemData;
				itemdata.modelType = 0;
				// LevelType 0 furniture takes its height from objects under its centre. The
				// tallest LevelType 1 item with a lower siblingIndex sets Pos3D_Y, so items of 45
				// and 80 beneath give 80. If the raycast finds one object or none, the height is
				// 0. Other LevelTypes keep their existing Pos3D_Y.
				if (LineTools.GetItemAttr(itemdata.name).LevelType == 0)
				{

					List<GameObject> list = Raycast_Furniture_List(UGUIToScreen(itemdata.Pos2D));

					if (list.Count > 1)
					{
						float Height = 0;
						for (int i = 0; i < list.Count; i++)
						{
							ItemData _itemdata = list[i].GetComponent<Furniture>().itemData;
							if (LineTools.GetItemAttr(_itemdata.name).LevelType == 1 && Height < LineTools.GetItemAttr(_itemdata.name).Height && itemdata.siblingIndex > _itemdata.siblingIndex)
							{
								Height = LineTools.GetItemAttr(_itemdata.name).Height;
								Debug.LogWarning("Height==========>" + Height);
							}

						}
						itemdata.Pos3D_Y = Height;
					}
					else
					{
						itemdata.Pos3D_Y = 0;
					}
				}

				LineTools.itemList_3D.Add(itemdata);
			}
		}
		// New lists are assigned. SelectMeshVertex fills the instance field meshVertextList, and
		// each outline is copied at 1/100 scale into both the Vector3 and the Vector2 lists.
		LineTools.meshVertextList = new List<List<Vector3>>();
		LineTools.meshVertextListV2 = new List<List<Vector2>>();
		SelectMeshVertex();
		for (int i = 0; i < meshVertextList.Count; i++)
		{
			List<Vector3> pList = new List<Vector3>();
			List<Vector2> pListV2 = new List<Vector2>();
			for (int j = 0; j < meshVertextList[i].Length; j++)
			{
				pList.Add(meshVertextList[i][j] / 100f );
				pListV2.Add(meshVertextList[i][j] / 100f);
			}
			LineTools.meshVertextList.Add(pList);
			LineTools.meshVertextListV2.Add(pListV2);
		}
	}

	//移除灯泡
	public void RemoveLamp(GameObject obj)
	{
		// Detaches a light from obj, a furniture port. The first EMPTY-type device whose first
		// port matches obj is shown again 100 units below the selected item's position. Then the
		// port data and the parent furniture's powerLightData are cleared. With no match nothing
		// changes.
		Debug.LogWarning("解除灯泡");
		Furniture f = ItemDic[selectItem].GetComponent<Furniture>();
		IDictionaryEnumerator enumerator = ItemDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			GameObject go = enumerator.Value as GameObject;
			if (go.tag != "device")
			{
				continue;
			}
			Furniture f2 = go.GetComponent<Furniture>();
			if (LineTools.GetDeviceAttr(f2.deviceData.configid).LevelType == DorreZa.Utils.DeviceType.EMPTY && obj.GetComponent<FurniturePort>().Equal(f2.portDataList[0]))
			{
				f2.deviceData.show = true;

				Vector2 pos = f.itemData.Pos2D;
				f2.deviceData.Pos2D = new Vector2(pos.x, pos.y - 100);

				obj.GetComponent<FurniturePort>().portData = null;
				obj.gameObject.transform.parent.GetComponent<Furniture>().itemData.powerLightData = null;
				break;
			}
		}
	}

	//序列化
	public string SaveEveryDataString()
	{
		// Serialises the plan with MiniJSON. It stores point positions by name, wall widths by
		// key, furniture in draw order, the devices, and the shared mesh list.
		EveryData d = new EveryData();
		//k点的个数
		d.pointMax = pointNum + 1;

		//K点数据
		d.savePoint = new Dictionary<string, Vector2>();
		IDictionaryEnumerator enumerator = pointDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			GameObject point = enumerator.Value as GameObject;
			d.savePoint.Add(enumerator.Key + string.Empty, point.GetComponent<RectTransform>().anchoredPosition);
		}

		//墙数据
		d.saveLine = new Dictionary<string, float>();
		enumerator = lineDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			VectorLine line = enumerator.Value as VectorLine;
			d.saveLine.Add(enumerator.Key + string.Empty, line.lineWidth);
		}

		//ITEM 数据

		UpdateItem();	//更新item数据

		d.saveItem = new List<ItemData>();
        d.saveDevice =new List<MdeviceData>();
        enumerator = ItemDic.GetEnumerator();
        while (enumerator.MoveNext())
		{
			GameObject obj = enumerator.Value as GameObject;
            // Objects with other tags are left out of both lists.
            if (obj.GetComponent<Furniture>().tag == "furniture")
            {
                d.saveItem.Add(obj.GetComponent<Furniture>().itemData);
            }
            else if (obj.GetComponent<Furniture>().tag == "device")
            {
                d.saveDevice.Add(obj.GetComponent<Furniture>().deviceData);
            }
		}

		// This pairwise swap sort puts the lowest siblingIndex first: indexes 7, 3, 5 are saved as
		// 3, 5, 7, bottom item first.
		if (d.saveItem != null)
		{
			//循环排序
			for (int i = 0; i < d.saveItem.Count; i++)
			{
				for (int j = i + 1; j < d.saveItem.Count; j++)
				{
					if (d.saveItem[i].siblingIndex > d.saveItem[j].siblingIndex)
					{
						ItemData item = d.saveItem[i];
						d.saveItem[i] = d.saveItem[j];
						d.saveItem[j] = item;
					}
				}
			}
		}

		// The saved mesh list is BlackBoard.meshDataList itself, not a copy.
		d.saveMesh = new List<MeshData>();
		d.saveMesh = BlackBoard.meshDataList;
		return Json.Serialize(d);
	}

	//保存参数设置
	public void SaveSetting()
	{
		// Writes thickness, height and four toggles to PlayerPrefs, with booleans stored as 1 or
		// 0. PlayerPrefs.Save flushes them to disk at once. LoadSetting reads the same keys.
		Debug.LogWarning("==SaveSetting==");

		PlayerPrefs.SetFloat("houdu", lineThickness);
		PlayerPrefs.SetFloat("gaodu", wallHeight);
		PlayerPrefs.SetInt("fuzhuxian", showStaff ? 1 : 0);
		PlayerPrefs.SetInt("mianji", showArea ? 1 : 0);
		PlayerPrefs.SetInt("ziyou", FixedAxis ? 1 : 0);
        PlayerPrefs.SetInt("xifu", canXiFu ? 1 : 0);
		PlayerPrefs.Save();
	}

	//读取参数设置
	public void LoadSetting()
	{
		// A setting changes only if its key exists, so missing keys keep their current values. Any
		// stored int other than 1 reads as false.
		if (PlayerPrefs.HasKey("houdu"))
		{
			lineThickness = PlayerPrefs.GetFloat("houdu");
		}

		if (PlayerPrefs.HasKey("gaodu"))
		{
			wallHeight = PlayerPrefs.GetFloat("gaodu");
		}

		if (PlayerPrefs.HasKey("fuzhuxian"))
		{
			showStaff = PlayerPrefs.GetInt("fuzhuxian") == 1 ? true : false;
		}

		if (PlayerPrefs.HasKey("mianji"))
		{
			showArea = PlayerPrefs.GetInt("mianji") == 1 ? true : false;
		}

		if (PlayerPrefs.HasKey("ziyou"))
		{
			FixedAxis = PlayerPrefs.GetInt("ziyou") == 1 ? true : false;
		}

        if (PlayerPrefs.HasKey("xifu"))
        {
            canXiFu = PlayerPrefs.GetInt("xifu") == 1 ? true : false;
        }
	}

	public EveryData SaveEveryData()
	{
		// Builds the same EveryData as SaveEveryDataString and returns it unserialised. UpdateItem
		// is not called first, so items are saved with the data they last stored.
		EveryData d = new EveryData();
		//k点的个数
		d.pointMax = pointNum + 1;
		//K点数据
		d.savePoint = new Dictionary<string, Vector2>();
		IDictionaryEnumerator enumerator = pointDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			GameObject point = enumerator.Value as GameObject;
			d.savePoint.Add(enumerator.Key + string.Empty, point.GetComponent<RectTransform>().anchoredPosition);
		}
		//墙数据
		d.saveLine = new Dictionary<string, float>();
		enumerator = lineDic.GetEnumerator();

		while (enumerator.MoveNext())
		{
			VectorLine line = enumerator.Value as VectorLine;
			d.saveLine.Add(enumerator.Key + string.Empty, line.lineWidth);
		}
		//ITEM 数据

		d.saveItem = new List<ItemData>();
		d.saveDevice = new List<MdeviceData>();
		enumerator = ItemDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			GameObject obj = enumerator.Value as GameObject;
			if (obj.GetComponent<Furniture>().tag == "furniture")
			{
				d.saveItem.Add(obj.GetComponent<Furniture>().itemData);
			}
			else if (obj.GetComponent<Furniture>().tag == "device")
			{
				d.saveDevice.Add(obj.GetComponent<Furniture>().deviceData);
			}
		}
		//循环排序
		for (int i = 0; i < d.saveItem.Count; i++)
		{
			for (int j = i + 1; j < d.saveItem.Count; j++)
			{
				if (d.saveItem[i].siblingIndex > d.saveItem[j].siblingIndex)
				{
					ItemData item = d.saveItem[i];
					d.saveItem[i] = d.saveItem[j];
					d.saveItem[j] = item;
				}
			}
		}

		d.saveMesh = new List<MeshData>();
		d.saveMesh = BlackBoard.meshDataList;

		return d;
	}

	public void Save_gwID()
	{
		// The dictionary acts as a set of distinct device gwIDs. It replaces
		// BlackBoard.device_gwIds, and MQTT is started with that list.
		Dictionary<string, int> gwIdDic = new Dictionary<string, int>();

		IDictionaryEnumerator enumerator = ItemDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			GameObject obj = enumerator.Value as GameObject;
			Furniture furniture = obj.GetComponent<Furniture>();
			if (furniture.tag == "device" && !gwIdDic.ContainsKey(furniture.deviceData.gwID))
			{
				gwIdDic.Add(furniture.deviceData.gwID, 1);
			}
		}
		BlackBoard.device_gwIds.Clear();
		foreach (KeyValuePair<string, int> kvp in gwIdDic)
		{
			BlackBoard.device_gwIds.Add(kvp.Key);
		}
		mqtt.StartMqtt(BlackBoard.device_gwIds);
	}

	/// <summary>
	/// 得到当前设备ID
	/// </summary>
	/// <returns></returns>
	public List<string> GetDeviceIDList()
	{
		// Collects the deviceID of every device-tagged item, keeping duplicates, in ItemDic
		// enumeration order.
		List<string> deviceIDList = new List<string>();
		IDictionaryEnumerator enumerator = ItemDic.GetEnumerator();
		while (enumerator.MoveNext())
		{
			GameObject obj = enumerator.Value as GameObject;
		    if (obj.GetComponent<Furniture>().tag == "device")
		    {
		        deviceIDList.Add(obj.GetComponent<Furniture>().deviceData.deviceID);
		    }
		}
		return deviceIDList;
	}
}
