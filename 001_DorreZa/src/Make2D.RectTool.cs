/*
 * Turns left-button input into floor-plan editing through one state machine held in m_State:
 * Rect_Move acts while the button is held, and Rect_Up acts when it is released. In Stand, a drag
 * pans UIRoot and a long press starts a rectangle (Draw); in Editor, pressing a point or a line
 * starts EditorDragPoint or EditorDragLine, with magnetic snapping and hover highlights. Rect_Move
 * only moves geometry and records what lies under the pointer (rayPointKey, rayLineKey, the
 * rectangle corners, rayCastList). Rect_Up commits the result by creating points and lines,
 * merging, or opening ControlView, then calls BFS and DrawMesh to rebuild the areas. Both methods
 * return early when the UI raycast string contains "Button".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using DorreZa.Net;
using DorreZa.DW;
using DorreZa.Core.View;
using DorreZa.Core;

public partial class Make2D : MonoBehaviour
{
    #region //-------------UI编辑控制----------------
    /// <summary>
    /// Handles the held pointer for the current m_State. It also changes state: Stand goes to Draw,
    /// Editor goes to EditorDragPoint or EditorDragLine. Rect_Up later reads the fields written
    /// here.
    /// </summary>
    public void Rect_Move()
    {
        // Does nothing unless the left mouse button is down.
        if (Input.GetMouseButton(0))
        {

            if (CheckGuiRaycastObjects_string().Contains("Button"))
                return;

            switch (m_State)
            {
                case MState.Stand:
                    Vector2 mousePos = Input.mousePosition;

                    // Once the pointer has moved more than 5 pixels from oldInputPos, the press
                    // counts as a pan. isDragBg stays true until Rect_Up clears it, so a long
                    // press can no longer start a rectangle after that.
                    if (Vector2.Distance(mousePos, oldInputPos) > 5 && !isDragBg)
                        isDragBg = true;

                    // A long press starts a rectangle: the button has been held longer than
                    // durationPress seconds since timePressStart, and the pointer has never moved
                    // past the 5-pixel threshold.
                    if (Time.time - timePressStart > durationPress && !isDragBg)
                    {
                        timePressStart = Time.time;

                        // Both corners start at the press point, so the rectangle begins with zero
                        // size and grows as bottomRight follows the pointer in the Draw state.
                        bottomRight = originPos = ScreenToUGUI(Input.mousePosition);

                        ShowRectCompass(true, Input.mousePosition);

                        m_State = MState.Draw;
                    }
                    else
                    {
                        //改变背景位置
                        Vector2 offset = (mousePos - oldInputPos) / canvasScaler.scaleFactor;

                        // The offset is the whole screen distance moved since oldInputPos, divided
                        // by scaleFactor to get canvas units, and it is added to oldRootPos, so
                        // the pan never accumulates per call. For example, 40 px at scaleFactor 2
                        // moves the root 20 units.
                        Vector2 newRootPos = oldRootPos + offset;

                        // The root may only move by half the grid minus half the visible screen.
                        // With GridWidth 2000, mScreenWidth 1000 and scaleFactor 1, limitX is 1000
                        // - 500 = 500, so x is clamped to [-500, 500].
                        float limitX = GridWidth / 2 - mScreenWidth / 2f / canvasScaler.scaleFactor;
                        float limitY = GridHeight / 2 - mScreenHeight / 2f / canvasScaler.scaleFactor;

                        if (newRootPos.x <= -limitX)
                            newRootPos.x = -limitX;
                        else if (newRootPos.x >= limitX)
                            newRootPos.x = limitX;

                        if (newRootPos.y <= -limitY)
                            newRootPos.y = -limitY;
                        else if (newRootPos.y >= limitY)
                            newRootPos.y = limitY;

                        // This branch also runs before the 5-pixel threshold is crossed, so small
                        // movements pan the view while a long press is still being timed.
                        this.UIRoot.anchoredPosition = newRootPos;
                    }

                    break;

                case MState.Draw:

                    Vector3 curMouse = Input.mousePosition;

                    // While the pointer is left of border, the rectangle keeps its last size and
                    // nothing below runs.
                    if (curMouse.x < border)
                        return;

                    // The assignment inside the call updates bottomRight to the pointer's canvas
                    // position before the outline is rebuilt from the two corners.
                    selectLine.MakeRect(originPos, bottomRight = ScreenToUGUI(Input.mousePosition));

                    Vector2 tempV = bottomRight - originPos;

                    // Each axis lights one arrow of each opposite pair green by drag direction.
                    // Dragging right lights index 1 and dragging left lights index 3. In the y
                    // check, dragging up lights index 0 and dragging down lights index 2.
                    if (tempV.x > 0)
                    {
                        RectArrows[1].color = Color.green;
                        RectArrows[3].color = Color.white;
                    }
                    else
                    {
                        RectArrows[3].color = Color.green;
                        RectArrows[1].color = Color.white;
                    }

                    if (tempV.y > 0)
                    {
                        RectArrows[0].color = Color.green;
                        RectArrows[2].color = Color.white;
                    }
                    else
                    {
                        RectArrows[2].color = Color.green;
                        RectArrows[0].color = Color.white;
                    }

                    // Corners are listed in order round the rectangle, starting at originPos:
                    // origin, then (bottomRight.x, origin.y), then bottomRight, then (origin.x,
                    // bottomRight.y).
                    Vector2[] colliderPos = new Vector2[4];
                    colliderPos[0] = originPos;
                    colliderPos[1] = new Vector2(bottomRight.x, originPos.y);
                    colliderPos[2] = bottomRight;
                    colliderPos[3] = new Vector2(originPos.x, bottomRight.y);


                    // The four measuring staffs and the area label appear only while a rectangle
                    // is being drawn; Rect_Up hides them again in the Draw case.
                    for (int i = 0; i < selectStaff.Length; i++)
                    {
                        if (!selectStaff[i].activeSelf)
                            selectStaff[i].SetActive(true);
                    }

                    if (!areaPanel.activeSelf)
                        areaPanel.SetActive(true);

                    // The area is width times height in canvas units divided by 10000. A 200 by
                    // 150 rectangle gives 30000 / 10000, shown as "3.00㎡".
                    float area = Mathf.Abs(originPos.x - bottomRight.x) * Mathf.Abs(originPos.y - bottomRight.y) / 10000.0f;
                    areaPanel.GetComponentInChildren<Text>().text = area.ToString("F2") + "㎡";

                    // Dividing by scaleFactor keeps the label the same size on screen. At
                    // scaleFactor 2 the panel becomes 55 by 16 and the font size floor(20 / 2) =
                    // 10.
                    areaPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(110, 32) / canvasScaler.scaleFactor;
                    areaPanel.GetComponentInChildren<Text>().fontSize = Mathf.FloorToInt(20 / canvasScaler.scaleFactor);

                    // The label sits at the rectangle's centre, which is the midpoint of the two
                    // corners.
                    areaPanel.GetComponent<RectTransform>().anchoredPosition = (originPos + bottomRight) / 2;

                    // Each staff gets one edge from the corner list. The fourth staff is given
                    // corners 0 and 3, so it runs from originPos along the x = originPos.x side.
                    selectStaff[0].GetComponentInChildren<Staff>().UpdateStaff(colliderPos[0], colliderPos[1]);
                    selectStaff[1].GetComponentInChildren<Staff>().UpdateStaff(colliderPos[1], colliderPos[2]);
                    selectStaff[2].GetComponentInChildren<Staff>().UpdateStaff(colliderPos[2], colliderPos[3]);
                    selectStaff[3].GetComponentInChildren<Staff>().UpdateStaff(colliderPos[0], colliderPos[3]);

                    // The outline is drawn only after the corners, staffs and label have been
                    // updated.
                    selectLine.Draw();
                    break;

                case MState.Editor:
                    //检测UI部分

                    if (CheckGuiRaycastObjects_string().Contains("Button"))
                        return;

                    // When the raycast string contains "P", the whole string becomes
                    // selectPointKey, so it must be usable as a key into pointDic in
                    // EditorDragPoint.
                    if (CheckGuiRaycastObjects_string().Contains("P"))
                    {
                        selectPointKey = CheckGuiRaycastObjects_string();

                        m_State = MState.EditorDragPoint;
                    }
                    else if ((rayLineKey = CheckTouchLine()) != string.Empty)
                    {
                        // The line's name holds its two point names, which LineTools splits back
                        // into keys for pointDic.
                        string[] pointTwoNames = LineTools.GetLineTwoPointNames(lineDic[rayLineKey].name);

                        RectTransform rectP1 = pointDic[pointTwoNames[0]].GetComponent<RectTransform>();
                        RectTransform rectP2 = pointDic[pointTwoNames[1]].GetComponent<RectTransform>();

                        // The endpoint positions and the pointer position at grab time are saved
                        // here. The non-fixed branch of EditorDragLine moves the line by the total
                        // pointer offset from these values, so it cannot drift over many frames.
                        dragLineP1 = rectP1.anchoredPosition;
                        dragLineP2 = rectP2.anchoredPosition;

                        dragLineStart = ScreenToUGUI(Input.mousePosition);

                        m_State = MState.EditorDragLine;
                    }
                    break;

                case MState.EditorDragPoint:
                    // The delete button is hidden as soon as a drag actually moves something.
                    if (BtnDel.activeSelf)
                        ShowDelButton(Vector2.zero, false);

                    // The dragged point first jumps to the pointer; the magnetic checks below may
                    // then override one or both coordinates.
                    pointDic[selectPointKey].GetComponent<RectTransform>().anchoredPosition = ScreenToUGUI(Input.mousePosition);

                    string otherKey = string.Empty;

                    // A hit from CheckMagneticForceX copies the other point's y, keeping the
                    // pointer's x. The point thus snaps onto the same horizontal as the other
                    // point.
                    if ((otherKey = CheckMagneticForceX(selectPointKey)) != string.Empty)//磁力吸力X
                    {
                        RectTransform tempRectTran = pointDic[selectPointKey].GetComponent<RectTransform>();
                        float y = pointDic[otherKey].GetComponent<RectTransform>().anchoredPosition.y;
                        float x = pointDic[selectPointKey].GetComponent<RectTransform>().anchoredPosition.x;
                        tempRectTran.anchoredPosition = new Vector2(x, y);
                    }

                    // A hit from CheckMagneticForceY copies the other point's x. Both snaps can
                    // apply in the same call, pinning the point to a corner formed by two other
                    // points.
                    if ((otherKey = CheckMagneticForceY(selectPointKey)) != string.Empty)//磁力吸力Y
                    {
                        RectTransform tempRectTran = pointDic[selectPointKey].GetComponent<RectTransform>();
                        float x = pointDic[otherKey].GetComponent<RectTransform>().anchoredPosition.x;
                        float y = pointDic[selectPointKey].GetComponent<RectTransform>().anchoredPosition.y;
                        tempRectTran.anchoredPosition = new Vector2(x, y);
                    }

                    // Lines and meshes are rebuilt every move so the connected edges and fills
                    // follow the point.
                    UpdateLineAndPoint();
                    DrawMesh();

                    // The raycast list is stored in rayCastList because Rect_Up reuses it when the
                    // hit point equals the dragged point.
                    rayCastList = CheckGuiRaycastObjects_List();

                    // A point under the pointer takes priority over a line. The key found is kept
                    // in rayPointKey or rayLineKey so Rect_Up knows whether to merge with a point
                    // or drop onto a line. In the last branch only the highlights are cleared, not
                    // the keys.
                    if (CheckRay(selectPointKey, rayCastList) != string.Empty)//merge op: press
                    {
                        rayPointKey = CheckRay(selectPointKey, rayCastList);
                        TouchPoint(true);
                        TouchLine(false);

                    }
                    else if (CheckOtherLine(selectPointKey) != string.Empty)
                    {
                        rayLineKey = CheckOtherLine(selectPointKey);
                        TouchPoint(false);
                        TouchLine(true);
                    }
                    else
                    {
                        TouchPoint(false);
                        TouchLine(false);
                    }

                    break;
                case MState.EditorDragLine:

                    if (BtnDel.activeSelf)
                        ShowDelButton(Vector2.zero, false);

                    // The line being dragged may have been replaced or removed. In that case
                    // nothing moves.
                    if (!lineDic.ContainsKey(rayLineKey))
                        return;

                    string[] pointsName = LineTools.GetLineTwoPointNames(lineDic[rayLineKey].name);

                    RectTransform rect1 = pointDic[pointsName[0]].GetComponent<RectTransform>();
                    RectTransform rect2 = pointDic[pointsName[1]].GetComponent<RectTransform>();
                    Vector2 origin = rect1.anchoredPosition;
                    Vector2 end = rect2.anchoredPosition;

                    //距离
                    float curY = ScreenToUGUI(Input.mousePosition).y;
                    // Both coordinates are read from the pointer on each call; the two branches
                    // below use them in different ways.
                    float curX = ScreenToUGUI(Input.mousePosition).x;

                    // With FixedAxis set, the line moves only across its own direction, keeping
                    // its length and slope. Without it, the whole line follows the pointer freely.
                    if (FixedAxis)//约束方向模式
                    {
                        // A line whose x-extent is at least its y-extent counts as horizontal and
                        // moves only vertically; otherwise it counts as vertical and moves only
                        // horizontally.
                        if (Mathf.Abs(origin.x - end.x) >= Mathf.Abs(origin.y - end.y))//水平
                        {
                            #region //restrict vertical line
                            // positionScaleToY is the pointer's horizontal distance from the end
                            // point as a fraction of the line's x-span. The two new y values below
                            // keep their difference equal to detalY, so the slope is unchanged.
                            float positionScaleToY = Mathf.Abs(end.x - curX) / Mathf.Abs(origin.x - end.x);

                            float detalY = end.y - origin.y;

                            // On the first call of a fixed-axis drag with isAddLine set, extra
                            // points and lines are added instead of moving anything. canShow then
                            // blocks this block until Rect_Up resets it.
                            if (isAddLine && !canShow)
                            {
                                // For each endpoint, the other lines meeting it are looked up. A
                                // new point is added at that endpoint's position and joined to it
                                // only when such lines exist and Find_VerticalLine returns null
                                // for them. The new segment keeps those neighbours attached while
                                // the dragged line moves away.
                                var lines1 = FindLineFormPoint(lineDic[rayLineKey].rectTransform.GetComponent<Line>(), pointsName[0]);
                                if (Find_VerticalLine(lines1) == null && lines1.Length > 0)
                                {
                                    addPoint1 = AddPointToDic(LineTools.GetPointName(pointNum++), origin);
                                    AddLineToDic(addPoint1.name, pointsName[0]);
                                }

                                var lines2 = FindLineFormPoint(lineDic[rayLineKey].rectTransform.GetComponent<Line>(), pointsName[1]);
                                if (Find_VerticalLine(lines2) == null && lines2.Length > 0)
                                {
                                    addPoint2 = AddPointToDic(LineTools.GetPointName(pointNum++), end);
                                    AddLineToDic(addPoint2.GetComponent<PointControl>().pointKey, pointsName[1]);
                                }

                                // When any new point was added, the dragged line is rebuilt
                                // between the new and remaining endpoints, and the old line is
                                // deleted. rayLineKey and curSelectKey then point at the
                                // replacement, so later calls move the new line.
                                if (addPoint1 == null && addPoint2 != null)
                                {
                                    string oldLineName = rayLineKey;
                                    curSelectKey = rayLineKey = AddLineToDic(pointsName[0], addPoint2.name);
                                    DeleteLineBasisLine(lineDic[oldLineName]);
                                }
                                else if (addPoint1 != null && addPoint2 == null)
                                {
                                    string oldLineName = rayLineKey;
                                    curSelectKey = rayLineKey = AddLineToDic(addPoint1.name, pointsName[1]);
                                    DeleteLineBasisLine(lineDic[oldLineName]);
                                }
                                else if (addPoint1 != null && addPoint2 != null)
                                {
                                    string oldLineName = rayLineKey;
                                    curSelectKey = rayLineKey = AddLineToDic(addPoint1.name, addPoint2.name);
                                    DeleteLineBasisLine(lineDic[oldLineName]);
                                }
                                else
                                {
                                    // With no new points, the key is taken again from the line
                                    // under the pointer.
                                    curSelectKey = rayLineKey = CheckTouchLine();
                                }

                                // Returning here means the line first moves on the next call,
                                // after the new topology is in place.
                                canShow = true;
                                return;
                            }
                            // For example, with origin (0,0), end (100,20) and the pointer at
                            // (100, 50): s = 0 and detalY = 20, so rect1.y = 50 - 20 = 30 and
                            // rect2.y = 50. The end point lands on the pointer's height.
                            rect1.anchoredPosition = new Vector2(rect1.anchoredPosition.x, curY - detalY * (1 - positionScaleToY));
                            rect2.anchoredPosition = new Vector2(rect2.anchoredPosition.x, curY + detalY * positionScaleToY);
                            #endregion
                        }
                        else//垂直
                        {
                            #region //restrict horizontal line
                            // This mirrors the horizontal case with the axes swapped: the fraction
                            // is taken along y, and x is moved while detalX keeps the line's x
                            // difference.
                            float positionScaleToX = Mathf.Abs(end.y - curY) / Mathf.Abs(origin.y - end.y);

                            float detalX = end.x - origin.x;

                            // This uses the same first-call insertion as above, but tests
                            // Find_HorizontalLine before adding a point at an endpoint.
                            if (isAddLine && !canShow)
                            {
                                var lines1 = FindLineFormPoint(lineDic[rayLineKey].rectTransform.GetComponent<Line>(), pointsName[0]);
                                if (Find_HorizontalLine(lines1) == null && lines1.Length > 0)
                                {
                                    addPoint1 = AddPointToDic(LineTools.GetPointName(pointNum++), origin);
                                    AddLineToDic(addPoint1.name, pointsName[0]);
                                }

                                var lines2 = FindLineFormPoint(lineDic[rayLineKey].rectTransform.GetComponent<Line>(), pointsName[1]);
                                if (Find_HorizontalLine(lines2) == null && lines2.Length > 0)
                                {
                                    addPoint2 = AddPointToDic(LineTools.GetPointName(pointNum++), end);
                                    AddLineToDic(addPoint2.name, pointsName[1]);

                                }

                                if (addPoint1 == null && addPoint2 != null)
                                {
                                    string oldLineName = rayLineKey;
                                    curSelectKey = rayLineKey = AddLineToDic(pointsName[0], addPoint2.name);
                                    DeleteLineBasisLine(lineDic[oldLineName]);

                                }
                                else if (addPoint1 != null && addPoint2 == null)
                                {
                                    string oldLineName = rayLineKey;
                                    curSelectKey = rayLineKey = AddLineToDic(addPoint1.name, pointsName[1]);
                                    DeleteLineBasisLine(lineDic[oldLineName]);
                                }
                                else if (addPoint1 != null && addPoint2 != null)
                                {
                                    string oldLineName = rayLineKey;
                                    curSelectKey = rayLineKey = AddLineToDic(addPoint1.name, addPoint2.name);
                                    DeleteLineBasisLine(lineDic[oldLineName]);
                                }
                                else
                                {
                                    curSelectKey = rayLineKey = CheckTouchLine();
                                }

                                canShow = true;
                                return;
                            }
                            // The two x values keep their difference equal to detalX, so the
                            // vertical-ish line slides sideways without rotating.
                            rect1.anchoredPosition = new Vector2(curX - detalX * (1 - positionScaleToX), rect1.anchoredPosition.y);
                            rect2.anchoredPosition = new Vector2(curX + detalX * positionScaleToX, rect2.anchoredPosition.y);
                            #endregion
                        }
                    }

                    else//移动选中的线
                    {
                        // Each span restores the far end's offset after the near end snaps.
                        float originX = Mathf.Abs(origin.x - end.x);
                        // The spans are measured from the positions before this call's move. A
                        // pure translation does not change them, so they still describe the line
                        // after the move.
                        float originY = Mathf.Abs(origin.y - end.y);

                        float ScaleX = 1.0f;
                        float ScaleY = 1.0f;

                        // ScaleX and ScaleY carry the direction from endpoint 0 to endpoint 1.
                        // This lets a snapped endpoint place the other end on the correct side.
                        if (origin.x < end.x)
                            ScaleX = 1.0f;
                        else
                            ScaleX = -1.0f;

                        if (origin.y < end.y)
                            ScaleY = 1.0f;
                        else
                            ScaleY = -1.0f;


                        string key1 = pointsName[0];
                        string key2 = pointsName[1];
                        // done makes the key2 x-magnet check run only when key1 did not snap.
                        bool done = false;


                        // Both endpoints are placed at their grab-time positions plus the total
                        // pointer offset since grabbing. A 30-unit drag right moves both ends
                        // exactly 30 units from where they started.
                        rect1.anchoredPosition = new Vector2(dragLineP1.x + (curX - dragLineStart.x), dragLineP1.y + (curY - dragLineStart.y));
                        rect2.anchoredPosition = new Vector2(dragLineP2.x + (curX - dragLineStart.x), dragLineP2.y + (curY - dragLineStart.y));

                        // If endpoint 0 snaps, endpoint 1 is put back at the saved vertical span.
                        // With origin (0,0), end (50,30) and a snap target at y = 100: rect1.y =
                        // 100 and rect2.y = 100 + 1 * 30 = 130.
                        if ((otherKey = CheckMagneticForceX(key1)) != string.Empty)//磁力吸力X
                        {
                            done = true;
                            rect1.anchoredPosition = new Vector2(rect1.anchoredPosition.x, pointDic[otherKey].GetComponent<RectTransform>().anchoredPosition.y);
                            rect2.anchoredPosition = new Vector2(rect2.anchoredPosition.x, pointDic[otherKey].GetComponent<RectTransform>().anchoredPosition.y + (ScaleY) * originY);
                        }

                        if (!done)
                        {
                            if ((otherKey = CheckMagneticForceX(key2)) != string.Empty)//磁力吸力X
                            {
                                rect1.anchoredPosition = new Vector2(rect1.anchoredPosition.x, pointDic[otherKey].GetComponent<RectTransform>().anchoredPosition.y - (ScaleY) * originY);
                                rect2.anchoredPosition = new Vector2(rect2.anchoredPosition.x, pointDic[otherKey].GetComponent<RectTransform>().anchoredPosition.y);
                            }
                        }


                        // The x snap follows the same pattern. The else-if means endpoint 1 is
                        // checked only when endpoint 0 did not snap, and the other end is shifted
                        // by ScaleX times the saved x-span.
                        if ((otherKey = CheckMagneticForceY(key1)) != string.Empty)//磁力吸力Y
                        {
                            rect1.anchoredPosition = new Vector2(pointDic[otherKey].GetComponent<RectTransform>().anchoredPosition.x, rect1.anchoredPosition.y);
                            rect2.anchoredPosition = new Vector2(pointDic[otherKey].GetComponent<RectTransform>().anchoredPosition.x + (ScaleX) * originX, rect2.anchoredPosition.y);
                        }
                        else if ((otherKey = CheckMagneticForceY(key2)) != string.Empty)//磁力吸力Y
                        {
                            rect1.anchoredPosition = new Vector2(pointDic[otherKey].GetComponent<RectTransform>().anchoredPosition.x - (ScaleX) * originX, rect1.anchoredPosition.y);
                            rect2.anchoredPosition = new Vector2(pointDic[otherKey].GetComponent<RectTransform>().anchoredPosition.x, rect2.anchoredPosition.y);
                        }

                    }

                    // Lines and meshes are refreshed after both the fixed and the free moves.
                    UpdateLineAndPoint();
                    DrawMesh();

                    break;
                default:
                    break;
            }
        }
    }//手指移动

    /// <summary>
    /// Handles the release of the left button. Hits on furniture or devices are handled first and
    /// end the method; otherwise the current m_State decides what to commit. Most branches end by
    /// returning to Stand.
    /// </summary>
    public void Rect_Up()
    {
        if (Input.GetMouseButtonUp(0))
        {

            if (CheckGuiRaycastObjects_string().Contains("Button"))
                return;
            // The first raycast object tagged "furniture" or "device" wins. Handling it returns at
            // once, so the state-machine cases below are skipped for that release.
            List<GameObject> list = Raycast_UGUIObjects_List();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].tag == "furniture" || list[i].tag == "device")
                {
                    // The object's name must parse as an integer, or int.Parse throws a
                    // FormatException.
                    selectItem = int.Parse(list[i].name);
                    // The current draw type is saved in last_drawType before drawType switches to
                    // Furniture.
                    last_drawType = drawType;
                    EditorReset();
                    ShowDelButton(Input.mousePosition, false);
                    UpdateLineAndPoint();
                    drawType = DrawType.Furniture;

                    list[i].GetComponent<Image>().color = furniture_SelectColor;
                    if (list[i].tag == "device")
                    {
                        Furniture furniture = list[i].GetComponent<Furniture>();

                        // Device attributes are looked up by the device's configid. A LevelType of
                        // DeviceType.EMPTY hides the device image and shows the light ports; any
                        // other level shows the image and the furniture ports.
                        AllDeviceData deviceData = LineTools.GetDeviceAttr(furniture.deviceData.configid);
                        Debug.LogWarning("LevelType =========> " + deviceData.LevelType);
                        if (deviceData.LevelType == DorreZa.Utils.DeviceType.EMPTY)
                        {
                            furniture.ShowImage(false);
                            ShowAllLightPort(true);
                        }
                        else
                        {
                            furniture.ShowImage(true);
                            ShowAllFurniturePort(true);
                        }
                        UpdateSelectLinkLine();

                        // deviceSelected is set only for devices, not for furniture.
                        deviceSelected = true;
                    }
                    else if (list[i].tag == "furniture")
                    {
                        Furniture furniture = list[i].GetComponent<Furniture>();
                        RM rm = LineTools.GetItemAttr(furniture.itemData.name);

                        // For lamp items, the light image is shown, and the power sprite is chosen
                        // by whether powerLightData is present: index 1 if so, else index 0.
                        if (rm.TopTypename == MyStrings.LAMP)
                        {
                            furniture.ShowLightImage(true);
                            if (furniture.itemData.powerLightData != null)
                                furniture.powerImages[1].sprite = power_light_Sprites[1];
                            else
                                furniture.powerImages[1].sprite = power_light_Sprites[0];
                        }
                    }

                    DrawReSet();
                    EditorReset();
                    // ControlView type codes used here and below: 0 for furniture, 1 for device,
                    // and 2 for a double-tapped mesh in the Stand case.
                    Singleton<ControlView>.Instance.OpenView();

                    if (list[i].tag == "furniture")
                        Singleton<ControlView>.Instance.SetType(0);
                    else if (list[i].tag == "device")
                        Singleton<ControlView>.Instance.SetType(1);

                    return;
                }
            }

            switch (m_State)
            {
                case MState.Stand:

                    // Releasing after a pan only ends the pan and selects nothing.
                    if (isDragBg)
                    {
                        isDragBg = false;
                        return;
                    }

                    // A release on a point or a line enters Editor only when NotDrawRect reports
                    // true. Otherwise the mesh and empty-area handling below runs instead.
                    if (CheckGuiRaycastObjects_string().Contains("P") || IsTouchLine())//编辑
                    {
                        if (NotDrawRect())
                        {
                            DrawReSet();
                            EditorReset();
                            ShowDelButton(Input.mousePosition, true);

                            if (CheckGuiRaycastObjects_string().Contains("P"))
                            {
                                m_State = MState.Editor;
                                UpdateLineAndPoint();
                            }
                            else
                            {
                                // The loop does not break early, so when several lines are within
                                // extraThickness of the pointer, the last one in lineManager.lines
                                // becomes curSelectKey.
                                for (int i = 0; i < lineManager.lineCount; i++)
                                {
                                    if (lineManager.lines[i].Selected(ScreenToUGUI(Input.mousePosition), extraThickness, ref index))
                                    {
                                        curSelectKey = lineManager.lines[i].name;
                                    }
                                }

                                m_State = MState.Editor;
                                UpdateLineAndPoint();
                            }
                            return;
                        }
                    }

                    ImageMesh cur = null;
                    // A mesh under the pointer is tracked with its own timestamps, separate from
                    // the empty-area double tap below.
                    if ((cur = GetCurMesh(ScreenToUGUI(Input.mousePosition))) != null)
                    {
                        lastMeshName = curMeshName;
                        curMeshName = cur.name;

                        lastTime = curTime;
                        curTime = Time.time;

                        // A double tap means two releases on the same mesh less than 0.3 s apart.
                        // Releases at 5.10 s and 5.35 s on one mesh give 0.25 < 0.3 and open the
                        // mesh view.
                        if (curTime - lastTime < 0.3f && lastMeshName == curMeshName)
                        {
                            // The text after the first nine characters of the mesh's name must be
                            // an integer; it becomes meshIndex.
                            string indexStr = cur.name.Substring(9);
                            meshIndex = int.Parse(indexStr);

                            Singleton<ControlView>.Instance.OpenView();
                            Singleton<ControlView>.Instance.SetType(2);
                        }
                        else
                        {
                            // A meshIndex of -1 means no mesh is selected.
                            meshIndex = -1;
                            Singleton<ControlView>.Instance.CloseView(true);
                        }

                    }
                    else
                    {
                        meshIndex = -1;
                        Singleton<ControlView>.Instance.CloseView(true);

                        // This double-tap check on empty space uses its own pair of times, so a
                        // mesh tap followed by an empty tap never counts as a double tap.
                        doubleLastTime = doubleTime;
                        doubleTime = Time.time;
                        if (doubleTime - doubleLastTime < 0.3f)
                        {
                            Debug.LogWarning("双击归位");
                            List<Vector2> verList = new List<Vector2>();
                            foreach (var item in pointDic)
                            {
                                verList.Add(item.Value.GetComponent<RectTransform>().anchoredPosition);
                            }
                            // The view is centred on the area centre of all points: setting UIRoot
                            // to minus that centre puts it at the root's origin. This move skips
                            // the clamping used while panning.
                            Vector2 center = TriangleSubdivisionForArea.CalcAreaCore(verList.ToArray());
                            UIRoot.anchoredPosition = center * -1;
                        }
                    }
                    break;

                case MState.Draw:

                    // Releasing ends the rectangle preview, so the staffs and the area label are
                    // hidden whether or not a rectangle is kept.
                    for (int i = 0; i < selectStaff.Length; i++)
                    {
                        if (selectStaff[i].activeSelf)
                            selectStaff[i].SetActive(false);
                    }

                    if (areaPanel.activeSelf)
                        areaPanel.SetActive(false);

                    // When NotDrawRect reports true, the rectangle is discarded and no points are
                    // created.
                    if (NotDrawRect())
                    {
                        DrawReSet();

                        m_State = MState.Stand;
                        ShowRectCompass(false, Vector2.zero);
                        return;
                    }

                    string[] pointNames = new string[4];
                    // Each corner from GetRectVector becomes a new point with the next name from
                    // pointNum. pointNames is sized for four corners.
                    Vector2[] squareList = GetRectVector(originPos, bottomRight);
                    for (int i = 0; i < squareList.Length; i++)
                    {
                        AddPointToDic(pointNames[i] = LineTools.GetPointName(pointNum++), squareList[i]);
                    }

                    string[] lineNames = new string[4];
                    // The four line names join the corners in a closed loop: 0-1, 1-2, 2-3 and
                    // back 3-0.
                    lineNames[0] = LineTools.GetLineName(pointNames[0], pointNames[1]);
                    lineNames[1] = LineTools.GetLineName(pointNames[1], pointNames[2]);
                    lineNames[2] = LineTools.GetLineName(pointNames[2], pointNames[3]);
                    lineNames[3] = LineTools.GetLineName(pointNames[3], pointNames[0]);

                    for (int i = 0; i < lineNames.Length; i++)
                    {
                        // Each line name is split back into its two point names, so the lines are
                        // added in the same order as the loop.
                        AddLineToDic(LineTools.GetLineTwoPointNames(lineNames[i])[0], LineTools.GetLineTwoPointNames(lineNames[i])[1]);
                    }

                    DrawReSet();
                    ShowRectCompass(false, Vector2.zero);
                    m_State = MState.Stand;
                    // BFS runs before DrawMesh, so the mesh is drawn from the graph that now
                    // includes the new rectangle.
                    BFS();
                    DrawMesh();
                    break;

                case MState.Editor:

                    // A release on a point or line stays in Editor and shows the delete button
                    // there. A release anywhere else leaves Editor for Stand and hides the button.
                    if ((CheckGuiRaycastObjects_string().Contains("P") || IsTouchLine()) && NotDrawRect())
                    {
                        EditorReset();

                        if (CheckGuiRaycastObjects_string().Contains("P"))
                        {
                            UpdateLineAndPoint();
                            ShowDelButton(Input.mousePosition, true);
                        }
                        else
                        {
                            for (int i = 0; i < lineManager.lineCount; i++)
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
                        // EditorReset runs before the state change and before UpdateLineAndPoint
                        // redraws the points and lines.
                        EditorReset();
                        ShowDelButton(Input.mousePosition, false);
                        m_State = MState.Stand;

                        UpdateLineAndPoint();
                    }

                    break;

                case MState.EditorDragPoint:

                    // A fully transparent colour hides both snap guide lines once the drag ends.
                    forceLineX.SetColor(new Color(0, 0, 0, 0));
                    forceLineY.SetColor(new Color(0, 0, 0, 0));

                    if (rayPointKey != string.Empty)
                    {
                        // When the hit point is the dragged point itself, CheckRay is asked again
                        // over rayCastList, the list cached during the last move.
                        if (selectPointKey == rayPointKey)
                        {
                            rayPointKey = CheckRay(selectPointKey, rayCastList);
                        }
                        // The dragged point is merged into the hit point. The hit key is kept in
                        // lastSelectPointKey so that point can be selected again after BFS and
                        // DrawMesh.
                        MergePoint(selectPointKey, rayPointKey);

                        lastSelectPointKey = rayPointKey;

                        TouchPoint(false);
                        m_State = MState.Stand;
                        UpdateLineAndPoint();

                        BFS();
                        DrawMesh();

                        //合并点后UI点在合并过后的点上，会导致根本没有选中点，因此需要重新选中点
                        if (CheckGuiRaycastObjects_string().Contains("P"))
                        {
                            // The merged-into point becomes the selection, and the temporary key
                            // is cleared.
                            selectPointKey = lastSelectPointKey;
                            lastSelectPointKey = string.Empty;
                            m_State = MState.Stand;
                            UpdateLineAndPoint();
                        }
                    }
                    else if (rayLineKey != string.Empty)//合并线
                    {
                        List<Vector2> linePoint = new List<Vector2>();

                        if (!lineDic.ContainsKey(rayLineKey))
                        {
                            m_State = MState.Stand;
                            UpdateLineAndPoint();
                            return;
                        }

                        // The line's first two entries of points2 are its endpoints for the
                        // projection.
                        linePoint = lineDic[rayLineKey].points2;

                        // The dragged point is moved to the position computed by CalcPointToLine
                        // from the line's endpoints. It is then merged into that line, and
                        // rayLineKey is cleared so a later release cannot merge again.
                        Vector2 mergePos = LineTools.CalcPointToLine(linePoint[0], linePoint[1], pointDic[selectPointKey].GetComponent<RectTransform>().anchoredPosition);

                        MergePointLine(selectPointKey, rayLineKey, mergePos);
                        rayLineKey = string.Empty;
                        m_State = MState.Stand;
                        UpdateLineAndPoint();

                        BFS();
                        DrawMesh();
                    }
                    else
                    {
                        m_State = MState.Stand;
                        UpdateLineAndPoint();
                    }
                    break;

                case MState.EditorDragLine:

                    forceLineX.SetColor(new Color(0, 0, 0, 0));
                    forceLineY.SetColor(new Color(0, 0, 0, 0));

                    // If the dragged line no longer exists, only the drag state is reset.
                    if (lineDic.ContainsKey(rayLineKey))
                    {
                        string[] pointsName = LineTools.GetLineTwoPointNames(lineDic[rayLineKey].name);

                        Vector2 origin = pointDic[pointsName[0]].GetComponent<RectTransform>().anchoredPosition;

                        //射线检测
                        var rays = CheckGuiRaycastObjects_List(UGUIToScreen(origin));

                        // Each endpoint is tested separately: a raycast at its own screen position
                        // gives oneKey for endpoint 0 and twoKey for endpoint 1.
                        string oneKey = string.Empty;
                        string twoKey = string.Empty;

                        oneKey = CheckRay(pointsName[0], rays);

                        Vector2 end = pointDic[pointsName[1]].GetComponent<RectTransform>().anchoredPosition;

                        rays = CheckGuiRaycastObjects_List(UGUIToScreen(end));

                        twoKey = CheckRay(pointsName[1], rays);

                        lastSelectPointKey = string.Empty;


                        // The end that hit a point is passed first to MergeLinePoint. When only
                        // endpoint 1 hit, the names are swapped and no second key is given.
                        if (oneKey != string.Empty)
                        {
                            MergeLinePoint(pointsName[0], pointsName[1], oneKey, twoKey);
                        }
                        else if (twoKey != string.Empty)
                        {
                            MergeLinePoint(pointsName[1], pointsName[0], twoKey, string.Empty);
                        }
                        else
                        {
                            // With no point under either end, the drag leaves the geometry as
                            // moved. The first-call insertion state is cleared, and BFS is not
                            // rerun.
                            canShow = false;
                            addPoint1 = null;
                            addPoint2 = null;
                            EditorReset();
                            m_State = MState.Stand;
                            UpdateLineAndPoint();
                            return;
                        }

                        // The insertion flag and the added points are cleared so the next
                        // fixed-axis drag can insert again.
                        canShow = false;
                        addPoint1 = null;
                        addPoint2 = null;

                        m_State = MState.Stand;
                        EditorReset();
                        UpdateLineAndPoint();

                        BFS();
                        DrawMesh();
                    }
                    else
                    {
                        // Only canShow is cleared here; addPoint1 and addPoint2 are left as they
                        // are.
                        canShow = false;
                        m_State = MState.Stand;
                    }
                    break;

                case MState.Delete:

                    // Leaving Delete always returns to Stand and rebuilds the graph and meshes.
                    m_State = MState.Stand;
                    UpdateLineAndPoint();

                    BFS();
                    DrawMesh();

                    break;

                default:
                    break;
            }
        }
    }//手指弹起
    #endregion
}
