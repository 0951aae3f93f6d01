/*
 * Provides the editing helpers behind a 2D floor plan made of point markers held in pointDic (key
 * "P" plus a number, each with a RectTransform) and lines held in lineDic and lineManager, whose
 * names LineTools splits back into two point keys. Pointer input comes in through graphic raycasts
 * and VectorLine hit tests, with the cursor converted into UIRoot-local coordinates by
 * ScreenToUGUI. Dragging uses snap guides on the x and y axes, highlighting, and merges that
 * rewire lines from one point to another or split a line at a point. Room detection runs in order:
 * GetGraphData turns every line name into a numeric edge pair for NetWorkX, BFS filters the cycles
 * found into pointVertext_List, and SelectMeshVertex and SaveMeshData turn those outlines into
 * polygons and MeshData entries in BlackBoard. A second path over meshLineList (FindLine,
 * AddPointKey, RemoveNotConnectLine) walks connected BaseLines using the shared fields find_Index,
 * mesh_LineIndex, pointKeyList, LineKeyList and lineLens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DorreZa.Net;
using Vectrosity;
using UnityEngine.SceneManagement;

public partial class Make2D : MonoBehaviour
{

    /// <summary>
    /// 删除线
    /// </summary>
    private void DeleteLineToDic(VectorLine vl)
    {
        // A line whose name is not registered in lineDic is left alone, so lineManager and lineDic
        // are only changed together.
        if (!lineDic.ContainsKey(vl.name))
        {
            return;
        }
        if (vl != null)
        {
            // Disabling it through lineManager and dropping the dictionary entry means
            // GetGraphData no longer treats this line as a graph edge.
            lineManager.DisableLine(vl);
            lineDic.Remove(vl.name);
        }
    }

    /// <summary>
    /// 矩形顶点
    /// </summary>
    private Vector2[] GetRectVector(Vector2 zuoshang, Vector2 youxia)
    {
        // vs[0] is zuoshang, vs[1] takes youxia's x with zuoshang's y, vs[2] is youxia, vs[3]
        // takes zuoshang's x with youxia's y, so neighbouring entries are rectangle edges; e.g.
        // (0,10) and (20,0) give (0,10),(20,10),(20,0),(0,0).
        Vector2[] vs = new Vector2[4];
        vs[0] = zuoshang;
        vs[1] = new Vector2(youxia.x, zuoshang.y);
        vs[2] = youxia;
        vs[3] = new Vector2(zuoshang.x, youxia.y);
        return vs;
    }

    /// <summary>
    /// 点击线
    /// </summary>
    private bool IsTouchLine()
    {
        // Each managed line is tested against the cursor in UIRoot space, widened by
        // extraThickness; Selected writes the hit segment into the shared index field, and a
        // negative index counts as a miss. The first hit ends the search.
        for (int i = 0; i < lineManager.lineCount; i++)
        {
            if (lineManager.lines[i].Selected(ScreenToUGUI(Input.mousePosition), extraThickness, ref index) && index >= 0)
            {
                return true;
            }
        }
        return false;
    }

    public void ShowDelButton(Vector2 mousePos, bool isShow = true)
    {
        if (isShow)
        {
            BtnDel.transform.SetAsLastSibling();
            // The button sits 100 units right of and 100 below the cursor in UIRoot space;
            // SetAsLastSibling draws it above its siblings. When hiding, the position is not
            // touched.
            BtnDel.GetComponent<RectTransform>().anchoredPosition = ScreenToUGUI(mousePos) + new Vector2(100, -100);
        }
        BtnDel.SetActive(isShow);
    }

    /// <summary>
    /// 不能绘制矩形
    /// </summary>
    bool NotDrawRect()
    {
        // A rectangle is refused when its width or height between originPos and bottomRight is
        // below lineThickness; e.g. lineThickness 4 with corners (0,0) and (3,50) gives width 3,
        // so this returns true.
        return Mathf.Abs(originPos.x - bottomRight.x) < lineThickness || Mathf.Abs(originPos.y - bottomRight.y) < lineThickness;
    }

    /// <summary>
    /// 绘制重置
    /// </summary>
    public void DrawReSet()
    {
        // Both corners collapse to zero and the selection line is redrawn, which shrinks the
        // visible rectangle to a point before the state returns to Stand.
        originPos = bottomRight = Vector2.zero;
        selectLine.MakeRect(originPos, bottomRight);
        selectLine.Draw();
        m_State = MState.Stand;
        ShowRectCompass(false, Vector2.zero);
    }

    private void EditorReset()
    {
        // The selected point key is kept only while the name returned by the UI raycast contains
        // "P"; the current line selection is always cleared.
        if (!CheckGuiRaycastObjects_string().Contains("P"))
        {
            selectPointKey = string.Empty;
        }
        curSelectKey = string.Empty;
    }

    /// <summary>
    /// 检查x轴磁力线
    /// </summary>
    private string CheckMagneticForceX(string targetKey)
    {
        // An unknown target key returns empty before any guide line is changed.
        if (!pointDic.ContainsKey(targetKey))
        {
            return string.Empty;
        }
        IDictionaryEnumerator iter = pointDic.GetEnumerator();
        while (iter.MoveNext())
        {
            if (targetKey != iter.Key.ToString())
            {
                // Looks for another point whose y is within pointForce of the target's y; the
                // first match in the dictionary's enumeration order wins. E.g. pointForce 10,
                // target (50,102), other (200,97): |102-97| = 5 < 10, so a horizontal guide runs
                // from (200,97) to (50,97).
                if (Mathf.Abs(pointDic[targetKey].GetComponent<RectTransform>().anchoredPosition.y - pointDic[iter.Key.ToString()].GetComponent<RectTransform>().anchoredPosition.y) < pointForce)
                {
                    List<Vector2> vectorList = new List<Vector2>();
                    vectorList.Add(pointDic[iter.Key.ToString()].GetComponent<RectTransform>().anchoredPosition);
                    vectorList.Add(new Vector2(pointDic[targetKey].GetComponent<RectTransform>().anchoredPosition.x, pointDic[iter.Key.ToString()].GetComponent<RectTransform>().anchoredPosition.y));
                    forceLineX.points2 = vectorList;
                    forceLineX.SetColor(new Color(0.58f, 1f, 0.52f, 1));
                    forceLineX.Draw();
                    // -Time.time * 2 % 1 stays in (-1, 0], so the dashed texture scrolls by one
                    // full repeat every half second while redrawn; e.g. at 1.3 s the offset is
                    // -0.6.
                    forceLineX.textureOffset = -Time.time * 2.0f % 1;
                    // The returned key is the point whose y the dragged point should snap to.
                    return iter.Key.ToString();

                }
                else
                {
                    // Each non-matching point makes the guide transparent; a later match in the
                    // same loop sets the green colour again before returning.
                    forceLineX.SetColor(new Color(0, 0, 0, 0));
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 检查y轴磁力线
    /// </summary>
    private string CheckMagneticForceY(string targetKey)
    {
        if (!pointDic.ContainsKey(targetKey))
        {
            return string.Empty;
        }
        IDictionaryEnumerator iter = pointDic.GetEnumerator();
        while (iter.MoveNext())
        {
            if (targetKey != iter.Key.ToString())
            {
                // Same search as the x version but on x: a point whose x lies within pointForce of
                // the target's x gives a vertical guide from that point down or up to the target's
                // y.
                if (Mathf.Abs(pointDic[targetKey].GetComponent<RectTransform>().anchoredPosition.x - pointDic[iter.Key.ToString()].GetComponent<RectTransform>().anchoredPosition.x) < pointForce)
                {
                    List<Vector2> vectorList = new List<Vector2>();
                    vectorList.Add(pointDic[iter.Key.ToString()].GetComponent<RectTransform>().anchoredPosition);
                    vectorList.Add(new Vector2(pointDic[iter.Key.ToString()].GetComponent<RectTransform>().anchoredPosition.x, pointDic[targetKey].GetComponent<RectTransform>().anchoredPosition.y));
                    forceLineY.points2 = vectorList;
                    forceLineY.SetColor(new Color(0.58f, 1f, 0.52f, 1));
                    forceLineY.Draw();
                    forceLineY.textureOffset = -Time.time * 2.0f % 1;
                    return iter.Key.ToString();
                }
                else
                {
                    forceLineY.SetColor(new Color(0, 0, 0, 0));
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 检查是否选中GUI对象
    /// </summary>
    private bool CheckGuiRaycastObjects()
    {
        // The pointer event is raycast only through m_GraphicRaycaster, so graphics under other
        // raycasters are not counted.
        UnityEngine.EventSystems.PointerEventData eventData = new UnityEngine.EventSystems.PointerEventData(m_EventSystem);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        List<UnityEngine.EventSystems.RaycastResult> list = new List<UnityEngine.EventSystems.RaycastResult>();
        m_GraphicRaycaster.Raycast(eventData, list);

        return list.Count > 0;
    }

    /// <summary>
    /// 获取射线检测到的UI对象名称
    /// </summary>
    private string CheckGuiRaycastObjects_string()
    {
        // Gives the first hit whose name contains "Button"; failing that, the name of the last hit
        // walked, or an empty string when nothing is under the cursor.
        string name = string.Empty;
        UnityEngine.EventSystems.PointerEventData eventData = new UnityEngine.EventSystems.PointerEventData(m_EventSystem);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        List<UnityEngine.EventSystems.RaycastResult> list = new List<UnityEngine.EventSystems.RaycastResult>();
        m_GraphicRaycaster.Raycast(eventData, list);

        if (list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                name = list[i].gameObject.name;
                if (name.Contains("Button"))
                {
                    return name;
                }
            }
        }
        return name;
    }

    /// <summary>
    /// Names of every graphic under the mouse, in the order the raycaster returns them; empty list
    /// when nothing is hit.
    /// </summary>
    private List<string> CheckGuiRaycastObjects_List()
    {
        List<string> strList = new List<string>();
        UnityEngine.EventSystems.PointerEventData eventData = new UnityEngine.EventSystems.PointerEventData(m_EventSystem);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        List<UnityEngine.EventSystems.RaycastResult> list = new List<UnityEngine.EventSystems.RaycastResult>();
        m_GraphicRaycaster.Raycast(eventData, list);

        if (list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                strList.Add(list[i].gameObject.name);
            }
        }
        return strList;
    }

    /// <summary>
    /// Same as the overload above but raycasts at the given screen position, such as a touch point,
    /// not at the mouse.
    /// </summary>
    private List<string> CheckGuiRaycastObjects_List(Vector3 touchPoint)
    {
        List<string> strList = new List<string>();
        UnityEngine.EventSystems.PointerEventData eventData = new UnityEngine.EventSystems.PointerEventData(m_EventSystem);
        eventData.pressPosition = touchPoint;
        eventData.position = touchPoint;
        List<UnityEngine.EventSystems.RaycastResult> list = new List<UnityEngine.EventSystems.RaycastResult>();
        m_GraphicRaycaster.Raycast(eventData, list);

        if (list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                strList.Add(list[i].gameObject.name);
            }
        }
        return strList;
    }

    /// <summary>
    /// Returns the hit GameObjects themselves, in raycaster order, for callers that need components
    /// and not names.
    /// </summary>
    private List<GameObject> Raycast_UGUIObjects_List()
    {
        List<GameObject> result = new List<GameObject>();
        UnityEngine.EventSystems.PointerEventData eventData = new UnityEngine.EventSystems.PointerEventData(m_EventSystem);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        List<UnityEngine.EventSystems.RaycastResult> list = new List<UnityEngine.EventSystems.RaycastResult>();
        m_GraphicRaycaster.Raycast(eventData, list);

        if (list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                result.Add(list[i].gameObject);
            }
        }
        return result;
    }

    /// <summary>
    /// Keeps only hits tagged "furniture" or "device"; pos is a screen position, not a UIRoot
    /// position.
    /// </summary>
    private List<GameObject> Raycast_Furniture_List(Vector2 pos)
    {
        List<GameObject> result = new List<GameObject>();
        UnityEngine.EventSystems.PointerEventData eventData = new UnityEngine.EventSystems.PointerEventData(m_EventSystem);
        eventData.pressPosition = pos;
        eventData.position = pos;
        List<UnityEngine.EventSystems.RaycastResult> list = new List<UnityEngine.EventSystems.RaycastResult>();
        m_GraphicRaycaster.Raycast(eventData, list);

        if (list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].gameObject.tag == "furniture" || list[i].gameObject.tag == "device")
                {
                    result.Add(list[i].gameObject);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 检查射线
    /// </summary>
    private string CheckRay(string selectKey, List<string> rayList)
    {
        // The first name that differs from the dragged point, contains "P", and is neither "P0"
        // nor "P1" is the point to snap to; an empty string means no candidate.
        for (int i = 0; i < rayList.Count; i++)
        {
            if (rayList[i] != selectKey && rayList[i].Contains("P") && rayList[i] != "P0" && rayList[i] != "P1")
            {
                return rayList[i];
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 检查其他线
    /// </summary>
    private string CheckOtherLine(string selectKey)
    {
        // Unlike CheckTouchLine, lines that have selectKey as an endpoint are skipped, so a
        // dragged point is not matched against its own lines.
        for (int i = 0; i < lineManager.lineCount; i++)
        {
            string[] lineIndex = LineTools.GetLineTwoPointNames(lineManager.lines[i].name);
            if (lineIndex[0] != selectKey && lineIndex[1] != selectKey && lineManager.lines[i].Selected(ScreenToUGUI(Input.mousePosition), extraThickness, ref index) && index >= 0)
            {
                return lineManager.lines[i].name;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 鼠标是否触碰到线
    /// </summary>
    private string CheckTouchLine()
    {
        for (int i = 0; i < lineManager.lineCount; i++)
        {
            if (lineManager.lines[i].Selected(ScreenToUGUI(Input.mousePosition), extraThickness, ref index) && index >= 0)
            {
                // The hit also becomes curSelectKey; on a miss curSelectKey keeps its old value.
                curSelectKey = lineManager.lines[i].name;
                return lineManager.lines[i].name;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 触碰点缩放变化
    /// </summary>
    private void TouchPoint(bool isTouch)
    {
        // The hovered point grows to 1.5 times its size; the un-touch branch restores scale 1 and
        // clears rayPointKey, so the next touch needs a fresh key.
        if (isTouch)
        {
            if (rayPointKey != string.Empty && pointDic.ContainsKey(rayPointKey))
            {
                pointDic[rayPointKey].GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
        }
        else
        {
            if (rayPointKey != string.Empty && pointDic.ContainsKey(rayPointKey))
            {
                pointDic[rayPointKey].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                rayPointKey = string.Empty;
            }
        }
    }

    /// <summary>
    /// 触碰线颜色变化
    /// </summary>
    private void TouchLine(bool isTouch)
    {
        // Unknown keys, an empty one included, return before any colour change.
        if (!lineDic.ContainsKey(rayLineKey))
        {
            return;
        }
        if (isTouch)
        {
            if (rayLineKey != string.Empty)
            {
                lineDic[rayLineKey].SetColor(Color.yellow);
            }
        }
        else
        {
            if (rayLineKey != string.Empty)
            {
                // Restoring lineColor and clearing rayLineKey undoes the yellow highlight set by
                // the touch branch.
                lineDic[rayLineKey].SetColor(lineColor);
                rayLineKey = string.Empty;
            }
        }
    }


    /// <summary>
    /// 合并点
    /// </summary>
    private void MergePoint(string selectKey, string mergeKey)
    {
        // Every line that ends at selectKey is replaced by one joining its other endpoint to
        // mergeKey, keeping the endpoint order. E.g. lines P3-P5 and P5-P7 with P5 merged into P7:
        // P3-P5 becomes P3-P7, while P5-P7 is not rebuilt because it would join P7 to itself.
        for (int i = lineManager.lines.Count - 1; i >= 0; i--)
        {
            string[] lineIndex = LineTools.GetLineTwoPointNames(lineManager.lines[i].name);
            if (lineIndex[0] == selectKey)
            {
                if (mergeKey != lineIndex[1])
                {
                    DeleteLineToDic(lineManager.lines[i]);
                    AddLineToDic(mergeKey, lineIndex[1]);
                }
            }
            else
            {
                if (lineIndex[1] == selectKey)
                {
                    if (lineIndex[0] != mergeKey)
                    {
                        DeleteLineToDic(lineManager.lines[i]);
                        AddLineToDic(lineIndex[0], mergeKey);
                    }
                }
            }
        }
        // If mergeKey ends up with no line at all, its point is removed as well.
        if (!CheckPointIsHaveLine(mergeKey))
        {
            DeletPointFormDic(mergeKey);
        }

        // The direct selectKey–mergeKey line skipped above still names selectKey; this last step
        // hands selectKey to DeleteLineBasisPoint.
        DeleteLineBasisPoint(selectKey);
    }

    /// <summary>
    /// 将点移动到线上并与线上的两端点连接
    /// </summary>
    /// <param name="selectKey">点KEY</param>
    /// <param name="lineKey">线KEY</param>
    /// <param name="mergePoint">选中点移动到的新位置</param>
    private void MergePointLine(string selectKey, string lineKey, Vector2 mergePoint)
    {
        // Splits the line at the dropped point: the point moves to mergePoint, lines from it to
        // both old endpoints are added, then the original line is removed. E.g. P9 dropped on
        // P2-P4 yields P9-P2 and P9-P4. All keys must exist in their dictionaries.
        VectorLine linetmp = lineDic[lineKey];
        string[] endPointKeys = LineTools.GetLineTwoPointNames(linetmp.name);

        pointDic[selectKey].GetComponent<RectTransform>().anchoredPosition = mergePoint;
        AddLineToDic(selectKey, endPointKeys[0]);
        AddLineToDic(selectKey, endPointKeys[1]);

        DeleteLineToDic(linetmp);
    }

    /// <summary>
    /// 线上点移动到另一条线上的另一点附近自动连接,如果有共用的点，则合并
    /// </summary>
    private void MergeLinePoint(string collideKey, string anotherKey, string mergeKey, string collideKey2)
    {
        Vector2 curColliderPoint = pointDic[collideKey].GetComponent<RectTransform>().anchoredPosition;
        Vector2 curAnotherKeyPoint = pointDic[anotherKey].GetComponent<RectTransform>().anchoredPosition;

        // anotherKey moves by the same offset that would put collideKey onto mergeKey: new = merge
        // + (another - collide). E.g. collide (10,0), another (10,40), merge (12,3) puts
        // anotherKey at (12,43). collideKey itself is not moved here.
        pointDic[anotherKey].GetComponent<RectTransform>().anchoredPosition = pointDic[mergeKey].GetComponent<RectTransform>().anchoredPosition + (curAnotherKeyPoint - curColliderPoint);

        string overlay = string.Empty;

        // Line names carry endpoint order, so both orders are checked for a line between
        // collideKey and anotherKey.
        if (lineDic.ContainsKey(LineTools.GetLineName(collideKey, anotherKey)))
        {
            overlay = LineTools.GetLineName(collideKey, anotherKey);
        }
        else
        {
            if (lineDic.ContainsKey(LineTools.GetLineName(anotherKey, collideKey)))
            {
                overlay = LineTools.GetLineName(anotherKey, collideKey);
            }
        }

        if (overlay != string.Empty)
        {
            // Only when that line exists is collideKey merged into mergeKey; a non-empty
            // collideKey2 then also takes anotherKey.
            MergePoint(collideKey, mergeKey);
        }
        if (collideKey2 != string.Empty)
        {
            MergePoint(anotherKey, collideKey2);
        }
    }

    /// <summary>
    /// 屏幕坐标转UGUI坐标
    /// </summary>
    public Vector2 ScreenToUGUI(Vector2 mousePos)
    {
        Vector2 uguiPos = Vector2.zero;
        // Converts a screen position into UIRoot-local coordinates through m_Camera; these are the
        // coordinates the point markers and lines use.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(UIRoot, mousePos, m_Camera, out uguiPos);
        return uguiPos;
    }

    /// <summary>
    /// UGUI坐标转屏幕坐标
    /// </summary>
    public Vector2 UGUIToScreen(Vector2 anchoredPos)
    {
        anchoredPos = anchoredPos + UIRoot.anchoredPosition;
        // Adds UIRoot's offset, then scales by the canvas scale factor around the screen centre;
        // e.g. a 1920x1080 screen, scale factor 2, root at (0,0) and position (100,-50) give
        // (960+200, 540-100) = (1160, 440).
        return new Vector2(mScreenWidth / 2 + anchoredPos.x * canvasScaler.scaleFactor, mScreenHeight / 2 + anchoredPos.y * canvasScaler.scaleFactor);
    }

    /// <summary>
    /// 显示罗盘
    /// </summary>
    private void ShowCompass(bool show, Vector2 pos)
    {
        if (show)
        {
            if (!Compass.activeSelf)
            {
                Compass.SetActive(true);
            }
            Compass.transform.localPosition = ScreenToUGUI(pos);
            // Local scale 2 / scaleFactor cancels the canvas scale, so the compass always shows at
            // twice its native size on screen; e.g. scale factor 2 gives local scale 1.
            Compass.transform.localScale = new Vector3(2f / canvasScaler.scaleFactor, 2f / canvasScaler.scaleFactor, 2f / canvasScaler.scaleFactor);
        }
        else
        {
            if (Compass.activeSelf)
            {
                Compass.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 显示矩形罗盘
    /// </summary>
    private void ShowRectCompass(bool show, Vector2 pos)
    {
        if (show)
        {
            if (!RectCompass.activeSelf)
            {
                RectCompass.SetActive(true);
            }
            RectCompass.transform.localPosition = ScreenToUGUI(pos);
            // Same placement and scaling rule as the single-point compass, applied to the
            // rectangle compass.
            RectCompass.transform.localScale = new Vector3(2f / canvasScaler.scaleFactor, 2f / canvasScaler.scaleFactor, 2f / canvasScaler.scaleFactor);
        }
        else
        {
            if (RectCompass.activeSelf)
            {
                RectCompass.SetActive(false);
            }
        }
    }


    /// <summary>
    /// 移除未闭合的单个线
    /// </summary>
    public int RemoveNotConnectLine()
    {
        // A line with no connected neighbour at either endpoint is flagged with lineGroup -1 (only
        // if still 0) and counted; nothing leaves meshLineList, but FindLine then skips it as a
        // path candidate.
        int count = 0;
        for (int i = 0; i < meshLineList.Count; i++)
        {
            if (FindLineFormPoint(meshLineList[i], meshLineList, meshLineList[i].p1).Length == 0 || FindLineFormPoint(meshLineList[i], meshLineList, meshLineList[i].p2).Length == 0)
            {
                if (meshLineList[i].lineGroup == 0)
                {
                    meshLineList[i].lineGroup = -1;
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Finished when the list is empty or every entry is closed, has no lines, or is stopped; the
    /// first open, non-empty, running entry returns false.
    /// </summary>
    bool BFSListFinish(List<BFSLine> BFSList)
    {
        if (BFSList.Count == 0)
        {
            return true;
        }
        for (int i = 0; i < BFSList.Count; i++)
        {
            if (!BFSList[i].isClose)
            {
                if (BFSList[i].Line.Count > 0)
                {
                    if (!BFSList[i].isStop)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Linear search for an exact string match; an empty list returns false.
    /// </summary>
    public bool ListHaveFlag(string flag, List<string> flagList)
    {
        for (int i = 0; i < flagList.Count; i++)
        {
            if (flagList[i] == flag)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes only the first occurrence; other copies of the flag stay in the list.
    /// </summary>
    public void RemoveFlag(string flag, List<string> flagList)
    {
        for (int i = 0; i < flagList.Count; i++)
        {
            if (flagList[i] == flag)
            {
                flagList.Remove(flag);
                break;
            }
        }
    }

    /// <summary>
    /// 得到图数据
    /// </summary>
    public void GetGraphData()
    {
        // One row per line: both point names lose the leading character and are parsed, so "P12"
        // becomes 12. A name whose remainder is not an integer makes int.Parse throw.
        graphData = new int[lineDic.Count, 2];
        int idx = 0;
        IDictionaryEnumerator iter = lineDic.GetEnumerator();
        while (iter.MoveNext())
        {
            string[] pks = LineTools.GetLineTwoPointNames(iter.Key.ToString());
            graphData[idx, 0] = int.Parse(pks[0].Substring(1));
            graphData[idx, 1] = int.Parse(pks[1].Substring(1));
            idx++;
        }
        // allCycles holds each cycle as an array of point numbers; BFS turns them back into keys.
        allCycles = NetWorkX.BaseLine_Algorithm.FindBaseGraph(graphData);
    }

    public void BFS()
    {
        GetGraphData();
        meshVertextList.Clear();
        pointVertext_List.Clear();
        // meshLineList starts empty again here, so any lineGroup flags from an earlier walk are
        // discarded.
        meshLineList = new List<BaseLine>();

        List<List<string>> pointVertextTemp_List = new List<List<string>>();


        for (int i = 0; i < allCycles.Count; i++)
        {
            List<string> list = new List<string>();
            for (int j = 0; j < allCycles[i].Length; j++)
            {
                // Prefixing "P" restores the point keys that GetGraphData stripped.
                list.Add("P" + allCycles[i][j]);
            }
            pointVertextTemp_List.Add(list);
        }
        for (int i = 0; i < pointVertextTemp_List.Count; i++)
        {
            for (int j = i + 1; j < pointVertextTemp_List.Count; j++)
            {
                // When two cycles count as equal, the earlier one is emptied, so only the last
                // copy of a repeated cycle stays.
                if (LineTools.IsEqual(pointVertextTemp_List[i], pointVertextTemp_List[j]))
                {
                    pointVertextTemp_List[i].Clear();
                }
            }
        }

        List<string> tempList = new List<string>();
        for (int i = 0; i < pointVertextTemp_List.Count; i++)
        {
            for (int j = 0; j < pointVertextTemp_List.Count; j++)
            {
                // A cycle for which LineTools.IsContains reports containment against any other
                // cycle is emptied; the list output is not used here.
                if (i != j && LineTools.IsContains(pointVertextTemp_List[i], pointVertextTemp_List[j], out tempList))
                {
                    pointVertextTemp_List[i].Clear();
                }
            }
        }
        for (int i = 0; i < pointVertextTemp_List.Count; i++)
        {
            // Only non-empty cycles reach pointVertext_List, the room outlines read by
            // SelectMeshVertex and SaveMeshData.
            if (pointVertextTemp_List[i].Count != 0)
            {
                pointVertext_List.Add(pointVertextTemp_List[i]);
            }
        }
    }

    /// <summary>
    /// 保存mesh数据
    /// </summary>
    public void SaveMeshData()
    {
        // The previous areas are copied before the list is cleared, so each new area can take the
        // style, rotation and scale of the old area it matches. Areas with no match keep style 4.
        BlackBoard.lastMeshDataList = new List<MeshData>(BlackBoard.meshDataList);
        BlackBoard.meshDataList.Clear();
        for (int i = 0; i < pointVertext_List.Count; i++)
        {
            MeshData data = new MeshData();
            data.style = 4;
            // The path is copied, so later edits to pointVertext_List do not change the saved
            // data.
            data.path = new List<string>(pointVertext_List[i]);
            var temp = MatchMeshData(data, BlackBoard.lastMeshDataList);
            if (temp != null)
            {
                data.style = temp.style;
                data.angel = temp.angel;
                data.scale = temp.scale;
            }
            BlackBoard.meshDataList.Add(data);
        }
    }

    /// <summary>
    /// 匹配mesh数据
    /// </summary>
    public MeshData MatchMeshData(MeshData data, List<MeshData> list)
    {
        // For each old area, counts every pair of equal names between its path and the new one,
        // then returns the first area whose path length differs from that count by at most
        // correction. E.g. old [P1,P2,P3,P4] against new [P4,P3,P2,P1,P5] gives 4 matches, |4-4| =
        // 0, a match; null when none matches.
        int correction = 0;
        int sum = 0;
        for (int i = 0; i < list.Count; i++)
        {
            sum = 0;
            for (int j = 0; j < list[i].path.Count; j++)
            {
                for (int k = 0; k < data.path.Count; k++)
                {
                    if (data.path[k] == list[i].path[j])
                    {
                        sum++;
                    }
                }
            }
            if (data.path.Count == 3)
            {
                correction = 0;
            }
            if (Mathf.Abs(list[i].path.Count - sum) <= correction)
            {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 选取mesh顶点
    /// </summary>
    private void SelectMeshVertex()
    {
        // Unlike BFS, the later of two equal outlines is emptied here.
        meshVertextList.Clear();
        for (int i = 0; i < pointVertext_List.Count; i++)
        {
            for (int j = i + 1; j < pointVertext_List.Count; j++)
            {
                if (LineTools.IsEqual(pointVertext_List[i], pointVertext_List[j]))
                {
                    pointVertext_List[j].Clear();
                }
            }
        }
        for (int i = 0; i < pointVertext_List.Count; i++)
        {
            for (int j = 0; j < pointVertext_List.Count; j++)
            {
                if (i != j)
                {
                    List<string> beContainsList = new List<string>();
                    // Outline i is emptied when IsContains reports containment; otherwise the
                    // names it returns are turned into positions and tested against outline i's
                    // polygon.
                    if (LineTools.IsContains(pointVertext_List[i], pointVertext_List[j], out beContainsList))
                    {
                        pointVertext_List[i].Clear();
                    }
                    else
                    {
                        Vector2[] beContainsVector = new Vector2[beContainsList.Count];
                        for (int k = 0; k < beContainsList.Count; k++)
                        {
                            beContainsVector[k] = pointDic[beContainsList[k]].GetComponent<RectTransform>().anchoredPosition;
                        }

                        Vector2[] bigVector = new Vector2[pointVertext_List[i].Count];
                        for (int k = 0; k < pointVertext_List[i].Count; k++)
                        {
                            bigVector[k] = pointDic[pointVertext_List[i][k]].GetComponent<RectTransform>().anchoredPosition;
                        }
                        // An empty name list, or an outline i already emptied, has nothing to test
                        // and is skipped.
                        if (beContainsVector.Length == 0 || bigVector.Length == 0)
                        {
                            continue;
                        }
                        if (LineTools.IsAreaContains(bigVector, beContainsVector))
                        {
                            pointVertext_List[i].Clear();
                        }
                    }
                }
            }
        }
        // Emptied outlines are removed from the end backwards so the remaining indices stay valid
        // during removal.
        for (int i = pointVertext_List.Count - 1; i >= 0; i--)
        {
            if (pointVertext_List[i].Count == 0)
            {
                pointVertext_List.RemoveAt(i);
            }
        }

        for (int i = 0; i < pointVertext_List.Count; i++)
        {
            Vector2[] vertices = new Vector2[pointVertext_List[i].Count];
            for (int j = 0; j < pointVertext_List[i].Count; j++)
            {
                // Each outline becomes its point positions in UIRoot space, in path order.
                vertices[j] = pointDic[pointVertext_List[i][j]].GetComponent<RectTransform>().anchoredPosition;
            }
            meshVertextList.Add(vertices);
        }

        // Polygons that LineTools.IsAreaContains finds to contain another polygon are dropped,
        // removing the same index from pointVertext_List so both lists stay aligned.
        for (int i = meshVertextList.Count - 1; i >= 0; i--)
        {
            Vector2[] smallest = meshVertextList[i];
            for (int j = meshVertextList.Count - 1; j >= 0; j--)
            {
                if (LineTools.IsAreaContains(smallest, meshVertextList[j]))
                {
                    meshVertextList.Remove(smallest);
                    pointVertext_List.RemoveAt(i);
                    break;
                }
            }
        }
        // Saving comes last so MeshData is built from the filtered outlines.
        SaveMeshData();

    }

    /// <summary>
    /// 获取mesh顶点初始化
    /// </summary>
    private void GetMeshVertext_Init()
    {

    }

    /// <summary>
    /// 寻找线
    /// </summary>
    private void FindLine(BaseLine line, List<BaseLine> lineList, string finalKey)
    {
        // Recursive walk over meshLineList driven by shared state: find_Index picks the candidate
        // among lines joined at the current line's tagKey, and mesh_LineIndex advances to the next
        // start line whenever a walk ends.
        BaseLine[] connectLines = FindLineFormPoint(line, lineList);
        int len = connectLines.Length;
        if (len < 1)
        {
            find_Index = 0;
            if (mesh_LineIndex < meshLineList.Count - 1)
            {
                mesh_LineIndex++;
                find_Index = 0;
                return;
            }
            else
            {
                find_Index = 0;
                mesh_LineIndex++;
                return;
            }
        }
        // All candidates of this line have been tried, so the walk ends and the next start line is
        // chosen.
        if (find_Index > connectLines.Length - 1)
        {
            find_Index = 0;
            mesh_LineIndex++;
            return;
        }
        // Reaching finalKey closes the loop: the closing line is recorded and flagged, and
        // AddPointKey stores the ring.
        if (connectLines[find_Index].tagKey == finalKey)
        {
            pointKeyList.Add(connectLines[find_Index].tagKey);
            LineKeyList.Add(connectLines[find_Index]);
            connectLines[find_Index].lineGroup = 1;
            AddPointKey();
            if (mesh_LineIndex < meshLineList.Count - 1)
            {
                mesh_LineIndex++;
                find_Index = 0;
                return;
            }
            else
            {
                mesh_LineIndex++;
                find_Index = 0;
                return;
            }
        }
        else
        {
            // A usable candidate is followed deeper; its tagKey and line join the current path
            // before the recursive call.
            if (connectLines[find_Index].lineGroup != -1)
            {
                pointKeyList.Add(connectLines[find_Index].tagKey);
                LineKeyList.Add(connectLines[find_Index]);
                FindLine(connectLines[find_Index], lineList, finalKey);
                find_Index = 0;
                return;
            }
            else
            {
                // A candidate flagged -1 is passed over by trying the next index on the same line;
                // when none is left the walk ends.
                if (find_Index < len - 1)
                {
                    find_Index++;
                    FindLine(line, lineList, finalKey);
                    return;
                }
                else
                {
                    find_Index = 0;
                    mesh_LineIndex++;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Every line on the found path is flagged group 1. Rings of three or more points are stored
    /// once per suffix sum in lineLens; e.g. P1,P2,P3 give key 6, and a later ring with the same
    /// sum is not added again.
    /// </summary>
    private void AddPointKey()
    {
        for (int i = 0; i < LineKeyList.Count; i++)
        {
            LineKeyList[i].lineGroup = 1;
        }
        if (pointKeyList.Count >= 3)
        {
            Vector2[] posList = new Vector2[pointKeyList.Count];
            int sum = 0;
            for (int i = 0; i < posList.Length; i++)
            {
                posList[i] = pointDic[pointKeyList[i]].GetComponent<RectTransform>().anchoredPosition;
                sum += int.Parse(pointKeyList[i].Substring(1));
            }
            if (!lineLens.ContainsKey(sum))
            {
                lineLens.Add(sum, 0);
                meshVertextList.Add(posList);
            }
        }
    }

    /// <summary>
    /// 从某一点找线
    /// </summary>
    private BaseLine[] FindLineFormPoint(BaseLine curLine, List<BaseLine> lineList, string tagKey = "")
    {
        // An empty tagKey means the current line's own tagKey. What ConnectionPoint returns is
        // what is collected, which need not be lineList[i] itself.
        List<BaseLine> list = new List<BaseLine>();
        for (int i = 0; i < lineList.Count; i++)
        {
            if (curLine.ConnectionPoint(tagKey == string.Empty ? curLine.tagKey : tagKey, lineList[i]) != null)
            {
                list.Add(curLine.ConnectionPoint(tagKey == string.Empty ? curLine.tagKey : tagKey, lineList[i]));
            }
        }
        return list.ToArray();
    }


    private Line[] FindLineFormPoint(Line curLine, string tagKey)
    {
        List<Line> list = new List<Line>();
        IDictionaryEnumerator iter = lineDic.GetEnumerator();
        while (iter.MoveNext())
        {
            VectorLine tmp = iter.Value as VectorLine;
            // The Line component is read from the object behind each VectorLine in lineDic, so
            // only drawn lines are searched.
            Line lin = tmp.rectTransform.gameObject.GetComponent<Line>();
            if (curLine.ConnectionPoint(tagKey, lin) != null)
            {
                list.Add(lin);
            }
        }
        return list.ToArray();
    }

    private Line Find_VerticalLine(Line[] lines)
    {
        for (int i = 0; i < lines.Length; i++)
        {
            // Endpoints whose x differs by less than 0.001 count as vertical; the first such line
            // is returned, or null.
            if (Mathf.Abs(pointDic[lines[i].p1].GetComponent<RectTransform>().anchoredPosition.x - pointDic[lines[i].p2].GetComponent<RectTransform>().anchoredPosition.x) < 0.001f)
            {
                return lines[i];
            }
        }
        return null;
    }

    private Line Find_HorizontalLine(Line[] lines)
    {
        for (int i = 0; i < lines.Length; i++)
        {
            // Same test on y for horizontal lines.
            if (Mathf.Abs(pointDic[lines[i].p1].GetComponent<RectTransform>().anchoredPosition.y - pointDic[lines[i].p2].GetComponent<RectTransform>().anchoredPosition.y) < 0.001f)
            {
                return lines[i];
            }
        }
        return null;
    }

    private Line[] LineConnection(Line line, List<Line> lineList)
    {
        List<Line> list = new List<Line>();
        for (int i = 0; i < lineList.Count; i++)
        {
            // Collects every line for which Line.Connection reports a link; an empty array means
            // none.
            if (line.Connection(lineList[i]))
            {
                list.Add(lineList[i]);
            }
        }
        return list.ToArray();
    }

    private Line NewLine(List<Line> lineList)
    {
        for (int i = 0; i < lineList.Count; i++)
        {
            // First line still in group 0, or null when every line has been assigned.
            if (lineList[i].lineGroup == 0)
            {
                return lineList[i];
            }
        }
        return null;

    }

    private void ShowPort(Furniture furniture, bool show)
    {
        for (int i = 0; i < furniture.powerImages.Count; i++)
        {
            // Every port image is set to the requested state; SetActive is only called when the
            // state actually changes.
            if (show)
            {
                if (!furniture.powerImages[i].gameObject.activeSelf)
                {
                    furniture.powerImages[i].gameObject.SetActive(true);
                }
            }
            else
            {
                if (furniture.powerImages[i].gameObject.activeSelf)
                {
                    furniture.powerImages[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void ShowAllFurniturePort(bool show)
    {
        foreach (var item in ItemDic)
        {
            GameObject tmp = item.Value;
            // Only objects tagged "furniture" are handled; devices keep their ports as they are.
            if (tmp.tag == "furniture")
            {
                Furniture furniture = tmp.GetComponent<Furniture>();
                if (furniture.powerImages != null && furniture.powerImages.Count > 0)
                {
                    // The loop runs for index 0 only, so just the first port image of each piece
                    // is shown or hidden.
                    for (int i = 0; i < 1; i++)
                    {
                        if (show)
                        {
                            if (!furniture.powerImages[i].gameObject.activeSelf)
                            {
                                furniture.powerImages[i].gameObject.SetActive(true);

                            }
                            // A port with portData gets powerSprites[1]; otherwise its sprite is
                            // left unchanged, and hiding never resets it.
                            if (furniture.powerImages[i].GetComponent<FurniturePort>().portData != null)
                            {
                                furniture.powerImages[i].sprite = powerSprites[1];
                            }

                        }
                        else
                        {
                            if (furniture.powerImages[i].gameObject.activeSelf)
                            {
                                furniture.powerImages[i].gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
    }
}
