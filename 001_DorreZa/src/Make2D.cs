/*
 * Runs a 2D floor-plan editor on a Unity UI canvas, keeping points and lines in string-keyed
 * dictionaries and drawing the grid, selection and helper lines with Vectrosity. Start builds the
 * drawing objects and loads saved points and lines from BlackBoard. It then finds rooms, fills
 * them with area meshes and labels, places devices and furniture, and sets the BlackBoard loading
 * flags. Update first checks whether the room has switched to 3D, and if so saves and changes
 * scene once both flags are set; otherwise it sends single-touch input to the handler for the
 * current drawType and turns two-finger input into a pinch zoom.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Vectrosity;
using System.Collections.Generic;
using DorreZa;
using DorreZa.Core;
using DorreZa.Net;
using DorreZa.Core.View;
using DorreZa.Message;
using DorreZa.Utils;

public partial class Make2D : MonoBehaviour
{
    /// <summary>
    /// Picks the per-frame handler in Update; during a pinch it is SetScale and last_drawType holds
    /// the mode to restore when the pinch ends.
    /// </summary>
    public DrawType drawType;
    public DrawType last_drawType;
    WallState m_WallState;
    /// <summary>
    /// Both statics are assigned in Init, so they point at whichever Make2D ran Init most recently.
    /// </summary>
    public static Camera m_Camera;
    public static Make2D m_Instance;
    public GameObject BtnDel;
    public bool isText;
    public MState m_State = MState.Stand;
    [SerializeField]
    private GraphicRaycaster m_GraphicRaycaster;      //新版射线检测UI组件。

    [SerializeField]
    private EventSystem m_EventSystem;

    //格子用的
    VectorLine gridLine;
    VectorLine gridLineBig;
    [SerializeField]
    int gridPixels = 30;
    [SerializeField]
    int gridPixelsBig = 30;
    private bool isSelect;
    private int index;

    [SerializeField]
    GameObject RectCompass;
    [SerializeField]
    Image[] RectArrows;
    Vector2 originPos;                //起点
    Vector2 bottomRight;
    public LineManager lineManager;
    /// <summary>
    /// Four markers made once in Init, parented to selectLine and kept hidden until needed.
    /// </summary>
    GameObject[] selectStaff = new GameObject[4];
    /// <summary>
    /// Shared texture scale applied to selectLine, dottedLine, both force lines and curLineLink.
    /// </summary>
    float textureSacle = 4;

    VectorLine selectLine;              //正在编辑的墙体
    [SerializeField]
    GameObject areaPanel;

    [SerializeField]
    GameObject StaffPrefab;

    [SerializeField]
    Material lineMaterial;

    public float wallHeight = 280;
    public float lineThickness = 8f;
    float border = 0;
    [SerializeField]
    int extraThickness = 10;

    Vector2 dragLineStart;      //移动线段选择时的起点
    Vector2 dragLineP1;
    Vector2 dragLineP2;

    [SerializeField]
    private RectTransform pointRectTF;//用与当前顶点操作的锚点对象

    [SerializeField]
    RectTransform UIRoot;
    [SerializeField]
    GameObject prefabPoint;
    public Dictionary<string, GameObject> pointDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// Keys of saved lines have the form "pointKeyA,pointKeyB"; LoadData splits them on the comma
    /// to rebuild each line between two points.
    /// </summary>
    public Dictionary<string, VectorLine> lineDic = new Dictionary<string, VectorLine>();
    public bool isAddLine = true;
    /// <summary>
    /// Counter used to name new points; Init takes two names from it, then LoadData replaces it
    /// with the saved pointMax so later points continue from the saved numbering.
    /// </summary>
    int pointNum;//顶点序号
    private string curSelectKey;
    public string lastSelectPointKey;//上次被选中的点
    public string selectPointKey;//被选中的点
    public string rayPointKey;
    public string rayLineKey;
    public bool FixedAxis;
    string startMergePoint = string.Empty;
    string startMergeLine = string.Empty;
    string endMergePoint = string.Empty;
    string endMergeLine = string.Empty;
    List<Vector2> DLPointList = new List<Vector2>();
    float durationPress = 0.4f;
    GameObject addPoint1;
    GameObject addPoint2;
    private bool canShow;

    //辅助线
    [SerializeField]
    GameObject Compass;
    [SerializeField]
    Image[] Arrows;
    VectorLine dottedLine;
    Vector2 startPoint;
    Vector2 endPoint;
    GameObject startPointObj;
    GameObject endPointObj;
    float timePressStart;
    private string lastPointKey = string.Empty;
    private int angleType;
    private int lastAngleType = 0;

    [SerializeField]
    private GameObject m_ImageMesh;
    /// <summary>
    /// Kept parallel to meshVertextList: DrawMesh adds one ImageMesh per polygon in the same loop,
    /// and GetCurMesh relies on index i meaning the same room in both.
    /// </summary>
    List<ImageMesh> meshList = new List<ImageMesh>();
    [SerializeField]
    private GameObject areaPrefab;
    VertexHelper vh = new VertexHelper();
    List<List<string>> pointVertext_List = new List<List<string>>();
    List<Vector2[]> meshVertextList = new List<Vector2[]>();
    List<string> pointKeyList = new List<string>();
    List<BaseLine> LineKeyList = new List<BaseLine>();
    //记录每个网格包含的墙长度
    Dictionary<int, int> lineLens = new Dictionary<int, int>();
    /// <summary>
    /// One area label per room, made by DrawMesh only while showArea is true.
    /// </summary>
    List<GameObject> areaPrefabObjs = new List<GameObject>();
    public bool showArea = true;
    public int meshIndex = -1;
    /// <summary>
    /// Sum of all room areas after the divide by 10000 in DrawMesh, passed to LineView and returned
    /// by GetTotalArea.
    /// </summary>
    private float totalArea;
    float doubleTime = 0;
    float doubleLastTime = 0;

    [SerializeField]
    float pointForce = 10;
    VectorLine forceLineX;
    VectorLine forceLineY;
    List<string> rayCastList = new List<string>();

    bool isDragBg = false;              //拖拽背景
    Vector2 oldInputPos;
    Vector2 oldRootPos;

    private float mScreenWidth;         //宽
    private float mScreenHeight;        //高

    /// <summary>
    /// Init anchors both grid lines at minus half these sizes, e.g. (-20000, -15000), relative to
    /// UIRoot's centre.
    /// </summary>
    int GridWidth = 40000;
    int GridHeight = 30000;

    Color lineColorSelect = new Color(0.94f, 0.914f, 0.733f);
    Color lineColor = new Color(0.404f, 0.404f, 0.404f);

    private CanvasScaler canvasScaler;

    public bool useNGUI = false;

    public bool showStaff = true;
    public Sprite pointNormal;
    public Sprite pointSelect;

    Dictionary<string, Vector2> savePoint = new Dictionary<string, Vector2>();
    Dictionary<string, float> saveLine = new Dictionary<string, float>();
    List<ItemData> saveItem = new List<ItemData>();
    List<MdeviceData> saveDevice = new List<MdeviceData>();

    public EveryData m_everyData;
    public List<VectorLine> linkLineList = new List<VectorLine>();

    public Image black_Mask;
    public int linkLineCount = 0;
    Color furniture_SelectColor = new Color(0.8862745f, 0.827451f, 0.47058824f);
    public Dictionary<int, GameObject> ItemDic = new Dictionary<int, GameObject>();
    public int selectItem = -1;
    public int selectPort = -1;
    [SerializeField]
    private GameObject labelPrefab;
    int itemIndex = 0;
    GameObject[] furnitureStaff = new GameObject[4];
    [SerializeField]
    GameObject furnitureStaff_prefab;
    string lineForceKey = string.Empty;
    public List<VectorLine> lineLinkList = new List<VectorLine>();
    public bool canXiFu = true;
    bool canMove_Item = false;
    private bool open3D = true;
    bool returnFurnitureView = false;
    public bool leaveEarly = false;
    float disMin;
    bool canLink = false;
    bool deviceSelected = false;
    public VectorLine curLineLink;
    float curAngle;
    Vector2 touchFristPos1;
    Vector2 touchFristPos2;
    float itemFristAngel;
    [SerializeField]
    Image aidedAngle;
    [SerializeField]
    RectTransform angleAnchor;
    float aidedLength;
    [SerializeField]
    Text angleText;
    Vector2 furnitureStartInputPos;
    Vector2 furnitureStartPos;
    [SerializeField]
    UnityEngine.UI.Image powerPrefab;
    [SerializeField]
    Sprite[] powerSprites;
    [SerializeField]
    UnityEngine.UI.Image power_light_Prefab;
    [SerializeField]
    Sprite[] power_light_Sprites;
    [SerializeField]
    UnityEngine.UI.Image switchPrefab;
    //阀值
    float switchWidth = 36;
    /// <summary>
    /// Pinch reference values; a baseDis below 1 means no pinch is in progress, and it is reset to
    /// 0 when the pinch ends.
    /// </summary>
    float baseDis;
    float baseScale;
    float curTime;
    float lastTime;
    string curMeshName;
    string lastMeshName;
    int mesh_LineIndex;
    int mesh_LastLineIndex;
    int find_Index;
    int[,] graphData;
    List<BaseLine> meshLineList = new List<BaseLine>();
    List<int[]> allCycles;

    // Use this for initialization
    void Start()
    {
        open3D = true;
        // The three collections are recreated before Init and LoadData, so each Start begins with
        // empty point, line and item maps.
        pointDic = new Dictionary<string, GameObject>();
        lineDic = new Dictionary<string, VectorLine>();
        ItemDic = new Dictionary<int, GameObject>();
        LoadSetting();
        Init();
        // isLoadData is a one-shot request: both end flags are cleared first so Update will not
        // switch to 3D while loading, and the request is cleared once LoadData returns.
        if (BlackBoard.isLoadData)
        {
            BlackBoard.isLoadEnd = false;
            BlackBoard.isLoadEnd2 = false;
            LoadData();
            BlackBoard.isLoadData = false;
        }
        // BFS and DrawMesh run after LoadData so that rooms are found from the loaded walls; with
        // no saved data they run on an empty plan. The devices and then the furniture follow,
        // each stage setting its flag.
        BFS();
        DrawMesh();
        LoadDevice();
        // Update starts the 3D switch only after both flags are true; isLoadEnd is set here after
        // devices, and isLoadEnd2 is set at the end of LoadItem.
        BlackBoard.isLoadEnd = true;
        LoadItem();
        // The devices' live state follows the room's gateways.
        mqtt.StartMqtt(BlackBoard.device_gwIds);
    }

    void Init()
    {
        // Must run before any code that reaches this editor through m_Instance or m_Camera.
        m_Instance = this;
        m_Camera = Camera.main;

        mScreenWidth = Screen.width;
        mScreenHeight = Screen.height;

        // Moving UIRoot to last and then to index 0 leaves it first among its siblings, so it
        // draws beneath them.
        UIRoot.SetAsLastSibling();
        UIRoot.SetSiblingIndex(0);
        // The scaler's scaleFactor acts as the zoom; widths and label sizes are divided by it so
        // they keep a steady on-screen size, e.g. 2f / 2 gives a width of 1 at zoom 2.
        canvasScaler = pointRectTF.gameObject.GetComponent<CanvasScaler>();
        // Created with no points; MakeGrid fills both grid lines.
        gridLine = new VectorLine("Grid", new Vector2[0], null, 2f / canvasScaler.scaleFactor);
        gridLine.rectTransform.SetParent(UIRoot.transform, false);
        gridLine.rectTransform.SetSiblingIndex(1);

        gridLine.rectTransform.anchorMin = gridLine.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
        gridLine.rectTransform.anchoredPosition = new Vector2(-GridWidth / 2, -GridHeight / 2);

        gridLineBig = new VectorLine("Grid", new Vector2[0], null,  2f / canvasScaler.scaleFactor);
        gridLineBig.rectTransform.SetParent(UIRoot.transform, false);
        gridLineBig.rectTransform.SetSiblingIndex(2);
        gridLineBig.rectTransform.anchorMin = gridLineBig.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
        gridLineBig.rectTransform.anchoredPosition = new Vector2(-GridWidth / 2, -GridHeight / 2);
        MakeGrid();

        //初始化当前线段
        selectLine = new VectorLine("Select", new Vector2[5], null, lineThickness, LineType.Continuous, Joins.Fill);
        selectLine.rectTransform.SetParent(UIRoot.transform, false);
        selectLine.rectTransform.SetSiblingIndex(5);
        selectLine.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
        selectLine.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);

        selectLine.textureScale = textureSacle;

        selectLine.SetColor(Color.grey);
        // Far-off start position so freshly made markers stay out of view until placed.
        Vector2 hidePos = new Vector2(-5000, -5000);
        for (int i = 0; i < selectStaff.Length; i++)
        {
            // Only empty slots are filled, so a second Init call does not duplicate the markers.
            if (selectStaff[i] == null)
            {
                selectStaff[i] = Instantiate(StaffPrefab, hidePos, Quaternion.identity);
                selectStaff[i].transform.SetParent(selectLine.rectTransform, false);
                selectStaff[i].GetComponent<RectTransform>().SetSiblingIndex(10);
                selectStaff[i].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < furnitureStaff.Length; i++)
        {
            if (furnitureStaff[i] == null)
            {
                furnitureStaff[i] = Instantiate(furnitureStaff_prefab, hidePos, Quaternion.identity);
                furnitureStaff[i].transform.SetParent(UIRoot, false);
                furnitureStaff[i].GetComponent<RectTransform>().SetSiblingIndex(20);
                furnitureStaff[i].gameObject.SetActive(false);
            }
        }


        //辅助线
        dottedLine = new VectorLine("dottedLine", new Vector2[2], null, lineThickness, LineType.Continuous, Joins.Fill);
        dottedLine.rectTransform.SetParent(UIRoot.transform, false);
        dottedLine.rectTransform.SetSiblingIndex(5);
        dottedLine.textureScale = textureSacle;
        dottedLine.SetColor(Color.grey);
        GameObject staff = Instantiate(StaffPrefab, hidePos, Quaternion.identity);
        staff.transform.SetParent(dottedLine.rectTransform, false);
        staff.GetComponent<RectTransform>().SetSiblingIndex(10);
        // With pointNum starting at 0, these two helper points take numbers 0 and 1 and pointNum
        // becomes 2, before LoadData overwrites it.
        startPointObj = AddPoint(LineTools.GetPointName(pointNum++), Vector2.zero);
        startPointObj.SetActive(false);
        endPointObj = AddPoint(LineTools.GetPointName(pointNum++), Vector2.zero);
        endPointObj.SetActive(false);

        // forceLineX and forceLineY are identical green helper lines, one for each axis.
        forceLineX = new VectorLine("auxiliaryLine", new Vector2[2], lineMaterial, 6, LineType.Continuous, Joins.Weld);
        forceLineX.rectTransform.SetParent(UIRoot.transform, false);
        forceLineX.rectTransform.SetSiblingIndex(15);
        forceLineX.textureScale = textureSacle;
        forceLineX.SetColor(new Color(0.58f, 1, 0.52f));
        forceLineY = new VectorLine("auxiliaryLine", new Vector2[2], lineMaterial, 6, LineType.Continuous, Joins.Weld);
        forceLineY.rectTransform.SetParent(UIRoot.transform, false);
        forceLineY.rectTransform.SetSiblingIndex(15);
        forceLineY.textureScale = textureSacle;
        forceLineY.SetColor(new Color(0.58f, 1, 0.52f));

        curLineLink = new VectorLine("linelink", new Vector2[2], lineMaterial, 6, LineType.Continuous, Joins.Weld);
        curLineLink.rectTransform.SetParent(UIRoot.transform, false);
        curLineLink.rectTransform.SetSiblingIndex(20);
        curLineLink.textureScale = textureSacle;
        curLineLink.SetColor(new Color(0.58f, 1, 0.52f));
    }
    public void LoadData()
    {
        // Continuing from the saved maximum keeps new point names from reusing saved numbers.
        pointNum = BlackBoard.m_everyData.pointMax;
        savePoint = BlackBoard.m_everyData.savePoint;
        saveLine = BlackBoard.m_everyData.saveLine;
        // DrawMesh reads this list by room index to pick each floor texture, so its order must
        // match the order in which rooms are found.
        BlackBoard.meshDataList = BlackBoard.m_everyData.saveMesh;

        if (savePoint.Count != 0)
        {
            foreach (var item in savePoint)
            {
                AddPointToDic(item.Key, item.Value);
            }
        }

        if (saveLine.Count != 0)
        {
            System.Collections.IDictionaryEnumerator ie = saveLine.GetEnumerator();
            while (ie.MoveNext())
            {
                // keys[0] and keys[1] are the two endpoint keys; the value is parsed back into a
                // float for AddLineToDic.
                string[] keys = ie.Key.ToString().Split(',');
                AddLineToDic(keys[0], keys[1], float.Parse(ie.Value.ToString()));
            }
        }
    }
    public void LoadItem()
    {
        saveItem = BlackBoard.m_everyData.saveItem;
        if (saveItem != null && saveItem.Count != 0)
        {
            foreach (var data in saveItem)
            {
                AddItem(data.name, data.Pos2D, data);
            }
        }
        // Set even when there are no saved items, so the 3D switch in Update is never held back by
        // an empty list.
        BlackBoard.isLoadEnd2 = true;
    }
    public void LoadDevice()
    {
        // With no saved data this returns before UpdateItem runs.
        if (BlackBoard.m_everyData == null) return;
        saveDevice = BlackBoard.m_everyData.saveDevice;
        if (saveDevice != null && saveDevice.Count != 0)
        {
            foreach (var data in saveDevice)
            {
                AddItem_Device(data.deviceID, data.Pos2D, data);
            }
        }
        UpdateItem();
    }
    IEnumerator Go3D()
    {
        // Zooms out to 0.2, the lowest zoom the pinch allows, and waits one short delay before
        // saving. Saving comes before the scene change so the 3D scene can read Save3D_Data's
        // output and cur_everyData.
        Singleton<LoadView>.Instance.ShowLoading("3D");
        SetScaleFactor(0.2f);
        yield return new WaitForSeconds(0.01f);
        Save3D_Data();
        BlackBoard.cur_everyData = m_Instance.SaveEveryData();
        UIMessageManager.SendMsg(UIMessageType.UI_LoadingView_ChangeScene_End, null, 0f);
        SceneManager.Instance.ChangeScene(SceneIndex.Home3D, false);
    }


    void Update()
    {
        // In 3D state all editing input is skipped; open3D lets the coroutine start only once per
        // Start.
        if (BlackBoard.ROOM_STATE == "3D")
        {
            if (BlackBoard.isLoadEnd && BlackBoard.isLoadEnd2 && open3D)
            {
                Debug.LogWarning("切换");
                StartCoroutine(Go3D());
                open3D = false;
            }
            return;

        }
        // Runs before the useNGUI check, so link lines keep animating even while NGUI handles
        // input.
        if (deviceSelected)
        {
            playLinkLineList();
        }
        if (useNGUI)
        {
            return;
        }
        // Furniture updates every frame whatever the touch count; the other modes need exactly one
        // touch.
        switch (drawType)
        {
            case DrawType.Furniture:
                UpdateFurniture();
                break;
        }
        if (Input.touchCount == 1)
        {
            switch (drawType)
            {
                case DrawType.Rect:
                    UpdateRect();
                    break;
                case DrawType.Wall:
                    UpdateWall();
                    break;
                case DrawType.Door:
                    UpdateDoor();
                    break;
                case DrawType.SetScale:
                    // Unity reports the first touch as mouse button 0 by default, so lifting the
                    // finger ends SetScale and restores the saved mode.
                    if (Input.GetMouseButtonUp(0))
                    {
                        baseDis = 0;
                        drawType = last_drawType;
                    }
                    break;
            }
        }
        else if (Input.touchCount == 2 && drawType != DrawType.Furniture)
        {//两点缩放

            var finger1 = Input.GetTouch(0);
            var finger2 = Input.GetTouch(1);
            Vector2 p1 = finger1.position;
            Vector2 p2 = finger2.position;

            // Only when both fingers lift does the pinch end and the previous mode come back.
            if (finger1.phase == TouchPhase.Ended && finger2.phase == TouchPhase.Ended)
            {
                baseDis = 0;
                drawType = last_drawType;
            }
            else
            {
                // On the first pinch frame, the finger distance and current zoom become the
                // reference, and the current mode is saved before switching to SetScale.
                if (baseDis < 1)
                {//第一时刻
                    baseDis = Vector2.Distance(p1, p2);
                    baseScale = canvasScaler.scaleFactor;
                    last_drawType = drawType;
                    drawType = DrawType.SetScale;
                }

                if (showArea)
                {
                    for (int i = 0; i < areaPrefabObjs.Count; i++)
                    {

                        // Label size is divided by zoom so it stays constant on screen, e.g. at
                        // zoom 2 the box is 55×32/2=16 and the font is 10.
                        areaPrefabObjs[i].GetComponent<RectTransform>().sizeDelta = new Vector2(110, 32) / canvasScaler.scaleFactor;
                        areaPrefabObjs[i].GetComponentInChildren<Text>().fontSize = Mathf.FloorToInt(20 / canvasScaler.scaleFactor);
                    }
                }

                float dis = Vector2.Distance(p1, p2);
                // Zoom scales with finger spread, e.g. baseDis 200, current distance 300 and
                // baseScale 1 give 1.5; results are clamped to the range 0.2–5.
                float scale = dis / baseDis * baseScale;
                if (scale < 0.2f)
                {
                    scale = 0.2f;
                }
                else if (scale > 5f)
                {
                    scale = 5f;
                }
                SetScaleFactor(scale);

                // After any zoom the grid width becomes 1/scale, narrower than the 2/scale set in
                // Init.
                gridLine.SetWidth(1 / canvasScaler.scaleFactor);
                gridLine.Draw();
                gridLineBig.SetWidth(1 / canvasScaler.scaleFactor);
                gridLineBig.Draw();
            }
        }
    }
    #region 面积分割

    public void UpdateMesh()
    {

    }

    /// <summary>
    /// Returns the first room polygon that contains the point, or null when the point lies outside
    /// every room.
    /// </summary>
    public ImageMesh GetCurMesh(Vector2 input)
    {
        for (int i = 0; i < meshVertextList.Count; i++)
        {
            if (TriangleSubdivisionForArea.IsPointInPolygon(input, meshVertextList[i]))
            {
                return meshList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Rebuilds every room from scratch: old meshes and labels are destroyed, SelectMeshVertex
    /// refills meshVertextList, and one mesh and label is made per polygon.
    /// </summary>
    public void DrawMesh()
    {
        for (int i = 0; i < meshList.Count; i++)
        {
            Destroy(meshList[i].gameObject);
        }
        meshList.Clear();
        lineLens.Clear();
        meshVertextList.Clear();
        for (int i = 0; i < areaPrefabObjs.Count; i++)
        {
            Destroy(areaPrefabObjs[i].gameObject);
        }
        areaPrefabObjs.Clear();

        SelectMeshVertex();

        totalArea = 0;

        for (int i = 0; i < meshVertextList.Count; i++)
        {
            var go = Instantiate(m_ImageMesh, Vector3.zero, Quaternion.identity);
            go.transform.SetParent(this.UIRoot.transform, false);
            var imageMesh = go.GetComponent<ImageMesh>();
            go.name = "imageMesh" + i;
            imageMesh.GetComponent<RawImage>().rectTransform.SetSiblingIndex(4);
            imageMesh.GetComponent<RawImage>().SetVerticesDirty();
            imageMesh.Vertices = meshVertextList[i];
            // When saved room data exists, entry i supplies the floor style and texture; the
            // colour is the same in both branches.
            if (BlackBoard.meshDataList != null)
            {
                imageMesh.SetColor(MyColor.floorColors[0]);
                imageMesh.SetTexture(ImageTools.m_Instance.GetFloorTexture(BlackBoard.meshDataList[i].style), BlackBoard.meshDataList[i].style);
            }
            else
            {
                imageMesh.SetColor(MyColor.floorColors[0]);
            }
            imageMesh.ModifyMesh(vh);
            meshList.Add(imageMesh);

            // Polygon area divided by 10000 gives the value shown in ㎡, e.g. a 300×400 polygon
            // gives 120000/10000 = 12.00.
            float meshArea = TriangleSubdivisionForArea.CalculateArea(meshVertextList[i]) / 10000;
            totalArea += meshArea;

            if (showArea)
            {
                GameObject obj = Instantiate(areaPrefab, Vector3.zero, Quaternion.identity);
                obj.GetComponentInChildren<Text>().text = meshArea.ToString("F2") + "㎡";
                obj.transform.SetParent(this.UIRoot.transform, false);
                // Each label is placed at the centre point that CalcAreaCore computes for its
                // room's polygon.
                obj.GetComponent<RectTransform>().anchoredPosition = TriangleSubdivisionForArea.CalcAreaCore(meshVertextList[i]);
                obj.GetComponent<RectTransform>().SetSiblingIndex(5);
                areaPrefabObjs.Add(obj);
            }
            else
            {
                for (int j = 0; j < areaPrefabObjs.Count; j++)
                {
                    if (areaPrefabObjs[j].activeSelf)
                    {
                        areaPrefabObjs[j].SetActive(false);
                    }
                }
            }
        }
        if (showArea)
        {
            for (int i = 0; i < areaPrefabObjs.Count; i++)
            {
                areaPrefabObjs[i].GetComponent<RectTransform>().sizeDelta = new Vector2(110, 32) / canvasScaler.scaleFactor;
                areaPrefabObjs[i].GetComponentInChildren<Text>().fontSize = Mathf.FloorToInt(20 / canvasScaler.scaleFactor);
            }
        }
        // Sends the new total to the line view after every rebuild.
        Singleton<LineView>.Instance.SetArea(totalArea);
    }
    public float GetTotalArea()
    {
        return totalArea;
    }
    #endregion

    /// <summary>
    /// The three steps run in this order every frame; each acts only on its own input event.
    /// </summary>
    public void UpdateRect()
    {
        Rect_Down();
        Rect_Move();
        Rect_Up();
    }
    public void Rect_Down()
    {
        // GetMouseButtonDown is true only on the press frame, so the press time and the input and
        // UIRoot positions are captured once per press.
        if (Input.GetMouseButtonDown(0))
        {
            timePressStart = Time.time;
            oldInputPos = Input.mousePosition;
            oldRootPos = UIRoot.anchoredPosition;
        }
    }
}
