/*
 * Handles the left-button release for a 2D floor-plan editor and keeps the wall, grid and wire
 * graphics it draws. Wall_Up first gives furniture and device objects under the cursor priority.
 * Otherwise it finishes whatever the current WallState was doing (drawing, dragging a point or
 * wall, editing, deleting), usually by returning to Wall_Stand and calling UpdateLineAndPoint, BFS
 * and DrawMesh to rebuild. Walls live in two shared maps, pointDic (point key to GameObject) and
 * lineDic (line name built from two point keys to VectorLine), kept in step with lineManager
 * through the add and delete helpers below. Wire links between switches and device ports are
 * rebuilt from ItemDic into linkLineList, which playLinkLineList animates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Vectrosity;
using DorreZa.Core.View;
using DorreZa.Core;
using DorreZa.DW;
using DorreZa.Net;
using DorreZa.Utils;
public partial class Make2D : MonoBehaviour
{
    /// <summary>
    /// Acts only on the call where the left mouse button was released (GetMouseButtonUp(0)); any
    /// other call returns without effect.
    /// </summary>
    public void Wall_Up()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // The raycast result is a single string, so Contains is a substring test: any hit
            // whose text includes "Button" makes the release belong to the UI, and nothing in the
            // plan changes.
            if (CheckGuiRaycastObjects_string().Contains("Button"))
            {
                return;
            }

            // Only the first hit tagged furniture or device is handled, and the return at the end
            // of that block skips the wall-state switch, so selecting an item never also edits a
            // wall.
            List<GameObject> go = Raycast_UGUIObjects_List();
            for (int i = 0; i < go.Count; i++)
            {
                #region 选中furniture
                if (go[i].tag == "furniture" || go[i].tag == "device")
                {
                    // Item GameObjects are named by their integer id, which is the key into
                    // ItemDic read later by UpdateSelectLinkLine; a non-numeric name makes
                    // int.Parse throw.
                    selectItem = int.Parse(go[i].name);

                    //取消所有绘制
                    last_drawType = drawType;
                    // last_drawType keeps the mode that was active before the switch; EditorReset
                    // and hiding the delete button drop any wall selection first.
                    EditorReset();
                    ShowDelButton(Input.mousePosition, false);
                    UpdateLineAndPoint();

                    // UpdateLineAndPoint runs once before and once after drawType becomes
                    // Furniture, so wall and point highlighting is refreshed under both modes.
                    drawType = Make2D.DrawType.Furniture;
                    UpdateLineAndPoint();

                    drawType = Make2D.DrawType.Furniture;

                    go[i].GetComponent<Image>().color = furniture_SelectColor;
                    if (go[i].tag == "device")
                    {
                        deviceSelected = true;
                        Furniture f = go[i].GetComponent<Furniture>();
                        // Devices whose level type is EMPTY show the light ports; any other type
                        // shows the device's own image and all furniture ports.
                        AllDeviceData ad = LineTools.GetDeviceAttr(f.deviceData.configid);
                        if (ad.LevelType == DeviceType.EMPTY)
                        {
                            ShowAllLightPort(true);
                        }
                        else
                        {
                            f.ShowImage(true);
                            ShowAllFurniturePort(true);
                        }
                        // selectItem was set above, and UpdateSelectLinkLine reads
                        // ItemDic[selectItem], so only links into this device are drawn.
                        UpdateSelectLinkLine();
                    }
                    else if (go[i].tag == "furniture")
                    {
                        Furniture f = go[i].GetComponent<Furniture>();

                        RM rm = LineTools.GetItemAttr(f.itemData.name);
                        // For lamps, the second power image shows whether a power-light link
                        // exists: sprite 1 when powerLightData is set, sprite 0 otherwise, so the
                        // lamp needs at least two power images.
                        if (rm.TopTypename == MyStrings.LAMP)
                        {
                            f.ShowLightImage(true);
                            if (f.itemData.powerLightData != null)
                            {
                                f.powerImages[1].sprite = power_light_Sprites[1];
                            }
                            else
                            {
                                f.powerImages[1].sprite = power_light_Sprites[0];
                            }
                        }
                    }

                    // The resets run after the port display is set up. The control panel then
                    // opens with type 0 for furniture and 1 for devices; type 2 is used further
                    // down for double-clicked meshes.
                    DrawReSet();
                    EditorReset();

                    Singleton<ControlView>.Instance.OpenView();

                    if (go[i].tag == "furniture")
                    {
                        Singleton<ControlView>.Instance.SetType(0);
                    }
                    else if (go[i].tag == "device")
                    {
                        Singleton<ControlView>.Instance.SetType(1);
                    }
                    return;
                }
                #endregion
            }
            switch (m_WallState)
            {
                case WallState.Wall_Stand:
                    #region 墙体站立状态
                    // A release that ends a background drag only clears the flag; it must not also
                    // count as a click that selects or deselects.
                    if (isDragBg)
                    {
                        isDragBg = false;
                        return;
                    }
                    // A hit whose text contains "P" (a point) or a touch on a wall line enters
                    // Wall_Editor, with the delete button shown at the cursor.
                    if (CheckGuiRaycastObjects_string().Contains("P") || IsTouchLine())
                    {
                        EditorReset();
                        ShowDelButton(Input.mousePosition, true);
                        if (CheckGuiRaycastObjects_string().Contains("P"))
                        {
                            m_WallState = WallState.Wall_Editor;
                            UpdateLineAndPoint();
                        }
                        else
                        {
                            // Every line is tested and the loop does not stop at a match, so if
                            // several lines lie within extraThickness of the cursor, the last one
                            // in lineManager.lines becomes curSelectKey; index is filled by
                            // Selected through ref.
                            for (int i = 0; i < lineManager.lineCount; ++i)
                            {
                                if (lineManager.lines[i].Selected(ScreenToUGUI(Input.mousePosition), extraThickness, ref index))
                                {
                                    curSelectKey = lineManager.lines[i].name;
                                }
                            }
                            m_WallState = WallState.Wall_Editor;
                            UpdateLineAndPoint();
                        }
                    }
                    else
                    {
                        ImageMesh ugm = null;
                        // Clicking a floor mesh: a second click on the same mesh within 0.3 s
                        // counts as a double-click. Example: clicks at 5.00 s and 5.25 s on the
                        // same mesh give 0.25 < 0.3 and open the panel; clicks at 5.00 s and 5.40
                        // s do not.
                        if ((ugm = GetCurMesh(ScreenToUGUI(Input.mousePosition))) != null)
                        {
                            lastMeshName = curMeshName;
                            curMeshName = ugm.name;
                            lastTime = curTime;
                            curTime = Time.time;
                            if ((curTime - lastTime) < 0.3f && (lastMeshName == curMeshName))
                            {
                                //当双击了图片
                                string strs = ugm.name.Substring(9);
                                // The mesh index is read from the mesh name after its first nine
                                // characters; a name shorter than nine characters makes Substring
                                // throw, and a non-numeric rest makes int.Parse throw.
                                meshIndex = int.Parse(strs);
                                Singleton<ControlView>.Instance.OpenView();
                                Singleton<ControlView>.Instance.SetType(2);
                            }
                        }
                        else
                        {
                            // Clicking empty space clears the mesh selection and closes the panel.
                            // doubleTime is tracked apart from curTime, so empty-space
                            // double-clicks are timed separately from mesh clicks.
                            meshIndex = -1;
                            Singleton<ControlView>.Instance.CloseView(true);

                            doubleLastTime = doubleTime;
                            doubleTime = Time.time;

                            // A double-click on empty space recentres the view: the area centre of
                            // all point positions is negated into UIRoot's anchoredPosition, so
                            // that centre lands at UIRoot's origin. With an empty pointDic the
                            // view is left unchanged.
                            if ((doubleTime - doubleLastTime) < 0.3f)
                            {
                                Debug.LogWarning("双击归位");

                                List<Vector2> ps = new List<Vector2>();
                                foreach (KeyValuePair<string, GameObject> item in pointDic)
                                {
                                    ps.Add(item.Value.GetComponent<RectTransform>().anchoredPosition);
                                }

                                if (ps.Count > 0)
                                {
                                    Vector2 center = TriangleSubdivisionForArea.CalcAreaCore(ps.ToArray());
                                    UIRoot.anchoredPosition = center * -1;
                                }
                            }
                        }
                    }
                    break;
                #endregion
                // Unlike Wall_Stand, a hit on a point or line keeps the editor state and only
                // moves the selection; a click elsewhere leaves editing and returns to Wall_Stand
                // with the delete button hidden.
                case WallState.Wall_Editor:
                    #region 墙体编辑状态
                    if (CheckGuiRaycastObjects_string().Contains("P") || IsTouchLine())
                    {
                        EditorReset();
                        if (CheckGuiRaycastObjects_string().Contains("P"))
                        {
                            UpdateLineAndPoint();
                            ShowDelButton(Input.mousePosition, true);
                        }
                        else
                        {
                            for (int i = 0; i < lineManager.lineCount; ++i)
                            {
                                if (lineManager.lines[i].Selected(ScreenToUGUI(Input.mousePosition), extraThickness, ref index))
                                {
                                    curSelectKey = lineManager.lines[i].name;
                                }
                            }
                            UpdateLineAndPoint();
                            ShowDelButton(Input.mousePosition, true);
                        }
                    }
                    else
                    {
                        EditorReset();
                        ShowDelButton(Input.mousePosition, false);
                        m_WallState = WallState.Wall_Stand;
                        UpdateLineAndPoint();
                    }
                    break;
                #endregion
                case WallState.Wall_EditorDragPoint:
                    #region 墙体编辑拖动点状态
                    // Releasing a dragged point hides the horizontal and vertical guide lines by
                    // making them fully transparent.
                    forceLineX.SetColor(new Color(0, 0, 0, 0));
                    forceLineY.SetColor(new Color(0, 0, 0, 0));
                    if (rayPointKey != string.Empty)
                    {
                        // If the raycast found only the dragged point itself, CheckRay is asked
                        // again with selectPointKey to find another point under it in rayCastList.
                        if (selectPointKey == rayPointKey)
                        {
                            rayPointKey = CheckRay(selectPointKey, rayCastList);
                        }
                        // After MergePoint, the target key is kept in lastSelectPointKey. If the
                        // cursor still rests on a point once BFS and DrawMesh have rebuilt the
                        // meshes, that target becomes the new selection.
                        MergePoint(selectPointKey, rayPointKey);
                        lastSelectPointKey = rayPointKey;
                        TouchPoint(false);
                        m_WallState = WallState.Wall_Stand;
                        UpdateLineAndPoint();

                        BFS();
                        DrawMesh();
                        if (CheckGuiRaycastObjects_string().Contains("P"))
                        {
                            selectPointKey = lastSelectPointKey;
                            lastSelectPointKey = string.Empty;
                            UpdateLineAndPoint();
                        }
                    }
                    else if (rayLineKey != string.Empty)
                    {

                        List<Vector2> points_one = new List<Vector2>();

                        // The target line may have been removed during the drag; then the drop is
                        // abandoned without merging or rebuilding meshes.
                        if (!lineDic.ContainsKey(rayLineKey))
                        {
                            rayLineKey = string.Empty;
                            m_WallState = WallState.Wall_Stand;
                            UpdateLineAndPoint();
                            return;
                        }

                        points_one = lineDic[rayLineKey].points2;
                        // point_m is computed by CalcPointToLine from the target line's two end
                        // points and the dragged point's current anchored position, and it is
                        // passed to MergePointLine together with both keys.
                        Vector2 point_m = LineTools.CalcPointToLine(points_one[0], points_one[1], pointDic[selectPointKey].GetComponent<RectTransform>().anchoredPosition);
                        MergePointLine(selectPointKey, rayLineKey, point_m);
                        rayLineKey = string.Empty;
                        m_WallState = WallState.Wall_Stand;
                        UpdateLineAndPoint();
                        BFS();
                        DrawMesh();
                    }
                    else
                    {
                        // Dropping a point over nothing only leaves the drag state; no merge
                        // happens and BFS and DrawMesh are not called.
                        m_WallState = WallState.Wall_Stand;
                        UpdateLineAndPoint();
                    }
                    break;
                #endregion
                case WallState.Wall_EditorDragLine:
                    #region 墙体编辑拖动线段状态
                    forceLineX.SetColor(new Color(0, 0, 0, 0));
                    forceLineY.SetColor(new Color(0, 0, 0, 0));
                    if (!lineDic.ContainsKey(rayLineKey))
                    {
                        canShow = false;
                        m_WallState = WallState.Wall_Stand;
                        UpdateLineAndPoint();
                        return;
                    }
                    // The line name encodes its two point keys. Each end point is converted back
                    // to screen space and raycast there, so snapping depends on what lies under
                    // each end point, not under the cursor.
                    string[] key1 = LineTools.GetLineTwoPointNames(lineDic[rayLineKey].name);

                    Vector2 pos2 = pointDic[key1[0]].GetComponent<RectTransform>().anchoredPosition;
                    List<string> list2 = CheckGuiRaycastObjects_List(UGUIToScreen(pos2));
                    string p11 = string.Empty, p12 = string.Empty;
                    // CheckRay runs twice per end: the first call only tests for a hit, the second
                    // stores it.
                    if (CheckRay(key1[0], list2) != string.Empty)
                    {
                        p11 = CheckRay(key1[0], list2);
                    }
                    Vector2 pos3 = pointDic[key1[1]].GetComponent<RectTransform>().anchoredPosition;
                    list2 = CheckGuiRaycastObjects_List(UGUIToScreen(pos3));
                    if (CheckRay(key1[1], list2) != string.Empty)
                    {
                        p12 = CheckRay(key1[1], list2);
                    }
                    lastSelectPointKey = string.Empty;
                    // If the first end snapped, MergeLinePoint gets that end first, along with the
                    // second end's target, which may be empty. If only the second end snapped, the
                    // arguments are swapped so the snapped end still comes first. Example:
                    // dragging A-B so that B lands on C calls MergeLinePoint(B, A, C, "").
                    if (p11 != string.Empty)
                    {
                        MergeLinePoint(key1[0], key1[1], p11, p12);
                    }
                    else if (p12 != string.Empty)
                    {
                        MergeLinePoint(key1[1], key1[0], p12, string.Empty);
                    }
                    else
                    {
                        // When neither end snapped, nothing is merged, the pending added points
                        // are cleared, and BFS and DrawMesh are skipped.
                        canShow = false;
                        addPoint1 = addPoint2 = null;
                        EditorReset();
                        m_WallState = WallState.Wall_Stand;
                        UpdateLineAndPoint();
                        return;
                    }
                    canShow = false;
                    addPoint1 = addPoint2 = null;
                    m_WallState = WallState.Wall_Stand;
                    EditorReset();
                    UpdateLineAndPoint();
                    BFS();
                    DrawMesh();
                    break;
                #endregion
                case WallState.Wall_Draw:
                    #region 墙体绘制状态
                    // The stroke end snaps to a point first; only when no point is under it is a
                    // nearby line looked up with CheckOtherLine.
                    rayCastList = CheckGuiRaycastObjects_List();
                    if (CheckRay(endPointObj.name, rayCastList) != string.Empty)
                    {
                        endMergePoint = CheckRay(endPointObj.name, rayCastList);
                    }
                    else if (CheckOtherLine(endPointObj.name) != string.Empty)
                    {
                        endMergeLine = CheckOtherLine(endPointObj.name);
                    }


                    // Strokes of 40 UGUI units or less add nothing; both branches leave the draw
                    // state, hide the compass and dotted line, and rebuild. Example: start (0,0)
                    // to end (30,30) is about 42.4 long and creates a wall; start (0,0) to end
                    // (20,30) is about 36.1 and is dropped.
                    if (Vector2.Distance(ScreenToUGUI(startPoint), ScreenToUGUI(endPoint)) > 40)
                    {
                        string[] keys = new string[2];
                        // keys[0] is the start: lastPointKey when the stroke continues from the
                        // previous end, otherwise a new point unless the stroke began on an
                        // existing point (startMergePoint). keys[1] is a new point at the stroke
                        // end, and pointNum grows by one per point created.
                        if (lastPointKey != string.Empty)
                        {
                            keys[0] = lastPointKey;
                        }
                        else if (startMergePoint == string.Empty)
                        {
                            AddPointToDic(keys[0] = LineTools.GetPointName(pointNum++), ScreenToUGUI(startPoint));
                        }
                        AddPointToDic(keys[1] = LineTools.GetPointName(pointNum++), ScreenToUGUI(endPoint));
                        // With startMergePoint set, the wall starts from that existing point
                        // directly, and the field is cleared for the next stroke.
                        if (startMergePoint == string.Empty)
                        {
                            AddLineToDic(keys[0], keys[1]);
                        }
                        else
                        {
                            AddLineToDic(startMergePoint, keys[1]);
                            startMergePoint = string.Empty;
                        }
                        // A stroke that started on a line attaches its start point to that line at
                        // point_m, computed from the line's end points and the start point's
                        // position.
                        if (startMergeLine != string.Empty)
                        {
                            List<Vector2> points_one = lineDic[startMergeLine].points2;
                            Vector2 point_m = LineTools.CalcPointToLine(points_one[0], points_one[1], pointDic[keys[0]].GetComponent<RectTransform>().anchoredPosition);
                            MergePointLine(keys[0], startMergeLine, point_m);
                            startMergeLine = string.Empty;
                        }
                        // The end snaps to at most one target; a point wins over a line, matching
                        // the lookup order above.
                        if (endMergePoint != string.Empty)
                        {
                            MergePoint(keys[1], endMergePoint);
                            endMergePoint = string.Empty;
                        }
                        else if (endMergeLine != string.Empty)
                        {
                            List<Vector2> points_one = lineDic[endMergeLine].points2;
                            Vector2 point_m = LineTools.CalcPointToLine(points_one[0], points_one[1], pointDic[keys[1]].GetComponent<RectTransform>().anchoredPosition);
                            MergePointLine(keys[1], endMergeLine, point_m);
                            endMergeLine = string.Empty;
                        }

                        ShowCompass(false, Input.mousePosition);
                        m_WallState = WallState.Wall_Stand;
                        UpdateLineAndPoint();
                        BFS();
                        DrawMesh();
                        ShowDottedLine(false);


                        lastPointKey = string.Empty;
                    }
                    else
                    {
                        ShowCompass(false, Input.mousePosition);
                        m_WallState = WallState.Wall_Stand;
                        UpdateLineAndPoint();
                        BFS();
                        DrawMesh();
                        ShowDottedLine(false);

                        lastPointKey = string.Empty;
                    }

                    break;
                #endregion
                case WallState.Wall_Create://墙体绘制暂停状态
                    #region 墙体绘制暂停状态
                    // The paused-draw state only forgets lastPointKey, so the next stroke does not
                    // continue from the previous end point.
                    lastPointKey = string.Empty;
                    break;
                #endregion
                case WallState.Wall_Delete://墙体删除状态
                    #region 墙体删除状态
                    // BtnDelete enters this state after removing geometry; this release returns to
                    // Wall_Stand and rebuilds the meshes from what is left.
                    m_WallState = WallState.Wall_Stand;
                    UpdateLineAndPoint();
                    BFS();
                    DrawMesh();
                    break;
                    #endregion
            }
        }
    }

    public void UpdateDoor()
    {
    }
    /// <summary>
    /// Rebuilds all wire links from scratch. Each furniture item whose first power image has a
    /// FurniturePort with portData is matched against the ports of every device in ItemDic; the
    /// first matching port gets one blue link and both loops stop, so each furniture item has at
    /// most one link.
    /// </summary>
    public void UpdateLinkLine()
    {
        CleanLinkLineList();
        foreach (KeyValuePair<int, GameObject> item in ItemDic)
        {

            //wire
            if (item.Value.tag == "furniture")
            {
                Furniture f_Switch = item.Value.GetComponent<Furniture>();
                if (f_Switch.powerImages.Count > 0)
                {
                    FurniturePort fp_switch = f_Switch.powerImages[0].GetComponent<FurniturePort>();
                    if (fp_switch.portData != null)
                    {
                        foreach (var item2 in ItemDic)
                        {
                            bool haveLine = false;
                            if (item2.Value.tag == "device")
                            {
                                Furniture f_Device = item2.Value.GetComponent<Furniture>();
                                for (int i = 0; i < f_Device.portDataList.Count; ++i)
                                {
                                    if (fp_switch.Equal(f_Device.portDataList[i]))
                                    {
                                        VectorLine lineLink = new VectorLine("linelink", new Vector2[2], lineMaterial, 10f, LineType.Continuous, Joins.Weld);
                                        lineLink.rectTransform.SetParent(UIRoot.transform, false);
                                        // Sibling index 100 draws links above the walls (7) and
                                        // points (8) under UIRoot.
                                        lineLink.rectTransform.SetSiblingIndex(100);
                                        lineLink.textureScale = textureSacle;
                                        lineLink.SetColor(MyColor.Blue);
                                        // The link's name is its index in linkLineList at creation
                                        // time.
                                        lineLink.name = linkLineList.Count + string.Empty;
                                        List<Vector2> points = new List<Vector2>();
                                        // The device end lies switchWidth + 25 from the device
                                        // centre, towards power image i. The furniture end lies
                                        // switchWidth plus half the item width from its centre,
                                        // towards power image 0. A device's powerImages are
                                        // indexed by port index, so they must follow its
                                        // portDataList order.
                                        float dis = switchWidth + LineTools.GetItemAttr(f_Switch.itemData.name).Width / 2;
                                        points.Add(CalcChildRectPos(f_Device.GetComponent<RectTransform>(), f_Device.powerImages[i].rectTransform, switchWidth + 25));
                                        points.Add(CalcChildRectPos(f_Switch.GetComponent<RectTransform>(), f_Switch.powerImages[0].rectTransform, dis));
                                        lineLink.points2 = points;
                                        lineLink.Draw();
                                        linkLineList.Add(lineLink);
                                        haveLine = true;
                                        break;
                                    }
                                }
                                if (haveLine) break;
                            }
                        }
                    }
                }
            }


        }
    }
    /// <summary>
    /// Same as UpdateLinkLine, but only the selected device ItemDic[selectItem] is matched.
    /// selectItem must be a key of ItemDic, and each furniture item still gets at most one link.
    /// </summary>
    public void UpdateSelectLinkLine()
    {
        CleanLinkLineList();
        foreach (KeyValuePair<int, GameObject> item in ItemDic)
        {
            //wire
            if (item.Value.tag == "furniture")
            {
                Furniture f_Switch = item.Value.GetComponent<Furniture>();
                if (f_Switch.powerImages.Count > 0)
                {
                    FurniturePort fp_switch = f_Switch.powerImages[0].GetComponent<FurniturePort>();
                    if (fp_switch.portData != null)
                    {
                        Furniture f_Device = ItemDic[selectItem].GetComponent<Furniture>();
                        for (int i = 0; i < f_Device.portDataList.Count; ++i)
                        {
                            if (fp_switch.Equal(f_Device.portDataList[i]))
                            {
                                VectorLine lineLink = new VectorLine("linelink", new Vector2[2], lineMaterial, 10f, LineType.Continuous, Joins.Weld);
                                lineLink.rectTransform.SetParent(UIRoot.transform, false);
                                lineLink.rectTransform.SetSiblingIndex(100);
                                lineLink.textureScale = textureSacle;
                                lineLink.SetColor(MyColor.Blue);

                                lineLink.name = linkLineList.Count + string.Empty;
                                List<Vector2> points = new List<Vector2>();
                                float dis = switchWidth + LineTools.GetItemAttr(f_Switch.itemData.name).Width / 2;
                                points.Add(CalcChildRectPos(f_Device.GetComponent<RectTransform>(), f_Device.powerImages[i].rectTransform, switchWidth + 25));
                                points.Add(CalcChildRectPos(f_Switch.GetComponent<RectTransform>(), f_Switch.powerImages[0].rectTransform, dis));
                                lineLink.points2 = points;
                                lineLink.Draw();
                                linkLineList.Add(lineLink);
                                break;
                            }
                        }
                    }
                }
            }

        }
    }
    /// <summary>
    /// Destroys the VectorLine objects, then empties the list so no destroyed line stays
    /// referenced.
    /// </summary>
    public void CleanLinkLineList()
    {
        VectorLine.Destroy(linkLineList);
        linkLineList.Clear();
    }
    /// <summary>
    /// Each call redraws every link and scrolls its texture. C# % keeps the dividend's sign, so the
    /// offset lies in (-1, 0]; at Time.time 1.3 it is -2.6 % 1 = -0.6, and it cycles twice per
    /// second.
    /// </summary>
    public void playLinkLineList()
    {
        for (int i = 0; i < linkLineList.Count; ++i)
        {
            linkLineList[i].Draw();
            linkLineList[i].textureOffset = -Time.time * 2.0f % 1;
        }
    }
    /// <summary>
    /// Sets the delete state for the current draw type, then deletes the selected wall if
    /// curSelectKey is set (it must be a key of lineDic), otherwise the selected point together
    /// with every wall using it.
    /// </summary>
    public void BtnDelete()
    {
        if (drawType == DrawType.Rect)
        {
            m_State = Make2D.MState.Delete;
        }
        else if (drawType == DrawType.Wall)
        {
            m_WallState = Make2D.WallState.Wall_Delete;
        }

        if (curSelectKey != string.Empty)
        {
            DeleteLineBasisLine(lineDic[curSelectKey]);
        }
        else
        {
            if (selectPointKey != string.Empty)
            {
                DeleteLineBasisPoint(selectPointKey);
            }
        }
        ShowDelButton(Vector3.zero, false);
    }
    #region 画虚线
    /// <summary>
    /// Hiding both makes the line transparent and deactivates it and its two end markers, so
    /// showing must restore the grey colour, as done here.
    /// </summary>
    private void ShowDottedLine(bool isShow)
    {
        if (!isShow)
        {
            dottedLine.SetColor(new Color(0, 0, 0, 0));
        }
        else
        {
            dottedLine.SetColor(Color.grey);
        }

        dottedLine.rectTransform.gameObject.SetActive(isShow);
        startPointObj.SetActive(isShow);
        endPointObj.SetActive(isShow);
    }
    #endregion
    #region 计算角度
    //X轴为0
    private float CalcAngle(Vector2 startPos, Vector2 endPos)
    {
        // Vector2.Angle is unsigned (0–180), so the y values pick the side: an end above the start
        // maps to 360 − angle. Results grow clockwise with y up: (1,0) → 0, (0,-1) → 90, (-1,0) →
        // 180, (0,1) → 270, (1,1) → 315.
        if (endPos.y > startPos.y)
        {
            return 360 - Vector2.Angle(endPos - startPos, Vector2.right);
        }
        else
        {
            return Vector2.Angle(endPos - startPos, Vector2.right);
        }
    }
    /// <summary>
    /// 计算与某个Vector2方向相关的角度
    /// </summary>
    private float CalcAngleNormal(Vector2 startPos, Vector2 endPos, Vector2 dir)
    {
        // Unsigned angle in degrees, 0–180, so it does not tell which side of dir the segment lies
        // on.
        return Vector2.Angle(endPos - startPos, dir);
    }
    /// <summary>
    /// Returns the point dis_parent2child away from the parent's anchored position, along the
    /// child's direction (0–180° from +X) plus the parent's z rotation. Example: child at (10,0),
    /// parent rotated 90°, distance 50: angle 90° gives the parent position + (0,50).
    /// </summary>
    private Vector2 CalcChildRectPos(RectTransform parenRtf, RectTransform childRtf, float dis_parent2child)
    {
        Vector2 startPos = parenRtf.anchoredPosition;
        float _angle = (CalcAngleNormal(new Vector2(0, 0), childRtf.anchoredPosition, Vector2.right) + parenRtf.eulerAngles.z) * (Mathf.PI / 180f);
        Vector2 pos = new Vector2(Mathf.Cos(_angle), Mathf.Sin(_angle)) * dis_parent2child;
        return startPos + pos;
    }
    /// <summary>
    /// X轴为0
    /// </summary>
    private float CalcAngle(Vector2 startPos, Vector2 endPos, Vector2 dir)
    {
        // Same split as the two-argument CalcAngle, but measured against dir; the y values of the
        // two ends still choose the side, whatever dir is.
        if (endPos.y > startPos.y)
        {
            return 360 - Vector2.Angle(endPos - startPos, dir);
        }
        else
        {
            return Vector2.Angle(endPos - startPos, dir);
        }
    }
    #endregion
    #region 计算线段角度类型
    /// <summary>
    /// Sorts a degree angle into eight 45° sectors: 1–4 are centred on 0, 90, 180 and 270 with
    /// boundaries included, 5–8 the diagonals between. The axis tests come first, so 22.5 gives 1,
    /// not 5; angles below 0 or above 360 give 0. Examples: 100 → 2, 130 → 6, 300 → 8.
    /// </summary>
    private int AngleType(float angle)
    {
        if ((angle >= 337.5 && angle <= 360) || (angle >= 0 && angle <= 22.5))
        {
            return 1;
        }
        else if (angle >= 67.5 && angle <= 112.5)
        {
            return 2;
        }
        else if (angle >= 157.5 && angle <= 202.5)
        {
            return 3;
        }
        else if (angle >= 247.5 && angle <= 292.5)
        {
            return 4;
        }
        else if (angle > 22.5 && angle < 67.5)
        {
            return 5;
        }
        else if (angle > 112.5 && angle < 157.5)
        {
            return 6;
        }
        else if (angle > 202.5 && angle < 247.5)
        {
            return 7;
        }
        else if (angle > 292.5 && angle < 360)
        {
            return 8;
        }
        return 0;
    }
    #endregion
    #region 删除本质
    /// <summary>
    /// Removes the point's object, then every wall that has it as an end. The loop runs backwards
    /// so indices stay valid if deleting a line shrinks lineManager.lines.
    /// </summary>
    private void DeleteLineBasisPoint(string pointKey)
    {
        DeletPointFormDic(pointKey);
        for (int i = lineManager.lines.Count - 1; i >= 0; --i)
        {
            string[] names = LineTools.GetLineTwoPointNames(lineManager.lines[i].name);
            if (names[0] == pointKey || names[1] == pointKey)
            {
                DeleteLineBasisLine(lineManager.lines[i]);
            }
        }
    }
    private void DeleteLineBasisLine(VectorLine line)
    {
        if (line == null) return;
        string[] keys = LineTools.GetLineTwoPointNames(line.name);
        DeleteLineToDic(line);

        // Each end of the removed line is deleted only if no remaining line names it: the inner
        // loop breaks on the first line using the key, and deletes it on reaching the last index
        // without one. Example: removing A-B while B-C remains deletes A and keeps B.
        for (int i = 0; i < keys.Length; ++i)
        {
            for (int j = 0; j < lineManager.lines.Count; ++j)
            {
                string[] names = LineTools.GetLineTwoPointNames(lineManager.lines[j].name);
                if (names[0] == keys[i] || names[1] == keys[i])
                {
                    break;
                }
                if (j == lineManager.lines.Count - 1)
                {
                    DeletPointFormDic(keys[i]);
                }
            }
        }
        // With no lines left, the inner loop above never runs, so both ends are deleted here
        // instead.
        if (lineManager.lines.Count == 0)
        {
            for (int i = 0; i < keys.Length; ++i)
            {
                DeletPointFormDic(keys[i]);
            }
        }
    }
    /// <summary>
    /// 判断一个点是否还与直接相连
    /// </summary>
    private bool CheckPointIsHaveLine(string pointKey)
    {
        // Reads only lineDic keys, each a line name from which the two point keys are recovered;
        // returns true at the first line that has pointKey as either end.
        IDictionaryEnumerator enumerator = lineDic.GetEnumerator();
        while (enumerator.MoveNext())
        {
            string[] tempKeys = LineTools.GetLineTwoPointNames(enumerator.Key.ToString());
            if (tempKeys[0] == pointKey || tempKeys[1] == pointKey)
            {
                return true;
            }
        }
        return false;
    }
    #endregion
    #region 绘制网格
    public void MakeGrid()
    {
        // Each grid line takes two points. Capacity is one line per axis more than the integer
        // quotient, covering the line at 0 and any remainder. Example: 1010 × 1010 with gridPixels
        // 20: 1010/20 = 50, so (51 + 51) × 2 = 204 slots, and the loops fill i = 0…1000, 51 lines
        // per axis.
        int vertexCount = GridWidth / gridPixels + 1 + GridHeight / gridPixels + 1;
        vertexCount = vertexCount * 2;
        gridLine.Resize(vertexCount);
        gridLine.color = new Color(0.62f, 0.62f, 0.62f);
        int j = 0;
        for (int i = 0; i < GridWidth; i += gridPixels)
        {
            // Vertical lines at x = i run from y = 0 to GridHeight − 1; the horizontal ones below
            // span x = 0 to GridWidth − 1; j keeps counting across both loops.
            gridLine.points2[j++] = new Vector2(i, 0);
            gridLine.points2[j++] = new Vector2(i, (GridHeight - 1));
        }
        for (int i = 0; i < GridHeight; i += gridPixels)
        {
            gridLine.points2[j++] = new Vector2(0, i);
            gridLine.points2[j++] = new Vector2((GridWidth - 1), i);
        }
        gridLine.Draw();

        // The coarse grid repeats the same layout with gridPixelsBig and a darker grey.
        int vertexCountBig = GridWidth / gridPixelsBig + 1 + GridHeight / gridPixelsBig + 1;
        vertexCountBig = vertexCountBig * 2;
        gridLineBig.Resize(vertexCountBig);
        gridLineBig.color = new Color(0.32f, 0.32f, 0.32f);
        j = 0;
        for (int i = 0; i < GridWidth; i += gridPixelsBig)
        {
            gridLineBig.points2[j++] = new Vector2(i, 0);
            gridLineBig.points2[j++] = new Vector2(i, (GridHeight - 1));
        }
        for (int i = 0; i < GridHeight; i += gridPixelsBig)
        {
            gridLineBig.points2[j++] = new Vector2(0, i);
            gridLineBig.points2[j++] = new Vector2((GridWidth - 1), i);
        }
        gridLineBig.Draw();

    }
    #endregion
    #region 添加/删除点 添加/删除线
    /// <summary>
    /// Creates a grey point object under UIRoot without adding it to pointDic, so the add and
    /// delete helpers here do not track it.
    /// </summary>
    private GameObject AddPoint(string name, Vector2 value)
    {
        GameObject go = GameObject.Instantiate(prefabPoint, value, Quaternion.identity);
        go.name = name;
        go.GetComponent<PointControl>().controlObject = go;
        go.GetComponent<PointControl>().point = value;
        go.GetComponent<PointControl>().SetColor(Color.grey);
        // With worldPositionStays false, the position passed to Instantiate becomes the local
        // position under UIRoot.
        go.transform.SetParent(UIRoot.transform, false);
        go.transform.SetSiblingIndex(8);
        return go;
    }
    /// <summary>
    /// Returns null and creates nothing if the key is already used, so an existing point is never
    /// replaced. Points sit at sibling index 8, above walls at 7.
    /// </summary>
    private GameObject AddPointToDic(string key, Vector2 value)
    {
        if (!pointDic.ContainsKey(key))
        {
            GameObject go = GameObject.Instantiate(prefabPoint, value, Quaternion.identity);
            go.GetComponent<PointControl>().pointKey = key;
            go.name = key;
            go.GetComponent<PointControl>().controlObject = go;
            go.GetComponent<PointControl>().point = value;
            if (isText)
            {
                go.GetComponent<PointControl>().SetText(key);
            }
            go.transform.SetParent(UIRoot.transform, false);
            go.GetComponent<RectTransform>().SetSiblingIndex(8);
            pointDic.Add(key, go);
            return go;
        }
        return null;
    }
    /// <summary>
    /// Destroys and unregisters the point; an unknown key is ignored.
    /// </summary>
    private void DeletPointFormDic(string key)
    {
        if (pointDic.ContainsKey(key))
        {
            GameObject.Destroy(pointDic[key]);
            pointDic.Remove(key);
        }
    }
    /// <summary>
    /// A wall between two points is registered once in either order, because the name in either
    /// direction blocks a new line. Returns the new name, or an empty string if the wall exists or
    /// either point is missing from pointDic.
    /// </summary>
    private string AddLineToDic(string p1, string p2)
    {
        if (!lineDic.ContainsKey(LineTools.GetLineName(p1, p2)) && !lineDic.ContainsKey(LineTools.GetLineName(p2, p1)))
        {
            Vector2[] v2s = new Vector2[2];
            if (!pointDic.ContainsKey(p1) || !pointDic.ContainsKey(p2))
            {
                return string.Empty;
            }
            // End positions come from each PointControl's stored point, not from the objects'
            // transforms.
            v2s[0] = pointDic[p1].GetComponent<PointControl>().point;
            v2s[1] = pointDic[p2].GetComponent<PointControl>().point;

            VectorLine line = new VectorLine(LineTools.GetLineName(p1, p2), v2s, null, lineThickness, LineType.Continuous, Joins.Fill);
            line.color = lineColor;
            line.rectTransform.SetParent(UIRoot.transform, false);
            line.rectTransform.SetSiblingIndex(7);
            // Each wall carries a Line component recording its two point keys and a Staff child
            // set to the same end points; showStaff decides whether the staff starts visible.
            line.rectTransform.gameObject.AddComponent<Line>();
            line.rectTransform.GetComponent<Line>().SetLine(p1, p2, 0);
            line.Draw();

            GameObject go = GameObject.Instantiate(StaffPrefab, Vector3.zero, Quaternion.identity);
            go.transform.SetParent(line.rectTransform, false);
            go.GetComponent<RectTransform>().SetSiblingIndex(10);
            Staff staff = go.GetComponentInChildren<Staff>();
            staff.UpdateStaff(v2s[0], v2s[1]);
            line.rectTransform.GetComponent<Line>().m_Staff = staff;
            line.rectTransform.GetComponent<Line>().ShowStaff(showStaff);


            // Registering under the same name in both lineManager and lineDic keeps in step the
            // two collections the delete and lookup code read.
            lineManager.AddLine(line, line.rectTransform, 0);
            lineDic.Add(LineTools.GetLineName(p1, p2), line);

            return LineTools.GetLineName(p1, p2);
        }
        return string.Empty;
    }
    /// <summary>
    /// Same as the other overload but with a given thickness; it does not check pointDic first, so
    /// both point keys must already be there.
    /// </summary>
    private string AddLineToDic(string p1, string p2, float thickness)
    {
        if (!lineDic.ContainsKey(LineTools.GetLineName(p1, p2)) && !lineDic.ContainsKey(LineTools.GetLineName(p2, p1)))
        {
            Vector2[] v2s = new Vector2[2];
            v2s[0] = pointDic[p1].GetComponent<PointControl>().point;
            v2s[1] = pointDic[p2].GetComponent<PointControl>().point;

            VectorLine line = new VectorLine(LineTools.GetLineName(p1, p2), v2s, null, thickness, LineType.Continuous, Joins.Fill);
            line.color = lineColor;
            line.rectTransform.SetParent(UIRoot.transform, false);
            line.rectTransform.SetSiblingIndex(7);
            line.rectTransform.gameObject.AddComponent<Line>();
            line.rectTransform.GetComponent<Line>().SetLine(p1, p2, 0);
            line.Draw();

            GameObject go = GameObject.Instantiate(StaffPrefab, Vector3.zero, Quaternion.identity);
            go.transform.SetParent(line.rectTransform, false);
            go.GetComponent<RectTransform>().SetSiblingIndex(10);
            Staff staff = go.GetComponentInChildren<Staff>();
            staff.UpdateStaff(v2s[0], v2s[1]);
            line.rectTransform.GetComponent<Line>().m_Staff = staff;
            line.rectTransform.GetComponent<Line>().ShowStaff(showStaff);

            lineManager.AddLine(line, line.rectTransform, 0);
            lineDic.Add(LineTools.GetLineName(p1, p2), line);

            return LineTools.GetLineName(p1, p2);
        }
        return string.Empty;
    }
    #endregion
}
