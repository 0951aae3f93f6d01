/*
 * Turns touch input into placing, rotating and linking furniture and devices on the 2D plan. Two
 * fingers rotate the selected furniture piece from its starting angle while an angle guide and
 * label follow it. One finger arms a drag or a port link on touch start, then drags the item on
 * move. Devices, doors and windows snap onto a nearby line returned by FindForceLine, and other
 * furniture snaps when canXiFu is set. On release it completes links, toggles power and light
 * ports, or clears the selection and restores the draw mode. The phases share fields that persist
 * across frames: selectItem (-1 means none), canMove_Item, canLink, selectPort, curAngle and the
 * drag anchors.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DorreZa.Core.View;
using DorreZa;
using DorreZa.Utils;
using DorreZa.Message;
using DorreZa.Core;
using DorreZa.Net;
using DorreZa.DW;
using DW = DorreZa.DW;

public partial class Make2D : MonoBehaviour
{
	/// <summary>
	/// Dispatches on touch count and on the phase of touch 0. The rotate and drag branches index
	/// ItemDic[selectItem] without checking the key, so they rely on canMove_Item being set only
	/// after a valid selection.
	/// </summary>
	public void UpdateFurniture ()
	{
		// With no touch, Input.GetTouch(0) below would throw, so the method leaves early.
		if (Input.touchCount < 1) {
			return;
		}
		// This branch does not return, so the single-touch phase checks below still run on touch 0
		// in the same frame. Devices are excluded because their angle comes from wall snapping.
		if (Input.touchCount == 2) {
			if (!canMove_Item) {
				return;
			}
			if (ItemDic [selectItem].GetComponent<Furniture> ().tag == "device") {
				return;
			}
			Touch touches = Input.GetTouch (1);
			// The second finger's Began frame stores both finger positions and the item's angle;
			// every later Moved frame measures from these, not from the previous frame.
			if (touches.phase == TouchPhase.Began) {
				touchFristPos2 = Input.GetTouch (1).position;
				touchFristPos1 = Input.GetTouch (0).position;
				itemFristAngel = ItemDic [selectItem].GetComponent<Furniture> ().itemData.Angle;
				Furniture ft = ItemDic [selectItem].GetComponent<Furniture> ();
				// The guide length is 1.1 times LineTools.GetHypotenuse of the item's width and
				// length. If that returns 100, aidedLength is 110 and the label sits 110/2 + 55 =
				// 110 units above the item's centre.
				aidedLength = LineTools.GetHypotenuse (LineTools.GetItemAttr (ft.itemData.name).Width, LineTools.GetItemAttr (ft.itemData.name).Length) * 1.1f;
				ShowAidedAngle (true, aidedLength);
				aidedAngle.rectTransform.anchoredPosition = (ft.itemData.Pos2D);
				angleText.rectTransform.anchoredPosition = new Vector2 (aidedAngle.rectTransform.anchoredPosition.x, aidedAngle.rectTransform.anchoredPosition.y + aidedLength / 2 + 55);

				aidedAngle.rectTransform.localEulerAngles = new Vector3 (0, 0, itemFristAngel);
				angleText.text = " " + Mathf.FloorToInt (itemFristAngel) + "°";
			}
			if (touches.phase == TouchPhase.Moved) {
				// CalcAngleNormal gets the current finger-to-finger vector and the starting
				// vector, and its result is treated as a size only; the branch below chooses the
				// sign.
				float angle = CalcAngleNormal (Input.GetTouch (0).position, Input.GetTouch (1).position, touchFristPos2 - touchFristPos1);
				RectTransform rt = ItemDic [selectItem].GetComponent<RectTransform> ();
				Furniture ft = ItemDic [selectItem].GetComponent<Furniture> ();
				// Touch 1 is projected onto the line through the two starting touches. If the
				// finger is above that point the angle is added to the start angle, otherwise it
				// is subtracted.
				Vector2 vec2 = LineTools.CalcPointToLine (touchFristPos1, touchFristPos2, Input.GetTouch (1).position);
				if (Input.GetTouch (1).position.y > vec2.y) {
					rt.localEulerAngles = new Vector3 (rt.localEulerAngles.x, rt.localEulerAngles.y, (itemFristAngel + angle));
					curAngle = itemFristAngel + angle;
					// itemData.Angle is kept equal to the RectTransform rotation so the stored
					// item matches what is drawn.
					ft.itemData.Angle = curAngle;
				} else {
					rt.localEulerAngles = new Vector3 (rt.localEulerAngles.x, rt.localEulerAngles.y, (itemFristAngel - angle));
					curAngle = itemFristAngel - angle;
					ft.itemData.Angle = curAngle; 
				}
				aidedAngle.rectTransform.anchoredPosition = (ft.itemData.Pos2D);
				angleText.rectTransform.anchoredPosition = new Vector2 (aidedAngle.rectTransform.anchoredPosition.x, aidedAngle.rectTransform.anchoredPosition.y + aidedLength / 2 + 55);

				aidedAngle.rectTransform.localEulerAngles = new Vector3 (0, 0, curAngle);
				angleText.text = " " + Mathf.FloorToInt (ft.itemData.Angle) + "°";
				// CheckFurnitureRay is rerun after every rotation step.
				CheckFurnitureRay (ft);
			}

		}
		// A one-finger start does nothing unless an item is already selected. The first selection
		// is made on release, near the end of this method.
		if (Input.GetTouch (0).phase == TouchPhase.Began) {
			if (selectItem != -1) {
				List<GameObject> gos = Raycast_UGUIObjects_List ();
				for (int i = 0; i < gos.Count; i++) {
					if (gos [i].tag == "furniture" || gos [i].tag == "device") {
						if (gos [i].tag == "furniture") {
							Furniture furniture = gos [i].GetComponent<Furniture> ();
							// Locked furniture or devices are skipped with continue, so the hit
							// test falls through to objects under them.
							if (furniture.itemData.isLock) {
								continue;
							}
						} else if (gos [i].tag == "device") {
							Furniture device = gos [i].GetComponent<Furniture> ();
							if (device.deviceData.isLock) {
								continue;
							}
						}

						// Object names are parsed as the ItemDic keys; a name that is not an
						// integer makes int.Parse throw. Only a hit on the already selected item
						// arms dragging.
						if (selectItem == int.Parse (gos [i].name)) {
							canMove_Item = true;
							CleanLinkLineList ();
							if (gos [i].tag == "device") {
								Furniture device = gos [i].GetComponent<Furniture> ();
								AllDeviceData deviceAttr = LineTools.GetDeviceAttr (device.deviceData.configid);
								// EMPTY-type devices leave all furniture ports as they are; every
								// other device type hides them while it is dragged.
								if (deviceAttr.LevelType == DeviceType.EMPTY) {
								} else {
									ShowAllFurniturePort (false);
								}
							}
							if (ItemDic.ContainsKey (selectItem)) {
								Furniture old = ItemDic [selectItem].GetComponent <Furniture> ();
								old.ShowImage (false);
							}

							if (gos [i].tag == "furniture") {
								// Items whose LevelType is 7 go to sibling index 20 rather than
								// the end, so anything after index 20 still draws over them.
								// Everything else moves to the last sibling and draws on top.
								if (LineTools.GetItemAttr (gos [i].GetComponent<Furniture> ().itemData.name).LevelType == 7) {
									gos [i].GetComponent<Image> ().rectTransform.SetSiblingIndex (20);
								} else {
									gos [i].GetComponent<Image> ().rectTransform.SetAsLastSibling ();
								}
							}else{
								gos [i].GetComponent<Image> ().rectTransform.SetAsLastSibling ();
							}
							if (gos [i].tag == "furniture") {
								// Storing the sibling index keeps the furniture's new draw order
								// in its data.
								ItemDic [selectItem].GetComponent<Furniture> ().itemData.siblingIndex = gos [i].GetComponent<Image> ().rectTransform.GetSiblingIndex ();
								curAngle = ItemDic [selectItem].GetComponent<Furniture> ().itemData.Angle;
							}
							if (gos [i].tag == "furniture") {
								// These two anchors let Moved apply only the finger's movement.
								// Example: touch at (100,100) with the item at (300,200); the
								// finger at (130,90) puts the item at (330,190), so it does not
								// jump under the finger.
								furnitureStartInputPos = ScreenToUGUI (Input.GetTouch (0).position);
								furnitureStartPos = ItemDic [selectItem].GetComponent<Furniture> ().itemData.Pos2D;
							} else if (gos [i].tag == "device") {
								furnitureStartInputPos = ScreenToUGUI (Input.GetTouch (0).position);
								furnitureStartPos = ItemDic [selectItem].GetComponent<Furniture> ().deviceData.Pos2D;

							}
						}

					} else if (gos [i].tag == "switch") {
						// A hit on a switch starts a link; the object's name becomes selectPort,
						// an index into powerImages and portDataList.
						canLink = true;
						selectPort = int.Parse (gos [i].name);
					}
				}
			}
		}


		if (Input.GetTouch (0).phase == TouchPhase.Moved) {
			if (canMove_Item) {
				Furniture furnitureObj = ItemDic [selectItem].GetComponent<Furniture> ();
				Image furnitureImage = ItemDic [selectItem].GetComponent<Image> ();
				RectTransform furnitureRect = ItemDic [selectItem].GetComponent<RectTransform> ();	
				Vector2 pos = Vector2.zero;
				pos = Input.GetTouch (0).position;

				// The free drag position is written first. Snapping below may replace it in the
				// same frame.
				furnitureRect.anchoredPosition = furnitureStartPos + (ScreenToUGUI (pos) - furnitureStartInputPos);
				if (furnitureRect.tag == "furniture") {
					furnitureObj.itemData.Pos2D = furnitureRect.anchoredPosition;
				} else if (furnitureRect.tag == "device") {
					furnitureObj.deviceData.Pos2D = furnitureRect.anchoredPosition;
				}
				// For devices, FindForceLine gets the finger position and a distance argument
				// (2000 for FACE, 50 for every other type). It fills vector2 with two line end
				// points and returns a line name, or an empty string when nothing is found.
				if (furnitureObj.tag == "device") {
					Vector2[] vector2 = new Vector2[2];
					float d_Width = furnitureRect.sizeDelta.x / 2;
					float d_Height = furnitureRect.sizeDelta.y / 2;
					string line = string.Empty;

					if (LineTools.GetDeviceAttr (furnitureObj.deviceData.configid).LevelType == DeviceType.FACE) {
						line = FindForceLine (ScreenToUGUI (pos), 2000, ref vector2);
					} else if (LineTools.GetDeviceAttr (furnitureObj.deviceData.configid).LevelType == DeviceType.ALLSWITCH) {
						line = FindForceLine (ScreenToUGUI (pos), 50, ref vector2);
					} else if(LineTools.GetDeviceAttr (furnitureObj.deviceData.configid).LevelType == DeviceType.EMPTY){
						line = FindForceLine (ScreenToUGUI (pos), 50, ref vector2);
					} else {
						line = FindForceLine (ScreenToUGUI (pos), 50, ref vector2);
					}
					float angle = 0;
					if (line != string.Empty) {
						// The end points are ordered so the one with the smaller x comes first,
						// which gives CalcAngle a consistent direction for the first guess at the
						// angle.
						if (vector2 [1].x < vector2 [0].x) {
							angle = CalcAngle (vector2 [1], vector2 [0], Vector2.left);

						} else {
							angle = CalcAngle (vector2 [0], vector2 [1], Vector2.left);

						}
						furnitureRect.localEulerAngles = new Vector3 (furnitureRect.localEulerAngles.x, furnitureRect.localEulerAngles.y, angle);

						float dis = d_Width;
						Vector2 pos1 = LineTools.CalcPointToLine (vector2 [1], vector2 [0], ScreenToUGUI (pos));

						Vector2[] drawPoints1 = LineTools.GetVerticalPos (pos1, dis, angle * Mathf.Deg2Rad);
						string[] names = LineTools.GetLineTwoPointNames (line);

						RectTransform r1 = pointDic [names [0]].GetComponent<RectTransform> ();
						RectTransform r2 = pointDic [names [1]].GetComponent<RectTransform> ();
						Vector2 linePos1 = r1.anchoredPosition;
						Vector2 linePos2 = r2.anchoredPosition;
						// The finger is projected onto the line between the two named points taken
						// from pointDic.
						Vector2 pos2 = LineTools.CalcPointToLine (linePos1, linePos2, ScreenToUGUI (pos));
						// The two candidate positions lie half the device width to either side of
						// the projected point. switchDrawPoints uses half the configured device
						// height in the same way.
						Vector2[] drawPoints = LineTools.GetVerticalPos (pos2, d_Width, angle * Mathf.Deg2Rad);
						Vector2[] switchDrawPoints = LineTools.GetVerticalPos (pos2, LineTools.GetDeviceAttr (furnitureObj.deviceData.configid).Height / 2, angle * Mathf.Deg2Rad);


						// The angle is chosen again from which side of the line the finger is on.
						// When the horizontal offset is larger, the x comparison and the end-point
						// y order decide; otherwise the end-point x order and the y comparison
						// decide.
						if (Mathf.Abs (pos2.x - ScreenToUGUI (pos).x) > Mathf.Abs (pos2.y - ScreenToUGUI (pos).y)) {
							if (pos2.x < ScreenToUGUI (pos).x) {
								if (vector2 [1].y < vector2 [0].y) {
									angle = CalcAngle (vector2 [1], vector2 [0], Vector2.left);
								} else {
									angle = CalcAngle (vector2 [0], vector2 [1], Vector2.left);
								}
							} else {
								if (vector2 [1].y < vector2 [0].y) {
									angle = CalcAngle (vector2 [0], vector2 [1], Vector2.left);
								} else {
									angle = CalcAngle (vector2 [1], vector2 [0], Vector2.left);
								}
							}
						} else {
							if (vector2 [1].x > vector2 [0].x) {
								if (pos2.y < ScreenToUGUI (pos).y) {
									angle = CalcAngle (vector2 [1], vector2 [0], Vector2.left);
								} else {
									angle = CalcAngle (vector2 [0], vector2 [1], Vector2.left);
								}
							} else {
								if (pos2.y < ScreenToUGUI (pos).y) {
									angle = CalcAngle (vector2 [0], vector2 [1], Vector2.left);
								} else {
									angle = CalcAngle (vector2 [1], vector2 [0], Vector2.left);
								}
							}
						}

						furnitureObj.deviceData.angle = angle;
						furnitureRect.localEulerAngles = new Vector3 (furnitureRect.localEulerAngles.x, furnitureRect.localEulerAngles.y, angle);
						// The device takes the candidate nearer to the finger, and ties go to the
						// first candidate. Its switchRealPos comes from the matching switch
						// candidate.
						if (Vector2.Distance (drawPoints [0], ScreenToUGUI (pos)) <= Vector2.Distance (drawPoints [1], ScreenToUGUI (pos))) {
							furnitureRect.anchoredPosition = drawPoints [0];
							furnitureObj.deviceData.Pos2D = drawPoints [0];
							furnitureObj.deviceData.switchRealPos = switchDrawPoints [0];
						} else {
							furnitureRect.anchoredPosition = drawPoints [1];
							furnitureObj.deviceData.Pos2D = drawPoints [1];
							furnitureObj.deviceData.switchRealPos = switchDrawPoints [1];
						}
					} else {

					}
					CheckFurnitureRay (furnitureObj);
				} else if (furnitureObj.tag == "furniture") {
					// Doors and windows search with distance 2000 around the finger. Their
					// candidates are built with offset 0, so they sit on the projected point in
					// the line itself.
					if (LineTools.GetItemAttr (furnitureObj.itemData.name).TopTypename == DW.MyStrings.WINDOW || LineTools.GetItemAttr (furnitureObj.itemData.name).TopTypename == DW.MyStrings.DOOR) {
						Vector2[] vector2 = new Vector2[2];
						float furnitureWidth = LineTools.GetItemAttr (furnitureObj.itemData.name).Width / 2;
						float furnitureLength = LineTools.GetItemAttr (furnitureObj.itemData.name).Length / 2;
						string line = string.Empty;

						line = FindForceLine (ScreenToUGUI (pos), 2000, ref vector2);
						float angle = 0;
						if (line != string.Empty) {
							if (vector2 [1].x < vector2 [0].x) {
								angle = CalcAngle (vector2 [1], vector2 [0], Vector2.left);

							} else {
								angle = CalcAngle (vector2 [0], vector2 [1], Vector2.left);

							}
							float dis = furnitureWidth;
							Vector2 pos1 = LineTools.CalcPointToLine (vector2 [1], vector2 [0], ScreenToUGUI (pos));

							Vector2[] drawPoints1 = LineTools.GetVerticalPos (pos1, dis, angle * Mathf.Deg2Rad);
							string[] names = LineTools.GetLineTwoPointNames (line);

							RectTransform r1 = pointDic [names [0]].GetComponent<RectTransform> ();
							RectTransform r2 = pointDic [names [1]].GetComponent<RectTransform> ();
							Vector2 v_1 = r1.anchoredPosition;
							Vector2 v_2 = r2.anchoredPosition;
							Vector2 pos2 = LineTools.CalcPointToLine (v_1, v_2, ScreenToUGUI (pos));
							Vector2[] drawPoints = LineTools.GetVerticalPos (pos2, 0, angle * Mathf.Deg2Rad);
							string topTypename = LineTools.GetItemAttr (furnitureObj.itemData.name).TopTypename;
							// The side-based choice here uses the opposite y comparisons from the
							// device branch.
							if (topTypename == "Door" || topTypename == "Window") {
								if (Mathf.Abs (pos2.x - ScreenToUGUI (pos).x) > Mathf.Abs (pos2.y - ScreenToUGUI (pos).y)) {
									if (pos2.x < ScreenToUGUI (pos).x) {
										if (vector2 [1].y > vector2 [0].y) {
											angle = CalcAngle (vector2 [1], vector2 [0], Vector2.left);
										} else {
											angle = CalcAngle (vector2 [0], vector2 [1], Vector2.left);
										}
									} else {
										if (vector2 [1].y > vector2 [0].y) {
											angle = CalcAngle (vector2 [0], vector2 [1], Vector2.left);
										} else {
											angle = CalcAngle (vector2 [1], vector2 [0], Vector2.left);
										}
									}
								} else {
									if (vector2 [1].x > vector2 [0].x) {
										if (pos2.y > ScreenToUGUI (pos).y) {
											angle = CalcAngle (vector2 [1], vector2 [0], Vector2.left);
										} else {
											angle = CalcAngle (vector2 [0], vector2 [1], Vector2.left);
										}
									} else {
										if (pos2.y > ScreenToUGUI (pos).y) {
											angle = CalcAngle (vector2 [0], vector2 [1], Vector2.left);
										} else {
											angle = CalcAngle (vector2 [1], vector2 [0], Vector2.left);
										}
									}
								}
							}

							furnitureRect.localEulerAngles = new Vector3 (furnitureRect.localEulerAngles.x, furnitureRect.localEulerAngles.y, angle);
						
		
							furnitureObj.itemData.Angle = angle;

							if (Vector2.Distance (drawPoints [0], ScreenToUGUI (pos)) <= Vector2.Distance (drawPoints [1], ScreenToUGUI (pos))) {
								furnitureRect.anchoredPosition = drawPoints [0];
								furnitureObj.itemData.Pos2D = drawPoints [0];
							} else {
								furnitureRect.anchoredPosition = drawPoints [1];
								furnitureObj.itemData.Pos2D = drawPoints [1];
							}
						} else {
							// With no line found, the item keeps the rotation recorded at drag
							// start.
							furnitureRect.localEulerAngles = new Vector3 (furnitureRect.localEulerAngles.x, furnitureRect.localEulerAngles.y, curAngle);
							furnitureObj.itemData.Angle = curAngle;
						}
						CheckFurnitureRay (furnitureObj);
					} else {
						Vector2[] vector2 = new Vector2[2];
						float furnitureWidth = LineTools.GetItemAttr (furnitureObj.itemData.name).Width / 2;
						float furnitureLength = LineTools.GetItemAttr (furnitureObj.itemData.name).Length / 2;
						// disMin is the squared half-diagonal of the item. For a half width of 30
						// and a half length of 40 it is 2500, so with canXiFu set the search
						// distance is 50. With canXiFu cleared the distance is 0.
						if (disMin != furnitureWidth * furnitureWidth + furnitureLength * furnitureLength) {
							disMin = furnitureWidth * furnitureWidth + furnitureLength * furnitureLength;
						}
						string line = string.Empty;
						if (canXiFu) {
							// This search starts from the item's stored position, not the finger,
							// so it snaps against the line nearest the item.
							line = FindForceLine (furnitureObj.itemData.Pos2D, Mathf.Sqrt (disMin), ref vector2);
						} else {
							line = FindForceLine (furnitureObj.itemData.Pos2D, 0, ref vector2);
						}
						float angle = 0;
						if (line != string.Empty) {
							if (vector2 [1].x < vector2 [0].x) {
								angle = CalcAngle (vector2 [1], vector2 [0], Vector2.left);

							} else {
								angle = CalcAngle (vector2 [0], vector2 [1], Vector2.left);

							}



							if (furnitureRect.localEulerAngles.z % 90 != angle % 90) {
								float offsetAngle = angle % 90 - curAngle % 90;
								if (offsetAngle > 45) {
									offsetAngle -= 90;
								} else if (offsetAngle < -45) {
									offsetAngle += 90;
								}
								furnitureRect.localEulerAngles = new Vector3 (furnitureRect.localEulerAngles.x, furnitureRect.localEulerAngles.y, (curAngle + offsetAngle));
								furnitureObj.itemData.Angle = curAngle + offsetAngle;
							}

							float dis = furnitureWidth;
							// If the item is not parallel to the line (for example 90 against 0,
							// where 90 % 180 is not 0), the item's half length is used as its
							// distance from the line instead of its half width.
							if ((furnitureObj.itemData.Angle - angle) % 180 != 0) {
								dis = furnitureLength;
							}
							// drawPoints1 are the snapped candidates around the item's own
							// projection. drawPoints, built around the finger's projection, only
							// decide which side is taken.
							Vector2 pos1 = LineTools.CalcPointToLine (vector2 [1], vector2 [0], furnitureObj.itemData.Pos2D);

							Vector2[] drawPoints1 = LineTools.GetVerticalPos (pos1, dis, angle * Mathf.Deg2Rad);
							string[] names = LineTools.GetLineTwoPointNames (line);


							RectTransform r1 = pointDic [names [0]].GetComponent<RectTransform> ();
							RectTransform r2 = pointDic [names [1]].GetComponent<RectTransform> ();
							Vector2 furniturePos1 = r1.anchoredPosition;
							Vector2 furniturePos2 = r2.anchoredPosition;
							Vector2 pos2 = LineTools.CalcPointToLine (furniturePos1, furniturePos2, ScreenToUGUI (pos));
							Vector2[] drawPoints = LineTools.GetVerticalPos (pos2, dis, angle * Mathf.Deg2Rad);


							// Sofa and electric items have their angle chosen again from the
							// finger's side of the line, and the result is stored in
							// itemData.Angle.
							if (LineTools.GetItemAttr (furnitureObj.itemData.name).TopTypename == DW.MyStrings.SOFA || LineTools.GetItemAttr (furnitureObj.itemData.name).TopTypename == DW.MyStrings.ELECTRIC) {
								if (Mathf.Abs (pos2.x - ScreenToUGUI (pos).x) > Mathf.Abs (pos2.y - ScreenToUGUI (pos).y)) {
									if (pos2.x < ScreenToUGUI (pos).x) {
										if (vector2 [1].y < vector2 [0].y) {
											angle = CalcAngle (vector2 [0], vector2 [1], Vector2.left);
										} else {
											angle = CalcAngle (vector2 [1], vector2 [0], Vector2.left);
										}
									} else {
										if (vector2 [1].y < vector2 [0].y) {
											angle = CalcAngle (vector2 [1], vector2 [0], Vector2.left);
										} else {
											angle = CalcAngle (vector2 [0], vector2 [1], Vector2.left);
										}
									}
								} else {
									if (vector2 [1].x > vector2 [0].x) {
										if (pos2.y < ScreenToUGUI (pos).y) {
											angle = CalcAngle (vector2 [0], vector2 [1], Vector2.left);
										} else {
											angle = CalcAngle (vector2 [1], vector2 [0], Vector2.left);
										}
									} else {
										if (pos2.y < ScreenToUGUI (pos).y) {
											angle = CalcAngle (vector2 [1], vector2 [0], Vector2.left);
										} else {
											angle = CalcAngle (vector2 [0], vector2 [1], Vector2.left);
										}
									}
								}
								furnitureObj.itemData.Angle = angle;

							}
							// The side whose finger-based candidate is nearer decides the result,
							// but the position written is the matching item-based candidate.
							if (Vector2.Distance (drawPoints [0], ScreenToUGUI (pos)) <= Vector2.Distance (drawPoints [1], ScreenToUGUI (pos))) {
								furnitureRect.anchoredPosition = drawPoints1 [0];
								furnitureObj.itemData.Pos2D = drawPoints1 [0];
							} else {
								furnitureRect.anchoredPosition = drawPoints1 [1];
								furnitureObj.itemData.Pos2D = drawPoints1 [1];
							}
						} else {
							furnitureRect.localEulerAngles = new Vector3 (furnitureRect.localEulerAngles.x, furnitureRect.localEulerAngles.y, curAngle);
							furnitureObj.itemData.Angle = curAngle;
						}

						// The angle guide and its label follow the item, placed as in the
						// two-finger branch.
						aidedAngle.rectTransform.anchoredPosition = (furnitureObj.itemData.Pos2D);
						angleText.rectTransform.anchoredPosition = new Vector2 (aidedAngle.rectTransform.anchoredPosition.x, aidedAngle.rectTransform.anchoredPosition.y + aidedLength / 2 + 55);

						angleText.text = " " + Mathf.FloorToInt (furnitureObj.itemData.Angle) + "°";

						CheckFurnitureRay (furnitureObj);
					}
				}


			} else if (canLink && selectPort != -1) {
				Furniture furnitureObj = ItemDic [selectItem].GetComponent<Furniture> ();

				List<Vector2> points = new List<Vector2> ();
				// The link line starts switchWidth + 25 units out from the selected port image and
				// ends at the pointer in UI space.
				float disTw =switchWidth+ 25;
				points.Add (CalcChildRectPos (furnitureObj.GetComponent<RectTransform> (), furnitureObj.powerImages [selectPort].rectTransform, disTw));
				points.Add (ScreenToUGUI (Input.mousePosition));
				curLineLink.points2 = points;
				curLineLink.SetColor (MyColor.Blue);
				curLineLink.Draw ();
				// The texture offset animates the line. For example, at Time.time 1.3 it is -2.6 %
				// 1 = -0.6, and the cycle repeats every half second.
				curLineLink.textureOffset = -Time.time * 2.0f % 1;
			}
		}
		if (Input.GetTouch (0).phase == TouchPhase.Ended) {
			// Releasing on a "power" object copies the selected port's data to that port and to
			// its parent furniture. The early return skips the deselection below, so the item
			// stays selected.
			if (selectPort != -1) {
				Furniture furnitureObj = ItemDic [selectItem].GetComponent<Furniture> ();
				List<GameObject> gos = Raycast_UGUIObjects_List ();
				for (int i = 0; i < gos.Count; i++) {

					if (gos [i].tag == "power") {

						gos [i].GetComponent<FurniturePort> ().portData = furnitureObj.portDataList [selectPort];

						gos [i].gameObject.transform.parent.GetComponent<Furniture> ().itemData.portData = furnitureObj.portDataList [selectPort];
						curLineLink.SetColor (new Color (0, 0, 0, 0));
						deviceSelected = true;
						ShowAllFurniturePort (true);
						UpdateSelectLinkLine ();
						selectPort = -1;
						canLink = false;
						UpdateItem ();
						return;
					}
				}
				// A release over no power target drops the pending link and goes on to the shared
				// clean-up.
				selectPort = -1;
				canLink = false;

			} else {
				List<GameObject> gos = Raycast_UGUIObjects_List ();
				for (int i = 0; i < gos.Count; i++) {
					// A tap on a power port showing the second sprite switches it back to the
					// first and clears its portData. It then returns with the selection kept.
					if (gos [i].tag == "power") {

						Image img = gos [i].GetComponent<Image> ();
						if (img.sprite == powerSprites [1]) {
							img.sprite = powerSprites [0];
							gos [i].GetComponent<FurniturePort> ().portData = null;
						}
						curLineLink.SetColor (new Color (0, 0, 0, 0));
						deviceSelected = true;
						ShowAllFurniturePort (true);
						UpdateSelectLinkLine ();
						UpdateItem ();
						return;
					}else if(gos[i].tag=="power_light"){
						UnityEngine.Debug.LogWarning ("噢 no");
						if (ItemDic [selectItem].tag == "furniture") {
							UnityEngine.Debug.LogWarning ("furniture");
							Furniture item = ItemDic [selectItem].GetComponent<Furniture> ();
							Image img = gos [i].GetComponent<Image> ();
							if (gos [i].GetComponent<FurniturePort> ().portData != null) {
								img.sprite = power_light_Sprites [0];
								UnityEngine.Debug.LogWarning ("解除灯泡");
								// The loop looks for the EMPTY device whose first port matches
								// this light port. That device is shown again 100 units below the
								// furniture and both light links are cleared; break stops after
								// the first match.
								foreach (KeyValuePair<int, GameObject> keys in ItemDic) {
									if (keys.Value.tag == "device") {
										Furniture ft = keys.Value.GetComponent<Furniture> ();
										if (LineTools.GetDeviceAttr (ft.deviceData.configid).LevelType == DeviceType.EMPTY && gos [i].GetComponent<FurniturePort> ().Equal (ft.portDataList [0])) {
											ft.deviceData.show = true;
											ft.deviceData.Pos2D = new Vector2 (item.itemData.Pos2D.x, item.itemData.Pos2D.y - 100);
											gos [i].GetComponent<FurniturePort> ().portData = null;
											gos [i].gameObject.transform.parent.GetComponent<Furniture> ().itemData.powerLightData = null;
											break;
										}
									}
								}
							}
						} else if (ItemDic [selectItem].tag == "device") {
							// A device attaches its first port to a light port only when the
							// parent furniture has no light data. It is then hidden; otherwise a
							// tip is shown for 2 seconds. This branch does not return.
							if (gos [i].gameObject.transform.parent.GetComponent<Furniture> ().itemData.powerLightData == null) {
								UnityEngine.Debug.LogWarning ("device");
								Furniture item = ItemDic [selectItem].GetComponent<Furniture> ();
								
								gos [i].GetComponent<FurniturePort> ().portData = item.portDataList [0];
								gos [i].gameObject.transform.parent.GetComponent<Furniture> ().itemData.powerLightData = item.portDataList [0];

								Furniture ft = ItemDic [selectItem].GetComponent<Furniture> ();
								ft.deviceData.show = false;
							} else {
								TipView.Instance.Show ("请先解除灯泡，再添加新灯泡", 2.0f);
							}
						}
					}
				}
			}
			// From here on the code runs for every release that did not return early. It hides the
			// angle guide and any active furnitureStaff objects.
			ShowAidedAngle (false, aidedLength);
			for (int i = 0; i < furnitureStaff.Length; i++) {
				if (furnitureStaff [i].activeSelf) {
					furnitureStaff [i].SetActive (false);
				}
			}

			// returnFurnitureView is a one-shot flag. It is cleared before the finish messages are
			// sent and the device view is opened.
			if (returnFurnitureView) {
				returnFurnitureView = false;
				useNGUI = true;
				UIMessageManager.SendMsg (UIMessageType.UI_Finish_Furniture, null, 0);
				UIMessageManager.SendMsg (UIMessageType.UI_Finish_Device, null, 0);
				LineView.Instance.canTouchUI = true;
				DorreZa.Core.Singleton<DeviceView>.Instance.OpenView ();
			}
			// With nothing selected, the first furniture or device under the finger becomes the
			// selection and the method returns, so the next touch start can arm a drag. Lock flags
			// are not checked here.
			if (selectItem == -1) {
				List<GameObject> gos = Raycast_UGUIObjects_List ();
				for (int i = 0; i < gos.Count; i++) {
					if (gos [i].tag == "furniture" || gos [i].tag == "device") {

						selectItem = int.Parse (gos [i].name);
						return;
					}
				}
			}
			// Any other release clears the selection, links, port markers and drag state.
			deviceSelected = false;
			CleanLinkLineList ();
			ShowAllFurniturePort (false);
			ShowAllLightPort (false);
			curLineLink.SetColor (new Color (0, 0, 0, 0));

			if (ItemDic.ContainsKey (selectItem)) {
				Furniture old = ItemDic [selectItem].GetComponent <Furniture> ();
				old.ShowImage (false);
			}

			selectItem = -1;
			canMove_Item = false;
			isDragBg = true;
			UpdateItem ();

			ControlView.Instance.CloseView (true);

			// Leaving furniture mode always returns to MakeRoom. Any other mode goes back to
			// last_drawType.
			if (last_drawType == DrawType.Furniture) {
				last_drawType = DrawType.MakeRoom;

				drawType = DrawType.MakeRoom;
			} else {
				drawType = last_drawType;
			}
		}
	}
}
