/*
 * Drives wall drawing and editing on a pannable UI canvas from left-mouse input, using a state
 * machine held in m_WallState. A press records the time, the cursor and the canvas offset. While
 * the button is held, the waiting state either pans the canvas or, after a long press without
 * dragging, starts a wall at the cursor, snapping to an existing point or noting a line to merge
 * with. The draw state limits the segment to eight directions; when the cursor turns away, the
 * create state commits points and a line and chains the next segment from the new end. Edit states
 * move single points or whole lines, align them magnetically to other points, and redraw lines and
 * mesh after each move.
 */
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using UnityEngine.EventSystems;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;


public partial class Make2D : MonoBehaviour {

	#region 墙体管理器
	/// <summary>
	/// Runs the press, hold and release handlers in that order, so Wall_Move sees the values
	/// Wall_Down stored on the frame the button went down.
	/// </summary>
	public void UpdateWall(){

		Wall_Down ();
		Wall_Move ();
		Wall_Up ();
	}

	/// <summary>
	/// Acts only on the frame the left button goes down. The stored time, cursor and canvas offset
	/// are the baselines for the long-press test and for panning in Wall_Move.
	/// </summary>
	public void Wall_Down(){
		if (Input.GetMouseButtonDown (0)) {
			timePressStart = Time.time;
			oldInputPos =Input.mousePosition;
			oldRootPos = this.UIRoot.anchoredPosition;
           
        }
	}
	/// <summary>
	/// Runs only while the left button is held and dispatches on m_WallState. A state change made
	/// here is acted on at the next call, because the switch exits after each case.
	/// </summary>
	public void Wall_Move(){

		if (Input.GetMouseButton (0)) {
			switch (m_WallState) {
			// Waiting state: decides between panning the canvas and starting a new wall.
			case WallState.Wall_Stand://等待
				Vector2 newInputPos = Input.mousePosition;
                // Once the cursor has moved more than 5 screen pixels from the press point,
                // isDragBg latches true. While it stays true, the long-press branch below is
                // blocked.
                if (Vector2.Distance (newInputPos, oldInputPos) > 5 && !isDragBg) {
					
					isDragBg = true;
				}
				// Long press: the button has been held past durationPress without dragging.
				// timePressStart is reset so the timer restarts from this moment.
				if (Time.time - timePressStart > durationPress && !isDragBg) {
					timePressStart = Time.time;
					startPoint = Input.mousePosition;
					ShowCompass (true, startPoint);
					ShowDottedLine (true);
					// The start marker is placed at the cursor first, and CheckRay is given the
					// marker's own name along with the UI hits.
					startPointObj.GetComponent<RectTransform>().anchoredPosition = ScreenToUGUI( Input.mousePosition);
					if (startPointObj.activeSelf == false) {
						startPointObj.SetActive (true);
					}
					rayCastList = CheckGuiRaycastObjects_List ();
					// When an existing point is hit, the start snaps to it: the marker and
					// startPoint both take that point's position. startMergePoint keeps the key so
					// Wall_Create links the first line to that point instead of creating a new
					// one.
					if (CheckRay (startPointObj.name, rayCastList) != string.Empty) {
						startMergePoint = CheckRay (startPointObj.name, rayCastList);
						startPointObj.GetComponent<RectTransform> ().anchoredPosition = pointDic [startMergePoint].GetComponent<RectTransform> ().anchoredPosition;
						startPoint = UGUIToScreen(pointDic [startMergePoint].GetComponent<RectTransform> ().anchoredPosition);
						m_WallState = WallState.Wall_Draw;
					} else if (CheckOtherLine (startPointObj.name) != string.Empty) {
						// Otherwise a line under the start marker is remembered, so Wall_Create
						// can project the first point onto it and merge them.
						startMergeLine = CheckOtherLine (startPointObj.name);
					}

					// Drawing begins whether or not anything was snapped.
					m_WallState = WallState.Wall_Draw;
				} else {
                    // Pan: the canvas follows the cursor offset since the press, divided by the
                    // canvas scale factor to turn screen pixels into canvas units. This branch
                    // also runs for short, small moves that have not yet set isDragBg.
                    var newRootPos = oldRootPos + (newInputPos - oldInputPos) / canvasScaler.scaleFactor;
                    // These limits keep the screen inside the grid. With GridWidth 4000,
                    // mScreenWidth 1920 and scale factor 1.5, maxx = 2000 - 640 = 1360, so x is
                    // clamped to [-1360, 1360].
                    float maxx = GridWidth / 2 - mScreenWidth / 2 / canvasScaler.scaleFactor ;
                    float maxy =GridHeight / 2 - mScreenHeight / 2 / canvasScaler.scaleFactor;
                    if (newRootPos.x <= -maxx)
                    {
                        newRootPos.x = -maxx;
                    }else if (newRootPos.x >= maxx)
                    {
                        newRootPos.x = maxx;
                    }
                    if (newRootPos.y <= -maxy)
                    {
                        newRootPos.y = -maxy;
                    }
                    else if (newRootPos.y >= maxy)
                    {
                        newRootPos.y = maxy;
                    }
                    this.UIRoot.anchoredPosition =newRootPos;
				}
	
				break;
			case WallState.Wall_Draw://画线
				// Takes the angle from start to cursor in canvas space, and AngleType buckets it
				// into a direction code. A code outside 1 to 8 falls to the default branch; code 0
				// also skips the arrow highlight below.
				float newAngle = CalcAngle (ScreenToUGUI (startPoint), ScreenToUGUI (Input.mousePosition));
				angleType = AngleType (newAngle);
               
                switch (angleType) {
				// Axis codes 1 to 4 keep the start's y (codes 1 and 3) or its x (codes 2 and 4)
				// and take the other coordinate from the cursor, so the segment stays on a screen
				// axis.
				case 1:///右 0°
                    {
                        endPoint = new Vector2(Input.mousePosition.x, startPoint.y);

                    }
					break;
				case 2:///上 90°
                    {
                        endPoint = new Vector2(startPoint.x, Input.mousePosition.y);
                    }
					break;
				case 3:///左 180°
                    {
                        endPoint = new Vector2(Input.mousePosition.x, startPoint.y);
                    }
					break;
				case 4:///下 270
                    {
                        endPoint = new Vector2(startPoint.x, Input.mousePosition.y);
                    }
					break;

				// Diagonal codes 5 to 8 put the end at 45 degrees by splitting the canvas distance
				// into equal x and y offsets of length/√2. The offset is then multiplied by the
				// scale factor to return to screen pixels. For a length of 141.4 at scale 1, dis
				// is 100, so code 5 gives start + (100, -100).
				case 5://右上 315 - 360 & 0 - 45
                    {
                        float length = Vector2.Distance(ScreenToUGUI(startPoint), ScreenToUGUI(Input.mousePosition));
                        float dis = Mathf.Sqrt(length * length / 2)*canvasScaler.scaleFactor;
                        endPoint = new Vector2(startPoint.x + dis, startPoint.y - dis);
                    }
					break;
				case 6://左上 225 - 315
                    {

                        float length = Vector2.Distance(ScreenToUGUI(startPoint), ScreenToUGUI(Input.mousePosition));
                        float dis = Mathf.Sqrt(length * length / 2) * canvasScaler.scaleFactor;
                        endPoint = new Vector2(startPoint.x - dis, startPoint.y - dis);
                    }

					break;
				case 7://左下 135 - 225
                    {
                        float length = Vector2.Distance(ScreenToUGUI(startPoint), ScreenToUGUI(Input.mousePosition));
                        float dis = Mathf.Sqrt(length * length / 2) * canvasScaler.scaleFactor;
                        endPoint = new Vector2(startPoint.x - dis, startPoint.y + dis);
                    }
					break;
				case 8://右下 45 -135
                    {
                        float length = Vector2.Distance(ScreenToUGUI(startPoint), ScreenToUGUI(Input.mousePosition));
                        float dis = Mathf.Sqrt(length * length / 2) * canvasScaler.scaleFactor;
                        endPoint = new Vector2(startPoint.x + dis, startPoint.y + dis);
                    }
					break;
				default:
					{
						
						// Unclassified angles let the end follow the cursor freely.
						endPoint = Input.mousePosition;
					}
					break;
				}
				// The dotted preview is rebuilt each frame from only the two endpoints, in canvas
				// coordinates.
				DLPointList.Clear();

				DLPointList.Add(ScreenToUGUI(startPoint));
				DLPointList.Add(ScreenToUGUI(endPoint));
				dottedLine.points2 = DLPointList;
				dottedLine.Draw ();
				// The Staff under the dotted line gets the same endpoints. GetComponentInChildren
				// returns null when none exists, so the dotted line needs one beneath it.
				Staff staff=dottedLine.rectTransform.GetComponentInChildren<Staff> ();
				staff.UpdateStaff (dottedLine.points2[0] ,dottedLine.points2[1]);
				endPointObj.GetComponent<RectTransform>().anchoredPosition = ScreenToUGUI(endPoint);
				if (endPointObj.activeSelf == false)
					endPointObj.SetActive (true);
                
                // Only the arrow for the current code is highlighted. Arrows is indexed by code
                // minus one, so it needs at least eight entries.
                if (angleType != 0)
				{
					for (int i = 0; i < Arrows.Length; i++) {
						Arrows [i].color = Color.white;
					}
					Arrows [angleType - 1].color = Color.green;
				}
				
				// Corner detection. While the cursor is under 100 canvas units from the start,
				// lastAngleType tracks the current direction. Beyond that, if the cursor is more
				// than 80 units from the constrained end, the end-to-cursor direction is
				// classified, and a change from lastAngleType commits the segment.
				float dis1 = Vector2.Distance (ScreenToUGUI (startPoint), ScreenToUGUI(Input.mousePosition));
				if (dis1 >=100) {
					float dis2 = Vector2.Distance (ScreenToUGUI (endPoint), ScreenToUGUI(Input.mousePosition));
					if (dis2 > 80) {
						// angleType is overwritten here with the turn direction. At scale 1,
						// drawing code 1 from (0,0) with the cursor at (150,90) gives an end of
						// (150,0), dis1 ≈ 175 and dis2 = 90. If the end-to-cursor code is not 1,
						// the state becomes Wall_Create.
						newAngle = CalcAngle (ScreenToUGUI (endPoint), ScreenToUGUI(Input.mousePosition));
						angleType = AngleType (newAngle);
						if (lastAngleType != angleType) {
							m_WallState = WallState.Wall_Create;
						}
					}
				} else {
					lastAngleType = angleType;
				}
				break;
			case WallState.Wall_Create://创建墙体
				// Commits the segment from startPoint to endPoint. When chaining, the first name
				// is the previous segment's end; when starting fresh, it is a new point. After a
				// snap it stays null, and startMergePoint is used in its place.
				string[] pointNames = new string[2];
				if (lastPointKey != string.Empty) {
					pointNames [0] = lastPointKey;
				} else {
					if (startMergePoint == string.Empty) {
						pointNames [0] = LineTools.GetPointName (pointNum++);
						AddPointToDic (pointNames [0], ScreenToUGUI(startPoint));
					}
				}

				// The end is always a new point. lastPointKey keeps it so the next segment starts
				// from it and the chain stays connected.
				pointNames [1] = LineTools.GetPointName (pointNum++);
				AddPointToDic (pointNames [1], ScreenToUGUI(endPoint));
				lastPointKey = pointNames [1];
				// startMergePoint is cleared once used, so only the first segment of a stroke
				// attaches to the snapped point.
				if (startMergePoint == string.Empty) {
					AddLineToDic (pointNames [0], pointNames [1]);
				} else {
					AddLineToDic (startMergePoint, pointNames [1]);
					startMergePoint = string.Empty;
				}
				// Projects the first point onto the remembered line with CalcPointToLine and
				// merges them there. Clearing startMergeLine afterwards makes this happen once per
				// stroke.
				if (startMergeLine != string.Empty) {
					var v2sList = lineDic [startMergeLine].points2;
					Vector2 closePoint = LineTools.CalcPointToLine (v2sList [0], v2sList [1], pointDic [pointNames [0]].GetComponent<RectTransform> ().anchoredPosition);
					MergePointLine (pointNames [0],startMergeLine,closePoint);
					startMergeLine = string.Empty;
					UpdateLineAndPoint ();
				}
				// The compass and dotted line are hidden and shown again at the new start, and the
				// state returns to Wall_Draw, so the next segment is measured from this corner.
				ShowCompass (false, Input.mousePosition);
				ShowDottedLine (false);
				startPoint = endPoint;
				ShowCompass (true, startPoint);
				ShowDottedLine (true);
				startPointObj.GetComponent<RectTransform> ().anchoredPosition = ScreenToUGUI (endPoint);
				m_WallState = WallState.Wall_Draw;
				break;
			// Edit mode chooses what to drag from the UI under the cursor.
			case WallState.Wall_Editor://编辑模式
				#region 点击垃圾
				// Over a button, nothing is dragged and the state is kept.
				if (CheckGuiRaycastObjects_string().Contains("Button"))
				{
                     
					return;
				}
				#endregion
				#region 拖动编辑
				// A hit string containing "P" is taken whole as the key of the point to drag.
				if (CheckGuiRaycastObjects_string().Contains("P")) {
					selectPointKey = CheckGuiRaycastObjects_string();
					m_WallState = WallState.Wall_EditorDragPoint;
				} else if ((rayLineKey=CheckTouchLine())!=string.Empty) {
					// Otherwise the line under the cursor is dragged. Its endpoints and the cursor
					// are captured in canvas units as the fixed origin for free line moves.
					var values = LineTools.GetLineTwoPointNames (lineDic [rayLineKey].name);
					var trans1 = pointDic [values [0]].GetComponent<RectTransform> ();
					var trans2 = pointDic [values [1]].GetComponent<RectTransform> ();
					dragLineP1 = trans1.anchoredPosition;
					dragLineP2 = trans2.anchoredPosition;
					dragLineStart = ScreenToUGUI(Input.mousePosition);
					m_WallState = WallState.Wall_EditorDragLine;
				}

				break;
				#endregion

			// Dragging a point: it follows the cursor and may then be aligned to another point.
			case WallState.Wall_EditorDragPoint://编辑模式拖拽点

           
				// The delete button is hidden as soon as a drag runs.
				if (BtnDel.activeSelf)
				{
					ShowDelButton(Vector2.zero,false);
				}
					
				pointDic [selectPointKey].GetComponent<RectTransform> ().anchoredPosition = ScreenToUGUI(Input.mousePosition);
                //磁力吸附轴向			
				string pointKey = string.Empty;
				// A match from CheckMagneticForceX copies that point's y, and one from
				// CheckMagneticForceY copies its x. Both can apply in the same frame.
				if ((pointKey = CheckMagneticForceX (selectPointKey)) != string.Empty) {
					pointDic [selectPointKey].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (pointDic [selectPointKey].GetComponent<RectTransform> ().anchoredPosition.x, pointDic [pointKey].GetComponent<RectTransform> ().anchoredPosition.y);
				}
				if ((pointKey = CheckMagneticForceY (selectPointKey)) != string.Empty) {
					pointDic [selectPointKey].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (pointDic [pointKey].GetComponent<RectTransform> ().anchoredPosition.x, pointDic [selectPointKey].GetComponent<RectTransform> ().anchoredPosition.y);
				}
				// Lines and mesh are redrawn from the moved point before the drop target is
				// checked.
				UpdateLineAndPoint ();
                DrawMesh();
                rayCastList = CheckGuiRaycastObjects_List ();
				// Records and highlights what lies under the dragged point. Another point takes
				// precedence over a line; with neither, both highlights are cleared.
				if (CheckRay (selectPointKey, rayCastList) != string.Empty) {
					rayPointKey = CheckRay (selectPointKey, rayCastList);
					TouchPoint (true);
					TouchLine (false);
				} else if (CheckOtherLine (selectPointKey) != string.Empty) {
					rayLineKey = CheckOtherLine (selectPointKey);
					TouchPoint (false);
					TouchLine (true);
				} else {
					TouchPoint (false);
					TouchLine (false);
				}
				
				break;
			// Dragging a whole line: its endpoints are read again from pointDic on every frame.
			case WallState.Wall_EditorDragLine:    //编辑模式--拖动线段
                
				if (BtnDel.activeSelf) {
					ShowDelButton (Vector2.zero, false);
				}
				// Leaves without moving anything when rayLineKey is not in lineDic.
				if (!lineDic.ContainsKey (rayLineKey)) {
					return;
				}
				var values1 = LineTools.GetLineTwoPointNames (lineDic [rayLineKey].name);
				var pTrans1= pointDic [values1 [0]].GetComponent<RectTransform> ();
				var pTrans2 = pointDic [values1 [1]].GetComponent<RectTransform> ();
				Vector2 oldV21 = pTrans1.anchoredPosition;
				Vector2 oldV22 = pTrans2.anchoredPosition;
				float curMousePosY =ScreenToUGUI(Input.mousePosition).y;
                float curMousePosX = ScreenToUGUI(Input.mousePosition).x;
                // With FixedAxis, the line moves only across its main direction. A line at least
                // as wide as it is tall keeps its x values and moves in y; a taller one keeps its
                // y values and moves in x.
                if (FixedAxis)
                {
                    if (Mathf.Abs(oldV21.x - oldV22.x) >= Mathf.Abs(oldV21.y - oldV22.y))
                    {  //纵方向拖拽吸附--横坐标修改

                        // scaleA is the cursor's fractional x distance from the second endpoint.
                        // The new y values keep disY between the points and, when the cursor's x
                        // lies between them, put the line through the cursor. Example: p1 (0,0),
                        // p2 (100,10), cursor (30,50) give scaleA 0.7, y1 = 47 and y2 = 57, so at
                        // x 30 the line is at y 50.
                        float scaleA = Mathf.Abs(oldV22.x - curMousePosX) / Mathf.Abs(oldV21.x - oldV22.x);
                        float disY = oldV22.y - oldV21.y;
                        float scaleB = Mathf.Abs(oldV22.y - curMousePosY) / Mathf.Abs(oldV21.y - oldV22.y);
                        float disX = oldV22.x - oldV21.x;

                        if (isAddLine)
                        {
                            // On the first frame of the drag with isAddLine set, the line is
                            // detached from its neighbours. Each endpoint that has other lines but
                            // no vertical one gets a new point at its position, joined to it by a
                            // new line. The dragged line is rebuilt on the new points, the old one
                            // is deleted, and both keys switch to the rebuilt line.
                            if (!(canShow))
                            {//单个实现首先判断是否更改按钮状态
                               
                                Line[] tempLineArray1 = FindLineFormPoint(lineDic[rayLineKey].rectTransform.GetComponent<Line>(), values1[0]);

                                if (!(Find_VerticalLine(tempLineArray1) != null) && tempLineArray1.Length > 0)
                                {
                                    addPoint1 = AddPointToDic(LineTools.GetPointName(pointNum++), oldV21);
                                    AddLineToDic(addPoint1.name, values1[0]);
                                }
                                Line[] tempLineArray2 = FindLineFormPoint(lineDic[rayLineKey].rectTransform.GetComponent<Line>(), values1[1]);

                                if (!(Find_VerticalLine(tempLineArray2) != null) && tempLineArray2.Length > 0)
                                {
                                    addPoint2 = AddPointToDic(LineTools.GetPointName(pointNum++), oldV22);
                                    AddLineToDic(addPoint2.GetComponent<PointControl>().pointKey, values1[1]);
                                }

                                // These branches rely on addPoint1 and addPoint2 being null unless
                                // they were created just above.
                                if (addPoint1 == null && addPoint2 != null)
                                {
                                    string tkey = rayLineKey;
                                    curSelectKey = rayLineKey = AddLineToDic(values1[0], addPoint2.name);
                                    DeleteLineBasisLine(lineDic[tkey]);

                                }
                                else if (addPoint1 != null && addPoint2 == null)
                                {
                                    string tkey = rayLineKey;
                                    curSelectKey = rayLineKey = AddLineToDic(addPoint1.name, values1[1]);
                                    DeleteLineBasisLine(lineDic[tkey]);
                                }
                                else if (addPoint1 != null && addPoint2 != null)
                                {
                                    string tkey = rayLineKey;
                                    curSelectKey = rayLineKey = AddLineToDic(addPoint1.name, addPoint2.name);
                                    DeleteLineBasisLine(lineDic[tkey]);
                                }
                                else
                                {
                                    // With no new points, the key is read again from the line
                                    // under the cursor.
                                    curSelectKey = rayLineKey = CheckTouchLine();
                                }
                                canShow = true;

                                // Setting canShow stops this step on later frames. This frame ends
                                // without moving; later frames move the rebuilt line.
                                return;
                            }
                            pTrans1.anchoredPosition = new Vector2(pTrans1.anchoredPosition.x, curMousePosY - disY * (1 - scaleA));
                            pTrans2.anchoredPosition = new Vector2(pTrans2.anchoredPosition.x, curMousePosY + disY * scaleA);
                        }
                        else
                        {
                            pTrans1.anchoredPosition = new Vector2(pTrans1.anchoredPosition.x, curMousePosY - disY * (1 - scaleA));
                            pTrans2.anchoredPosition = new Vector2(pTrans2.anchoredPosition.x, curMousePosY + disY * scaleA);
                        }
                    }
                    else
                    {//横方向拖拽吸附--纵坐标修改
                        // Mirrors the branch above with the axes swapped: scaleB is the cursor's
                        // fractional y distance from the second endpoint, x values shift by disX,
                        // and neighbours are checked with Find_HorizontalLine.
                        float scaleA = Mathf.Abs(oldV22.x - curMousePosX) / Mathf.Abs(oldV21.x - oldV22.x);
                        float disY = oldV22.y - oldV21.y;
                        float scaleB = Mathf.Abs(oldV22.y - curMousePosY) / Mathf.Abs(oldV21.y - oldV22.y);
                        float disX = oldV22.x - oldV21.x;

                        if (isAddLine)
                        {
                            if (!(canShow))
                            {//单个实现首先判断是否更改按钮状态
                               
                                Line[] tempLineArray1 = FindLineFormPoint(lineDic[rayLineKey].rectTransform.GetComponent<Line>(), values1[0]);

                                if (!(Find_HorizontalLine(tempLineArray1) != null) &&tempLineArray1.Length>0)
                                {
                                    addPoint1 = AddPointToDic(LineTools.GetPointName(pointNum++), oldV21);
                                    AddLineToDic(addPoint1.name, values1[0]);
                                }
                                Line[] tempLineArray2 = FindLineFormPoint(lineDic[rayLineKey].rectTransform.GetComponent<Line>(), values1[1]);

                                if (!(Find_HorizontalLine(tempLineArray2) != null)&&tempLineArray2.Length>0)
                                {
                                    addPoint2 = AddPointToDic(LineTools.GetPointName(pointNum++), oldV22);
                                    AddLineToDic(addPoint2.name, values1[1]);

                                }
                            
                                if (addPoint1 == null && addPoint2 != null)
                                {
                                    string tkey = rayLineKey;
                                    curSelectKey = rayLineKey = AddLineToDic(values1[0], addPoint2.name);
                                    DeleteLineBasisLine(lineDic[tkey]);
                                }
                                else if (addPoint1 != null && addPoint2 == null)
                                {
                                    string tkey = rayLineKey;
                                    curSelectKey = rayLineKey = AddLineToDic(addPoint1.name, values1[1]);
                                    DeleteLineBasisLine(lineDic[tkey]);
                                }
                                else if (addPoint1 != null && addPoint2 != null)
                                {
                                    string tkey = rayLineKey;
                                    curSelectKey = rayLineKey = AddLineToDic(addPoint1.name, addPoint2.name);
                                    DeleteLineBasisLine(lineDic[tkey]);
                                }
                                else
                                {
                                    curSelectKey = rayLineKey = CheckTouchLine();
                                }
                                canShow = true;
                                return;
                            }
                            pTrans1.anchoredPosition = new Vector2(curMousePosX - disX * (1 - scaleB), pTrans1.anchoredPosition.y);
                            pTrans2.anchoredPosition = new Vector2(curMousePosX + disX * scaleB, pTrans2.anchoredPosition.y);
                        }
                        else
                        {
                            pTrans1.anchoredPosition = new Vector2(curMousePosX - disX * (1 - scaleB), pTrans1.anchoredPosition.y);
                            pTrans2.anchoredPosition = new Vector2(curMousePosX + disX * scaleB, pTrans2.anchoredPosition.y);
                        }
                    }
                }

                else
                {
                    //正常移动
                    //横轴向移动
                    float dis_x = Mathf.Abs(oldV21.x - oldV22.x);
                    //纵轴向移动
                    float dis_y = Mathf.Abs(oldV21.y - oldV22.y);

                    // Free move: dirx and diry hold the sign from the first endpoint to the
                    // second, and dis_x and dis_y the absolute extents. Snapping one end can then
                    // place the other at the same offset.
                    float dirx = 1;
                    if (oldV21.x < oldV22.x)
                    {
                        dirx = 1;
                    }
                    else
                    {
                        dirx = -1;
                    }
                    float diry = 1;
                    if (oldV21.y < oldV22.y)
                    {
                        diry = 1;
                    }
                    else
                    {
                        diry = -1;
                    }
                    string pointKey1 = values1[0];
                    string pointKey2 = values1[1];
                    bool haveX = false;
                    // Both endpoints are set to their drag-start positions plus the cursor offset
                    // since the drag began. The move is absolute, so no error builds up across
                    // frames.
                    pTrans1.anchoredPosition = new Vector2(dragLineP1.x + (curMousePosX - dragLineStart.x), dragLineP1.y + (curMousePosY - dragLineStart.y));
                    pTrans2.anchoredPosition = new Vector2(dragLineP2.x + (curMousePosX - dragLineStart.x), dragLineP2.y + (curMousePosY - dragLineStart.y));
                    // Reuses the pointKey local from the point-drag section, since switch sections
                    // share one scope. If the first end aligns in y, the second gets that y plus
                    // diry * dis_y; the second end is tried only when the first does not match.
                    // Example: p1 (0,0), p2 (100,20) with p1 snapped to y 50 puts p2 at y 70.
                    if ((pointKey = CheckMagneticForceX(pointKey1)) != string.Empty)
                    {
                        haveX = true;
                        pTrans1.anchoredPosition = new Vector2(pTrans1.anchoredPosition.x, pointDic[pointKey].GetComponent<RectTransform>().anchoredPosition.y);
                        pTrans2.anchoredPosition = new Vector2(pTrans2.anchoredPosition.x, pointDic[pointKey].GetComponent<RectTransform>().anchoredPosition.y + diry * dis_y);

                    }
                    if (!haveX)
                    {
                        if ((pointKey = CheckMagneticForceX(pointKey2)) != string.Empty)
                        {
                            pTrans1.anchoredPosition = new Vector2(pTrans1.anchoredPosition.x, pointDic[pointKey].GetComponent<RectTransform>().anchoredPosition.y - diry * dis_y);
                            pTrans2.anchoredPosition = new Vector2(pTrans2.anchoredPosition.x, pointDic[pointKey].GetComponent<RectTransform>().anchoredPosition.y);
                        }
                    }
                    // Alignment in x works the same way with dirx and dis_x, trying the first end
                    // and then the second.
                    if ((pointKey = CheckMagneticForceY(pointKey1)) != string.Empty)
                    {
                        pTrans1.anchoredPosition = new Vector2(pointDic[pointKey].GetComponent<RectTransform>().anchoredPosition.x, pTrans1.anchoredPosition.y);
                        pTrans2.anchoredPosition = new Vector2(pointDic[pointKey].GetComponent<RectTransform>().anchoredPosition.x + dirx * dis_x, pTrans2.anchoredPosition.y);
                    }
                    else if ((pointKey = CheckMagneticForceY(pointKey2)) != string.Empty)
                    {
                        pTrans1.anchoredPosition = new Vector2(pointDic[pointKey].GetComponent<RectTransform>().anchoredPosition.x - dirx * dis_x, pTrans1.anchoredPosition.y);
                        pTrans2.anchoredPosition = new Vector2(pointDic[pointKey].GetComponent<RectTransform>().anchoredPosition.x, pTrans2.anchoredPosition.y);
                    }
                }

                    // Mesh and lines are redrawn after every line move, FixedAxis moves included.
                    DrawMesh ();
				UpdateLineAndPoint ();
			
				break;
			default:
				break;
			}
		
		}
	
	}
    #endregion
}
