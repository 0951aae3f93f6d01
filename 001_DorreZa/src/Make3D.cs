/*
 * Builds a 3D view of a floor plan from the data held in LineTools, and lets the user orbit, pan
 * and zoom the camera and tap devices in it. Start runs the build in a fixed order. Walls come
 * first and record the plan's X/Z bounds. Items follow and fill controlItemList, then
 * InitControlItem applies current device states to those items, and last the camera is centred on
 * the bounds. A tapped item with port or lamp data pulls CameraRoot to it through iTween, and the
 * tween's completion callback opens a control view. All walls share one material, whose alpha the
 * two fade coroutines move between 0 and 0.7.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Net;
using DorreZa.Core;
using DorreZa.Message;
using DorreZa.Utils;
using DorreZa.Core.View;

public class Make3D : MonoBehaviour {

	/// <summary>
	/// Height of the main camera above CameraRoot along its local Y. It starts at 10, and pinch
	/// zoom keeps it between 4 and 35.
	/// </summary>
	private float cameraDis = 10;

	/// <summary>
	/// Copy of cameraDis, taken only when a tap selects a device while none was selected.
	/// </summary>
	private float lastCameraDis=10;

    [SerializeField]
    Transform wallRoot;

    [SerializeField]
    GameObject wallPrefab;

    [SerializeField]
    GameObject boxPrefab;

    /// <summary>
    /// One entry per wall built in Init_Wall; it stays null when the plan has no walls.
    /// </summary>
    List<GameObject> wallList;

    [SerializeField]
    Transform CameraRoot;

    /// <summary>
    /// Every model built by Init_Item, furniture and devices alike.
    /// </summary>
    List<GameObject> itemList;

    /// <summary>
    /// Only door and window models, each of which carries a child box with a HoleItemCollider.
    /// </summary>
    List<GameObject> itemHole;

	/// <summary>
	/// Furniture with port or lamp data. Each entry has a PortData and a BoxCollider, which
	/// InitControlItem, InitIcon and the tap raycast rely on.
	/// </summary>
	public List<GameObject> controlItemList;

    [SerializeField]
    GameObject floorPrefab;

	/// <summary>
	/// Assigned to every wall, so changing its alpha in the fade coroutines fades all walls at
	/// once.
	/// </summary>
	public Material wallMaterial;

	public Texture normalTexture;

	/// <summary>
	/// 是不是触摸了NGUI   
	/// </summary>
	private bool isTouch=false;

	/// <summary>
	/// 是不是阻碍射线
	/// </summary>
	public bool StopRay=false;

	/// <summary>
	/// Bounds of the wall positions on the plan, filled in Init_Wall; the plan's second coordinate
	/// maps to world Z.
	/// </summary>
	float camera_minX;
	float camera_maxX;
	float camera_minZ;
	float camera_maxZ;

	/// <summary>
	/// Mouse position and CameraRoot angles at the start of a one-finger drag. Rotation is measured
	/// from these, not from the previous frame.
	/// </summary>
	Vector2 mouseStart;
	Vector2 cameraRootStart;

	/// <summary>
	/// Set while a two-finger gesture is active, so one-finger rotation and taps are ignored until
	/// it ends.
	/// </summary>
	bool isScale;

	/// <summary>
	/// Set by the first instance to wake; later instances leave it as it is.
	/// </summary>
	public static Make3D m_Instance;

	void OnGUI () {
	}
	void Awake(){
		if (m_Instance == null) {
			m_Instance = this;
		}	
	}
	/// <summary>
	/// The order matters: Init_Camera reads the bounds that Init_Wall sets, and InitControlItem
	/// walks the controlItemList that Init_Item fills.
	/// </summary>
	void Start () {
		Init_Wall ();
		Init_Item ();
		InitControlItem ();
		Init_Camera ();
	}	

    public void Init_Wall()
    {
        // With no walls nothing is built, the bounds stay 0, and Init_Camera then centres on the
        // origin.
        if(LineTools.lineDic_3D.Count==0)
        {
            LogTools.Log("没有墙");
            return;
        }
		StartCoroutine ("SetAllWallTransparentTrue");
        wallList = new List<GameObject>();
        // Seeding the bounds with the first wall makes the min/max updates below start from a real
        // point rather than from 0.
        camera_minX = camera_maxX = LineTools.lineDic_3D[0].wall_2DPos.x;
        camera_minZ = camera_maxZ = LineTools.lineDic_3D[0].wall_2DPos.y;
        foreach (var item in LineTools.lineDic_3D)
        {
            // Walls are centred on their plan position. The Y offset is half of the height beyond
            // 2.8, so a 2.8-high wall sits at wall_Y and a 3.0-high one sits 0.1 higher.
            GameObject wall = GameObject.Instantiate(wallPrefab, new Vector3(item.wall_2DPos.x, item.wall_Y + (item.wall_height - 2.8f) / 2,item.wall_2DPos.y), Quaternion.identity);
			wall.GetComponent<MeshRenderer> ().material = wallMaterial;
            // Adding the thickness to the length makes each end reach half a thickness past the
            // wall's length.
            wall.transform.localScale = new Vector3(item.wall_length + item.wall_thickness, item.wall_height, item.wall_thickness);
            wall.transform.localEulerAngles = new Vector3(0, item.wall_angle, 0);
            wall.name = "Wall_" + item.wall_name;
            wallList.Add(wall);

            if (camera_maxX < item.wall_2DPos.x)
            {
                camera_maxX = item.wall_2DPos.x;
            }
            if (camera_minX > item.wall_2DPos.x)
            {
                camera_minX = item.wall_2DPos.x;
            }
            if (camera_maxZ < item.wall_2DPos.y)
            {
                camera_maxZ = item.wall_2DPos.y;
            }
            if (camera_minZ > item.wall_2DPos.y)
            {
                camera_minZ = item.wall_2DPos.y;
            }
        }

        // One mesh per vertex list, styled by the BlackBoard.meshDataList entry at the same index,
        // so that list must be at least as long. Each mesh is turned flat and raised to 3.6, the
        // same base height that is added to every item below.
        for (int i = 0; i < LineTools.meshVertextList.Count; i++)
        {
            GameObject meshEntity = FoundMeshEntity.CreateMesh(LineTools.meshVertextList[i], null,BlackBoard.meshDataList[i].style,normalTexture);
            meshEntity.transform.localEulerAngles = new Vector3(90, 0, 0);
            meshEntity.transform.localPosition = new Vector3(0, 3.6f, 0);
        }
    }

    public void Init_Item()
    {
        itemList = new List<GameObject>();
		controlItemList = new List<GameObject>();
        itemHole = new List<GameObject>();
        foreach (var item in LineTools.itemList_3D)
        {
            // modelType 0 is furniture taken from the item catalogue; modelType 1 is a device
            // built from its device config.
            if (item.modelType == 0)
            {
                string str = item.name;
                RM itemAttr =LineTools.GetItemAttr(str);
				Debug.LogWarning (itemAttr.GoodsName+"LevelType:"+itemAttr.LevelType);

				// As with the devices below, an item whose model fails to load is skipped.
				GameObject iteamPrefab = LoadModelImageResources.GetModel(itemAttr.ModelFileName);
				if (iteamPrefab == null) {
					continue;
				}
				GameObject iteamModel= Instantiate(iteamPrefab);
				// Plan coordinates and heights are divided by 100 to get world units: Pos2D (250,
				// 400) with Pos3D_Y 0 gives (2.5, 3.6, 4.0). LevelType 0 takes its height from the
				// item; every other level type uses the catalogue's PresetHeight.
				if (itemAttr.LevelType == 0) {
					//立式的物件在地面
					Debug.LogWarning(itemAttr.GoodsName+"Pos3D_Y===>"+item.Pos3D_Y);
					iteamModel.transform.position = new Vector3 (item.Pos2D.x / 100, item.Pos3D_Y/100+3.6f, item.Pos2D.y / 100);
				}else{
					//挂墙式物件吸附在墙面上
					iteamModel.transform.position = new Vector3 (item.Pos2D.x / 100, itemAttr.PresetHeight/100 + 3.6f, item.Pos2D.y / 100);
				}	
				iteamModel.name = item.name;
                // Port data and lamp data share one PortData component, which is added by
                // whichever of the two is present first.
                if (item.portData !=null) {
					iteamModel.AddComponent<PortData> ();
					iteamModel.GetComponent<PortData> ().portData=item.portData ;
				}
				if (item.powerLightData != null) {
					if (iteamModel.GetComponent<PortData> () == null) {
						iteamModel.AddComponent<PortData> ();
					}
					iteamModel.GetComponent<PortData> ().lampData=item.powerLightData;
				}
                string typeName = LineTools.GetItemAttr(item.name).TopTypename;
                // Doors and windows turn by the negated plan angle only, and they get a child box
                // the size of their opening, twice their width deep.
                if (typeName == "Door" || typeName == "Window")
                {
					iteamModel.transform.localEulerAngles=new Vector3(iteamModel.transform.localEulerAngles.x, item.Angle*-1, 0);
                    // The box is parented with worldPositionStays false, so this position and
                    // scale become local to the model. Its centre sits half the height up, so a
                    // door 210 high gets a centre 1.05 above the model's origin.
                    GameObject box = GameObject.Instantiate(boxPrefab, new Vector3(0, LineTools.GetItemAttr(item.name).Height/2/100, 0), Quaternion.identity);

                    box.transform.localScale = new Vector3(LineTools.GetItemAttr(item.name).Length / 100, LineTools.GetItemAttr(item.name).Height / 100, LineTools.GetItemAttr(item.name).Width * 2 / 100);
					box.transform.SetParent(iteamModel.transform,false);
                    box.AddComponent<HoleItemCollider>();
					itemHole.Add(iteamModel);
                }
                else
                {
					// Other furniture keeps its own Y turn, minus the plan angle, plus 180
					// degrees.
					iteamModel.transform.localEulerAngles=new Vector3(iteamModel.transform.localEulerAngles.x, iteamModel.transform.localEulerAngles.y-item.Angle+180, 0);
                }
				// Only items with port or lamp data are made clickable and controllable.
				if (item.portData !=null || item.powerLightData != null) {
					iteamModel.AddComponent<BoxCollider> ();
					controlItemList.Add (iteamModel);
				}
                itemList.Add(iteamModel);

            }
            else if (item.modelType == 1)
            {
				if (item.deviceType != DorreZa.Utils.DeviceType.FACE) {
					AllDeviceData deviceData = LineTools.GetDeviceAttr (item.deviceConfigid);
					Debug.LogWarning ("模型======>" + item.deviceType);
				}
                // FACE, ALLSWITCH and EMPTY devices are placed the same way: the first skin model,
                // at the config's preset height, laid 90 degrees about X. BOTANY and any other
                // type get no model. Devices are never added to controlItemList, so they get no
                // icon and no startup state.
                switch (item.deviceType)
                {
                    case DorreZa.Utils.DeviceType.FACE://RS485TC
						Debug.LogWarning ("面板插座开关固定高度吸附在墙面上");
						AllDeviceData deviceData = LineTools.GetDeviceAttr (item.deviceConfigid);
						if (LoadModelImageResources.GetModel (deviceData.SkinGoods [0].ModelFileName) != null) {
							GameObject model = GameObject.Instantiate (LoadModelImageResources.GetModel (deviceData.SkinGoods [0].ModelFileName));

							model.transform.position = new Vector3 (item.Pos2D.x / 100, deviceData.PreseHeight / 100 + 3.6f, item.Pos2D.y / 100);
							model.transform.localEulerAngles = new Vector3 (90, -1 * item.Angle, 0);
							model.name = item.name;
							itemList.Add (model);
						}
                        break;
                    case DorreZa.Utils.DeviceType.ALLSWITCH://RS485
						deviceData = LineTools.GetDeviceAttr (item.deviceConfigid);
						if (LoadModelImageResources.GetModel (deviceData.SkinGoods [0].ModelFileName) != null) {
							GameObject model = GameObject.Instantiate (LoadModelImageResources.GetModel (deviceData.SkinGoods [0].ModelFileName));

							model.transform.position = new Vector3 (item.Pos2D.x / 100, deviceData.PreseHeight / 100 + 3.6f, item.Pos2D.y / 100);
							model.transform.localEulerAngles = new Vector3 (90, -1 * item.Angle, 0);
							model.name = item.name;
							itemList.Add (model);
						}
                        break;
                    case DorreZa.Utils.DeviceType.BOTANY://ZIGBEE
                        break;
                    case DorreZa.Utils.DeviceType.EMPTY://zigbee灯光
						deviceData = LineTools.GetDeviceAttr(item.deviceConfigid);
						if (LoadModelImageResources.GetModel (deviceData.SkinGoods [0].ModelFileName) != null) {
							GameObject go = GameObject.Instantiate (LoadModelImageResources.GetModel (deviceData.SkinGoods [0].ModelFileName));

							go.transform.position = new Vector3 (item.Pos2D.x / 100, deviceData.PreseHeight / 100 + 3.6f, item.Pos2D.y / 100);
							go.transform.localEulerAngles = new Vector3 (90, -1 * item.Angle, 0);
							go.name = item.name;
							itemList.Add (go);
						}
                        break;
                }
            }
        }
    }

	public GameObject IconPrafeb;
	/// <summary>
	/// Adds one NGUI icon per controllable item and makes it follow that item, raised by the
	/// catalogue height over 100. The texture is named UI_ plus the port's epType, else the lamp's
	/// epType, else UI_000. Start does not call this method, and it needs the controlItemList that
	/// Init_Item fills.
	/// </summary>
	public void InitIcon ()
	{
		for (int i = 0; i < controlItemList.Count; i++) {
			GameObject icon = NGUITools.AddChild (Singleton<IconView>.Instance.mView.Root, IconPrafeb);
			UIFollowTarget uiFollowTarget = icon.GetComponent<UIFollowTarget> ();
			uiFollowTarget.target = controlItemList[i].transform;
			uiFollowTarget.startFollow = true;

			RM itemAttr = LineTools.GetItemAttr (controlItemList [i].name);
			uiFollowTarget.h = itemAttr.Height/100;
			if (controlItemList [i].GetComponent<PortData>().portData!=null) {
				icon.GetComponent<UITexture> ().mainTexture=LoadModelImageResources.GetTexture(string.Format ("UI_{0}",controlItemList [i].GetComponent<PortData>().portData.epType));
			} else if (controlItemList [i].GetComponent<PortData>().lampData!=null) {
				icon.GetComponent<UITexture> ().mainTexture=LoadModelImageResources.GetTexture(string.Format ("UI_{0}",controlItemList [i].GetComponent<PortData>().lampData.epType));
			} else {
				icon.GetComponent<UITexture> ().mainTexture=LoadModelImageResources.GetTexture("UI_000");
			}
		}
	}

	/// <summary>
	/// 因为是3d游戏，所以cameraRoot设为3d摄像机的父节点
	/// </summary>
	public void Init_Camera()
	{
		// Centre of the wall bounds at height 5: walls spanning X -3..7 and Z 0..4 put the root at
		// (2, 5, 2). The pan gesture also holds Y at 5.
		CameraRoot.position = new Vector3((camera_minX+camera_maxX)/2, 5, (camera_minZ+camera_maxZ)/2);

		// The camera moves only along the root's local Y, so rotating CameraRoot orbits the view
		// around the root.
		UnityEngine.Camera.main.transform.localPosition=new Vector3(0,cameraDis,0);
	}

	/// <summary>
	/// Applies each controllable item's current device state. For each item it finds the device
	/// child by id, matches the port's or lamp's ep among that device's data entries, and decodes
	/// the matching entry with ControlUtils.GetEpData.
	/// </summary>
	public void InitControlItem (){
		for(int i=0;i<controlItemList.Count;i++){
			PortData portdata=controlItemList[i].GetComponent<PortData> ();
			if (portdata.portData != null) {
				Device_childs deviceData = LineTools.GetDeviceData (portdata.portData.device_childId);
				for (int e = 0; e < deviceData.data.Count; e++) {
					if (portdata.portData.ep == deviceData.data [e].ep) {
						Debug.LogWarning("deviceData.deviceType====>"+deviceData.deviceType);
						Debug.LogWarning("deviceData.data [e].epData===>"+deviceData.data [e].epData);
						Debug.LogWarning("deviceData.data [e].ep===>"+deviceData.data [e].ep);
						ResolveEpData resolveEpData = ControlUtils.GetEpData (deviceData.deviceType, deviceData.data [e].epData, deviceData.data [e].ep);
						// Device types 65, 80 and 81 drive a curtain from the decoded string;
						// every other type drives a light.
						if (deviceData.deviceType == "65" || deviceData.deviceType == "80" || deviceData.deviceType == "81") {
						//窗帘
							ControlCurtain controlCurtain = m_Instance.controlItemList [i].GetComponent<ControlCurtain> ();
							// No number for a report GetEpData does not decode (type 65, an 80/81 report not
							// starting 00/01): the curtain stays as it is rather than float.Parse(null) throwing.
							if (controlCurtain != null && resolveEpData._string != null) {
								controlCurtain.TweenPlay (float.Parse (resolveEpData._string));
							}
						} else {
							ControlLight controlLight = m_Instance.controlItemList [i].GetComponent<ControlLight> ();
							if (controlLight != null) {
								controlLight.port_contro_powerswitch (resolveEpData._bool);
								controlLight.port_contro_value (resolveEpData._value);
								// Color.clear means no colour was decoded, so the light keeps its
								// current colour.
								if (resolveEpData._color != Color.clear) {
									controlLight.port_contro_color (resolveEpData._color);
								}
							}
						}
					}
				} 
			}
			// Lamp data always drives a light whatever the device type. An item with both port and
			// lamp data has both applied, in that order.
			if (portdata.lampData != null) {
				Device_childs deviceData = LineTools.GetDeviceData (portdata.lampData.device_childId);
				for (int e = 0; e < deviceData.data.Count; e++) {
					if (portdata.lampData.ep == deviceData.data [e].ep) {
						ResolveEpData resolveEpData = ControlUtils.GetEpData (deviceData.deviceType, deviceData.data [e].epData, deviceData.data [e].ep);
						Debug.LogWarning ("改变该家具lampData");
						ControlLight controlLight = controlItemList [i].GetComponent<ControlLight> ();
						if (controlLight != null) {
							controlLight.port_contro_powerswitch (resolveEpData._bool);
							controlLight.port_contro_value (resolveEpData._value);
							if (resolveEpData._color != Color.clear) {
								controlLight.port_contro_color (resolveEpData._color);
							}
						}
					}
				} 
			}
		}
	}

	/// <summary>
	/// The one-touch branch reads the mouse API, which Unity feeds from the touch as button 0. With
	/// a real mouse touchCount stays 0, so none of this runs.
	/// </summary>
	void Update () {
		//按下鼠标
		if(Input.touchCount==1)
		{
			if (Input.GetMouseButtonDown (0)) {
				mouseStart = Input.mousePosition;
				cameraRootStart = CameraRoot.localEulerAngles;
				DragTime = Time.time;
				isDrag = false;
				// UpdateDrag clears canDrag when the press lands on an NGUI element, so pressing
				// the UI does not rotate the camera.
				UpdateDrag ();
			}

			if (Input.GetMouseButton(0))//在点击时移动镜头
			{
				if(!canDrag){
					return ;
				}
				// A press held longer than 0.2 s counts as a drag and is not treated as a tap on
				// release.
				if (Time.time - DragTime > 0.2f) {
					isDrag = true;
				}
				if (isScale)
					return;
				 // Rotation is 0.12 degrees per pixel: from a pitch of 300, moving the finger 100
				 // px up gives 288. Pitch is held within 272..355, and yaw follows horizontal
				 // movement.
				 float xDegree = cameraRootStart.x + (mouseStart.y - Input.mousePosition.y) * 0.12f;
				if (xDegree >= 355) {
					xDegree = 355;
				} else if (xDegree <= 272) {
					xDegree = 272;
				}
				CameraRoot.localEulerAngles = new Vector3(xDegree,cameraRootStart.y + (Input.mousePosition.x-mouseStart.x)*0.12f, CameraRoot.localEulerAngles.z);
				// Below 290 degrees the view is close to straight down, so the walls fade out.
				// Otherwise they fade back in. Both fades are stopped first so that only one
				// runs on the shared material at once.
				if (xDegree < 290) {
					StopCoroutine ("SetAllWallTransparentTrue");
					StopCoroutine ("SetAllWallTransparentFlase");
					StartCoroutine ("SetAllWallTransparentFlase");
				} else {
					StopCoroutine ("SetAllWallTransparentFlase");
					StopCoroutine ("SetAllWallTransparentTrue");
					StartCoroutine ("SetAllWallTransparentTrue");
				}
			}
			//抬起鼠标
			if(Input.GetMouseButtonUp(0))
			{
				// A release allows dragging again. A release that ends a pinch only clears
				// isScale; a short press with no drag is handled as a tap.
				canDrag = true;
				if (isScale) {
					isScale = false;
				} else {
					if (!isDrag) {
						UpdateRaycast ();
					}
				}
			}
		}else if(Input.touchCount==2){
			// When the second finger goes down, the gesture's start distance, midpoint, root
			// position and camera distance are stored, and the moves below are measured against
			// them.
			Vector2 firstPoint = Input.GetTouch (0).position;
			Vector2 secondPoint = Input.GetTouch (1).position;
			//按下时触点阶段为began
			if (Input.GetTouch (1).phase == TouchPhase.Began) {
				//首次双指开始记录两指之间的距离
				baseDis = Vector2.Distance (firstPoint, secondPoint);
				isScale = true;
				dragStart = ( Input.GetTouch (0).position+ Input.GetTouch (1).position)/2;
				cameraStart = CameraRoot.position;
				baseCameraDis = cameraDis;
				timePressStart = Time.time;//记录手指开始触碰的时间
				twoFingerState = 0;//双指操作重置为0
			} else if (Input.GetTouch (0).phase == TouchPhase.Moved || Input.GetTouch (1).phase == TouchPhase.Moved || Input.GetTouch (0).phase == TouchPhase.Stationary || Input.GetTouch (1).phase == TouchPhase.Stationary) {
				//双指正在移动
				//记录手指动作是前二后推或者其他，从始至终一组动作只对应一种操作状态，如果中途状态发生改变，则检测无效。
				float scale = baseDis / Vector2.Distance (firstPoint, secondPoint);
				// scale is above 1 when the fingers pinch together and below 1 when they spread;
				// baseDis 200 and a current distance of 180 give 1.11. The first clear change
				// decides the gesture: a distance change over 5% means zoom (2), and a midpoint
				// move over 30 px means pan (1). The pan test runs second, so pan wins when both
				// happen in one frame. The state resets only when a second finger goes down again.
				if (twoFingerState == 0) {//op == 0双指操作检测状态
					if (scale < 0.95f || scale > 1.05f) {//距离改变超过0.05==》算缩放检测
						twoFingerState = 2;

					}
					Vector2 dragCenter = (Input.GetTouch (0).position + Input.GetTouch (1).position) / 2;
					Debug.LogWarning ("移动距离==="+Vector2.Distance (dragCenter, dragStart));
					if (Vector2.Distance (dragCenter, dragStart) > 30) {//位移绝对距离大于像素点30====》算作平移
						twoFingerState = 1;
					}

				}
				if (twoFingerState == 1) {
					// The midpoint offset is rotated by the root's yaw so that panning follows the
					// screen. At yaw 0, moving 100 px right and 100 px up shifts the root by -1 on
					// X and -1 on Z.
					Vector2 dir = ((Input.GetTouch (0).position + Input.GetTouch (1).position) / 2 - dragStart );
					float horizontal = Mathf.Cos (CameraRoot.localEulerAngles.y*Mathf.Deg2Rad) * dir.x/100;
					float horizontal1 = Mathf.Sin (CameraRoot.localEulerAngles.y*Mathf.Deg2Rad) * dir.x/100;
					float vertical = Mathf.Sin ((180 - CameraRoot.localEulerAngles.y) * Mathf.Deg2Rad) * dir.y/100;
					float vertical1 = Mathf.Cos ((180 - CameraRoot.localEulerAngles.y) * Mathf.Deg2Rad) * dir.y/100;
					//锁定相机不能有Y轴的分量，只能是XOZ水平面的移动
					CameraRoot.position = new Vector3(cameraStart.x - horizontal - vertical,
						5, cameraStart.z + horizontal1 + vertical1);
				} else if (twoFingerState == 2) {
					//防止点击NGUI的物体与这里冲突
					isTouch = true;
					// Spreading brings the camera in, but not closer than 4; pinching moves it
					// out, but not past 35. From 10, a scale of 1.11 gives 11.1.
					if (scale <= 1) {
						cameraDis = baseCameraDis * scale;
						if (cameraDis < 4) {
							cameraDis = 4;
						}
						UnityEngine.Camera.main.transform.localPosition=new Vector3(0,cameraDis,0);
					} else {
						cameraDis = baseCameraDis * scale;
						if (cameraDis > 35) {
							cameraDis = 35;
						}
						UnityEngine.Camera.main.transform.localPosition=new Vector3(0,cameraDis,0);
					}
				}
			}
			//单个手指滑动阶段，切换双指操作状态时使用
			if (Input.GetTouch (0).phase == TouchPhase.Ended) {
				// When one of the two fingers lifts, the other becomes the new rotation start, so
				// the view does not jump when one-finger rotation resumes.
				mouseStart = Input.GetTouch (1).position;
				cameraRootStart = CameraRoot.localEulerAngles;
				isScale = false;

			} else if (Input.GetTouch (1).phase == TouchPhase.Ended) {
				mouseStart = Input.GetTouch (0).position;
				cameraRootStart = CameraRoot.localEulerAngles;
				isScale = false;
			}
		}
    }
	#region

	float timePressStart;//记录手指开始按下的时间

	/// <summary>
	/// 0 means undecided, 1 pan and 2 zoom.
	/// </summary>
	int twoFingerState;//根据手指动作记录操作状态，可以同时存在，0为初始状态

	/// <summary>
	/// Finger distance when the second finger went down; each frame divides it by the current
	/// distance.
	/// </summary>
	float baseDis;//首次放大、缩小手指按下距离

	/// <summary>
	/// cameraDis at gesture start; zoom scales this value, not the one from the last frame.
	/// </summary>
	float baseCameraDis;
	//开始拖动
	Vector2 dragStart;
	/// <summary>
	/// CameraRoot position at gesture start; each pan is an offset from it.
	/// </summary>
	Vector3 cameraStart;
	#endregion

	/// <summary>
	/// Time.time at the press, which Update compares against 0.2 s.
	/// </summary>
	float DragTime;//点击时间;

	private float dragTime = 0.3f;

	private bool canDrag = true;

	/// <summary>
	/// Becomes true once a press has lasted 0.2 s; a release while it is false counts as a tap.
	/// </summary>
	private bool isDrag=false;

	/// <summary>
	/// True while the camera is pulled toward a tapped device; a later tap that hits only floor or
	/// wall zooms back out.
	/// </summary>
	private bool selectDevice = false;//是否有选中的设备

    /// <summary>
    /// 是否处于拖拽中
    /// </summary>
    public void UpdateDrag()
    {
		// StopRay blocks both this check and tap selection; AnimationEnd sets it when the
		// two-choice panel opens.
		if (StopRay) {
			return;
		}
        // The ray is cast through the NGUI camera, and a hit on the NGUI layer means the press is
        // on the UI.
        Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hits = Physics.RaycastAll(ray);

        for (var i = 0; i < hits.Length; i++)
        {
            RaycastHit hit = hits[i];
			if (hit.transform.gameObject.layer == LayerMask.NameToLayer ("NGUI")) {
				canDrag = false;
				return;
			}

        }
    }

    /// <summary>
    /// Handles a tap. A hit on the NGUI layer ends it at once. Otherwise every hit not tagged floor
    /// or wall is sent by name as an Mqtt_Control message, and its port and lamp data, one or both,
    /// are passed to CameraZoomIn.
    /// </summary>
    public void UpdateRaycast()
    {
		if (StopRay) {
			return;
		}
        Ray rayTouch = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hitsTouch = Physics.RaycastAll(rayTouch);

        for (var i = 0; i < hitsTouch.Length; i++)
        {
            RaycastHit hitTouch = hitsTouch[i];
            Debug.LogWarning("layer =="+hitTouch.transform.gameObject.layer);

            if (hitTouch.transform.gameObject.layer == LayerMask.NameToLayer("NGUI"))
            {
				//检测到NGUI 取消拖拽
				isDrag=false;
				return;
            }

        }
		isTouch = false;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hits = Physics.RaycastAll(ray);

        for (var i = 0; i < hits.Length; i++)
        {
            RaycastHit hit = hits[i];
            if (hit.transform.tag != "floor" && hit.transform.tag != "wall")
            {
				UIMessageManager.SendMsg(UIMessageType.Mqtt_Control,hit.transform.name, 0);
				// The first selection also saves the camera distance. A later tap on another
				// device only moves the camera on to it.
				if (selectDevice == false) {//未选中设备 进入镜头拉伸
					selectDevice = true;
					lastCameraDis = cameraDis;
					PortData portdata = hit.transform.GetComponent<PortData> ();
					var array = new List<Data> ();
					if (portdata != null) {
						if (portdata.portData != null) {
							array.Add (portdata.portData);
						}
						if (portdata.lampData != null) {
							array.Add (portdata.lampData);
						}
					}
					// Objects without port or lamp data still send the message but do not move the
					// camera.
					if (array.Count > 0) {
						CameraZoomIn (hits [i].transform.position, array);
					}
				} else {
					PortData portdata = hit.transform.GetComponent<PortData> ();
					var array = new List<Data> ();
					if (portdata != null) {
						if (portdata.portData != null) {
							array.Add (portdata.portData);
						}
						if (portdata.lampData != null) {
							array.Add (portdata.lampData);
						}
					}
					if (array.Count > 0) {
						CameraZoomIn (hits [i].transform.position, array);
					}
				}
                isTouch = true;

            }
        }

		// isTouch was cleared above and is set again only by a hit that is neither floor nor wall.
		if (!isTouch){
			if (selectDevice) {
				selectDevice = false;
				CameraZoomOut ();
			}
        }
    }

	/// <summary>
	/// 镜头拉伸
	/// </summary>
	public void CameraZoomIn (Vector3 end, List<Data> dataList)
	{
		// Tweens CameraRoot to the target over 0.5 s with easeInQuad. iTween then calls
		// AnimationEnd with dataList, which holds the one or two entries built in UpdateRaycast.
		Hashtable hash=new Hashtable();
		hash.Add("easeType", iTween.EaseType.easeInQuad);
		hash.Add("islocal", true);
		hash.Add("time", 0.5f);
		hash.Add ("loopType", "none");
		hash.Add ("position", end);
		hash.Add ("oncomplete", "AnimationEnd");
		hash.Add ("oncompleteparams", dataList);
		iTween.MoveTo (CameraRoot.gameObject, hash);


	}

	void AnimationEnd(List<Data> dataList){
		if (dataList != null) {
			// One entry opens its control view directly. Two entries open a choice panel and set
			// StopRay, so taps and drag checks are ignored while it is up.
			if (dataList.Count == 1) {//只有一个设备 直接打开二级UI
				Singleton<Control3DView>.Instance.Show (dataList [0]);
			} else if(dataList.Count == 2){//两个设备需要选择打开
				

				Debug.LogWarning ("StopRay = true");
				StopRay = true;
				Singleton<SelectControlUIView>.Instance.Show (dataList);
			}
		}
	}
	/// <summary>
	/// 镜头回退
	/// </summary>
	public void CameraZoomOut ()
	{
		// Runs a 0.2 s iTween rotate on CameraRoot; its completion callback, AnimationEndClose,
		// closes both control views.
		Hashtable hash=new Hashtable();
		hash.Add("easeType", iTween.EaseType.easeInQuad);
		hash.Add("islocal", true);
		hash.Add("time", 0.2f);
		hash.Add ("loopType", "none");
		hash.Add ("oncomplete", "AnimationEndClose");
		iTween.RotateTo (CameraRoot.gameObject, hash);
	}

	void AnimationEndClose(){
		Singleton<Control3DView>.Instance.CloseIView();
		Singleton<SelectControlUIView>.Instance.CloseView(true);
	}
	/// <summary>
	/// Steps the camera up to 1 above cameraDis and back down, one step per end of frame, then sets
	/// the gesture state to pan.
	/// </summary>
	IEnumerator PlayDragAnim()
    {
        UnityEngine.Camera.main.transform.localPosition = new Vector3(0, cameraDis + 0.2f, 0);

        yield return new WaitForEndOfFrame();

        UnityEngine.Camera.main.transform.localPosition = new Vector3(0, cameraDis + 0.4f, 0);

        yield return new WaitForEndOfFrame();

        UnityEngine.Camera.main.transform.localPosition = new Vector3(0, cameraDis + 0.6f, 0);

        yield return new WaitForEndOfFrame();
        UnityEngine.Camera.main.transform.localPosition = new Vector3(0, cameraDis + 0.8f, 0);

        yield return new WaitForEndOfFrame();
        UnityEngine.Camera.main.transform.localPosition = new Vector3(0, cameraDis + 1,0);

        yield return new WaitForEndOfFrame();
        UnityEngine.Camera.main.transform.localPosition = new Vector3(0, cameraDis + 0.8f, 0);

        yield return new WaitForEndOfFrame();
        UnityEngine.Camera.main.transform.localPosition = new Vector3(0, cameraDis + 0.4f, 0);

        yield return new WaitForEndOfFrame();
        UnityEngine.Camera.main.transform.localPosition = new Vector3(0, cameraDis + 0.2f, 0);

        yield return new WaitForEndOfFrame();

        UnityEngine.Camera.main.transform.localPosition = new Vector3(0, cameraDis, 0);

		twoFingerState = 1;
    }

    /// <summary>
    /// Unsigned angle in degrees, 0 to 180, between the start-to-end direction and dir: (0,0) to
    /// (1,1) against (1,0) gives 45.
    /// </summary>
    float CalcAngleNormal(Vector2 startPos, Vector2 endPos, Vector2 dir)
    {
        Vector2 direction = endPos - startPos;

        return Vector2.Angle(direction, dir);
    }

	/// <summary>
	/// 把房间中所有墙设置为透明
	/// </summary>
	public IEnumerator SetAllWallTransparentFlase(){
		// Lowers alpha by 0.01 per frame and sets it to exactly 0 once the rest is within 0.01, so
		// a fade from 0.7 takes about 70 frames. For example, 0.015 becomes 0.005, which then
		// snaps to 0 and ends the loop.
		while (wallMaterial.color.a >0) {
			yield return new WaitForEndOfFrame ();
			wallMaterial.SetColor("_Color",new Color(wallMaterial.color.r,wallMaterial.color.g,wallMaterial.color.b,wallMaterial.color.a-0.01f));
			if(wallMaterial.color.a-0.01f <= 0){
				wallMaterial.SetColor("_Color",new Color(wallMaterial.color.r,wallMaterial.color.g,wallMaterial.color.b,0));
			}
		}
	}

	/// <summary>
	/// 把所有墙显示出来
	/// </summary>
	public IEnumerator SetAllWallTransparentTrue(){
		// Raises alpha by 0.01 per frame and snaps to exactly 0.7 once within 0.01 of it, so the
		// loop always stops at 0.7.
		while (wallMaterial.color.a <0.7) {
			yield return new WaitForEndOfFrame ();
			wallMaterial.SetColor("_Color",new Color(wallMaterial.color.r,wallMaterial.color.g,wallMaterial.color.b,wallMaterial.color.a+0.01f));
			if(wallMaterial.color.a+0.01f >= 0.7f){
				wallMaterial.SetColor("_Color",new Color(wallMaterial.color.r,wallMaterial.color.g,wallMaterial.color.b,0.7f));
			}
		}
	}
}

/// <summary>
/// Holds two corner points exactly as given; nothing checks their order.
/// </summary>
public class MyRect {

	public MyRect(Vector2 origin, Vector2 end){
		originPos = origin;
		bottomRight = end;
	}

	public Vector2 originPos { get; set; }

	public Vector2 bottomRight { get; set; }
}

/// <summary>
/// The constructor sets key, max and index; level stays 0 unless it is assigned.
/// </summary>
public class NodeData {

	public string nodeKey;

	public int nodeMax;

	public int curIndex;

	public int level;

	public NodeData(string key, int max, int index){
		nodeKey = key;
		nodeMax = max;
		curIndex = index;
	}
}
