/*
 * Redraws the 2D plan and manages the items placed on it, keeping the `ItemDic`, `pointDic` and
 * `lineDic` dictionaries and the selection keys that the other parts of `Make2D` share.
 * `UpdateLineAndPoint` reads `drawType` and the current wall or rectangle state. It then recolours
 * the lines in `lineManager`, rebuilds every `VectorLine` from the anchored positions of its two
 * end points, and styles each point by the selection keys. `AddItem` and `AddItem_Device` build an
 * `Image` under `UIRoot` with a `Furniture` component and port, indicator or switch children, then
 * register it in `ItemDic` under the post-incremented `itemIndex`. `RemoveItem` clears links that
 * point at a deleted device's ports, or reveals and repositions the device an indicator was linked
 * to, before destroying the item. `ShowAllLightPort` shows or hides the indicator child of lamp
 * items and picks its sprite from whether a link is stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using DorreZa.DW;
using DorreZa.Net;

public partial class Make2D : MonoBehaviour {

    /// <summary>
    /// Walks every `ItemDic` entry and touches only items tagged "furniture" whose `TopTypename`
    /// from `LineTools.GetItemAttr` equals `MyStrings.LAMP` and which own at least two
    /// `powerImages`. For those it shows or hides the image at index 1, which `AddItem` fills with
    /// the indicator. The port image at index 0 is never changed here.
    /// </summary>
    private void ShowAllLightPort(bool show)
    {
        foreach (KeyValuePair<int, GameObject> item in ItemDic)
        {
            GameObject go = item.Value;
            // Items tagged "device", which covers real devices and placeholders alike, are
            // skipped, so only furniture built by `AddItem` is inspected.
            if (go.tag == "furniture") {
                Furniture f = go.GetComponent<Furniture>();
                RM device = LineTools.GetItemAttr(f.itemData.name);
                // The count check keeps index 1 in range. `AddItem` adds two images only for a top
                // type of "Lamp", one for the other powered types, and none otherwise.
                if (f.powerImages.Count > 1 && device.TopTypename == DorreZa.DW.MyStrings.LAMP) {
                    //指示灯
                    if (show) {
                        // `SetActive` is called only when the state actually changes, both here
                        // and in the hide branch.
                        if (!f.powerImages[1].gameObject.activeSelf) {
                            f.powerImages[1].gameObject.SetActive(true);
                        }

                        // The lit sprite shows a linked indicator, the unlit one an unlinked one.
                        if (f.powerImages[1].GetComponent<FurniturePort>().portData != null)
                        {
                            f.powerImages[1].sprite = power_light_Sprites[1];
                        }
                        else
                        {
                            f.powerImages[1].sprite = power_light_Sprites[0];
                        }
                    }
                    else {
                        // Hiding does not reset the sprite. The next show sets it again.
                        if (f.powerImages[1].gameObject.activeSelf)
                        {
                            f.powerImages[1].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 过程化绘制中的线和点的状态刷新
    /// </summary>
    public void UpdateLineAndPoint()
    {
        // Dispatch is two-level: first on `drawType`, then on `m_WallState` for walls or `m_State`
        // for rectangles. Any other draw type or state changes nothing. Each handled case does up
        // to three passes over the same shared data: a colour pass over `lineManager.lines`, a
        // geometry pass over `lineDic`, and a style pass over `pointDic`.
        if (drawType == DrawType.Wall)
        {//安装墙体
            switch (m_WallState)
            {
                // While a point is dragged, `curSelectKey` is cleared before the colour pass, so
                // the line that was selected drops back to `lineColor`.
                case WallState.Wall_EditorDragPoint:
                    curSelectKey = string.Empty;
                    // The colour rule is the same in every case: a line whose name equals
                    // `curSelectKey` gets `lineColorSelect`, and every other line gets
                    // `lineColor`.
                    for (int i = 0; i < lineManager.lines.Count; i++)
                    {
                        if (lineManager.lines[i].name == curSelectKey)
                        {
                            lineManager.lines[i].color = lineColorSelect;
                        }
                        else
                        {
                            lineManager.lines[i].color = lineColor;
                        }
                    }



                    // Each line key is split into its two point names by
                    // `LineTools.GetLineTwoPointNames`. Every name must exist in `pointDic`, or
                    // the dictionary lookup throws. The staff call reads `listdot[0]` and
                    // `listdot[1]`, so each key must yield at least two names.
                    foreach (KeyValuePair<string, Vectrosity.VectorLine> item in lineDic)
                    {
                        Vectrosity.VectorLine vectorLine = item.Value;
                        string[] points = LineTools.GetLineTwoPointNames(item.Key);
                        List<Vector2> listdot = new List<Vector2>();
                        for (int i = 0; i < points.Length; i++)
                        {
                            // The line takes its ends from the points' anchored positions, so a
                            // dragged point and the lines attached to it stay in the same UI
                            // coordinate space.
                            listdot.Add(pointDic[points[i]].GetComponent<RectTransform>().anchoredPosition);
                        }
                        // The new list replaces the line's points. The line is not rendered again
                        // until `Draw` is called below.
                        vectorLine.points2 = listdot;

                        // The measuring staff on the line's `Line` component is moved to the new
                        // end points, and its visibility follows `showStaff` on every refresh.
                        vectorLine.rectTransform.gameObject.GetComponent<Line>().m_Staff.UpdateStaff(listdot[0], listdot[1]);
                        vectorLine.rectTransform.gameObject.GetComponent<Line>().ShowStaff(showStaff);


                        // `Draw` must come after `points2` is assigned, or the line keeps showing
                        // its previous geometry.
                        vectorLine.Draw();
                    }

                    // The selected point is drawn with `pointSelect` at size 80 and all others
                    // with `pointNormal` at size 64. For example, with `selectPointKey` "A" and
                    // `lastSelectPointKey` "B", point A ends at 80 and every other point at 64,
                    // apart from B.
                    foreach (KeyValuePair<string, GameObject> item in pointDic)
                    {
                        if (item.Key != selectPointKey)
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointNormal);
                            go.GetComponent<PointControl>().SetSize(64f);
                        }
                        else
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointSelect);
                            go.GetComponent<PointControl>().SetSize(80f);
                        }

                        // This check runs after the first one, so it overrides it. In the example
                        // above, B is first set to normal at size 64 and then to `pointSelect` at
                        // size 80, which lets two points look selected at once.
                        if (item.Key == lastSelectPointKey)
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointSelect);
                            go.GetComponent<PointControl>().SetSize(80f);
                        }

                    }


                    break;
                case WallState.Wall_EditorDragLine:
                    // Dragging a line clears the point selection, so in the style pass only the
                    // point named by `lastSelectPointKey` can look selected. The line named by
                    // `curSelectKey` keeps its highlight.
                    selectPointKey = string.Empty;

                    for (int i = 0; i < lineManager.lines.Count; i++)
                    {
                        if (lineManager.lines[i].name == curSelectKey)
                        {
                            lineManager.lines[i].color = lineColorSelect;
                        }
                        else
                        {
                            lineManager.lines[i].color = lineColor;
                        }
                    }



                    foreach (KeyValuePair<string, Vectrosity.VectorLine> item in lineDic)
                    {
                        Vectrosity.VectorLine vectorLine = item.Value;
                        string[] points = LineTools.GetLineTwoPointNames(item.Key);
                        List<Vector2> listdot = new List<Vector2>();
                        for (int i = 0; i < points.Length; i++)
                        {
                            listdot.Add(pointDic[points[i]].GetComponent<RectTransform>().anchoredPosition);
                        }
                        vectorLine.points2 = listdot;

                        vectorLine.rectTransform.gameObject.GetComponent<Line>().m_Staff.UpdateStaff(listdot[0], listdot[1]);
                        vectorLine.rectTransform.gameObject.GetComponent<Line>().ShowStaff(showStaff);

                        vectorLine.Draw();
                    }

                    foreach (KeyValuePair<string, GameObject> item in pointDic)
                    {
                        if (item.Key != selectPointKey)
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointNormal);
                            go.GetComponent<PointControl>().SetSize(64f);
                        }
                        else
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointSelect);
                            go.GetComponent<PointControl>().SetSize(80f);
                        }

                        if (item.Key == lastSelectPointKey)
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointSelect);
                            go.GetComponent<PointControl>().SetSize(80f);
                        }

                    }

                    break;
                // Plain wall edit mode clears no keys and does not rebuild line geometry. Only
                // line colours and point styles change, and the lines keep the shape of their last
                // redraw.
                case WallState.Wall_Editor:
                    for (int i = 0; i < lineManager.lines.Count; i++)
                    {
                        if (lineManager.lines[i].name == curSelectKey)
                        {
                            lineManager.lines[i].color = lineColorSelect;
                        }
                        else
                        {
                            lineManager.lines[i].color = lineColor;
                        }
                    }


                    //更新point
                    foreach (KeyValuePair<string, GameObject> item in pointDic)
                    {
                        if (item.Key != selectPointKey)
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointNormal);
                            go.GetComponent<PointControl>().SetSize(64f);
                        }
                        else
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointSelect);
                            go.GetComponent<PointControl>().SetSize(80f);
                        }

                        if (item.Key == lastSelectPointKey)
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointSelect);
                            go.GetComponent<PointControl>().SetSize(80f);
                        }

                    }
                    break;
                case WallState.Wall_Stand:
                case WallState.Wall_Create:
                    // Both current keys are cleared, so no line is highlighted.
                    // `lastSelectPointKey` is kept in the wall cases, so that point still gets the
                    // selected style below.
                    selectPointKey = string.Empty;
                    curSelectKey = string.Empty;
                    for (int i = 0; i < lineManager.lines.Count; i++)
                    {
                        if (lineManager.lines[i].name == curSelectKey)
                        {
                            lineManager.lines[i].color = lineColorSelect;
                        }
                        else
                        {
                            lineManager.lines[i].color = lineColor;
                        }
                    }

                    foreach (KeyValuePair<string, Vectrosity.VectorLine> item in lineDic)
                    {
                        Vectrosity.VectorLine vectorLine = item.Value;
                        string[] points = LineTools.GetLineTwoPointNames(item.Key);
                        List<Vector2> listdot = new List<Vector2>();
                        for (int i = 0; i < points.Length; i++)
                        {
                            listdot.Add(pointDic[points[i]].GetComponent<RectTransform>().anchoredPosition);
                        }

                        vectorLine.points2 = listdot;

                        vectorLine.rectTransform.gameObject.GetComponent<Line>().m_Staff.UpdateStaff(listdot[0], listdot[1]);
                        vectorLine.rectTransform.gameObject.GetComponent<Line>().ShowStaff(showStaff);

                        vectorLine.Draw();
                    }

                    //更新point
                    foreach (KeyValuePair<string, GameObject> item in pointDic)
                    {
                        if (item.Key != selectPointKey)
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointNormal);
                            go.GetComponent<PointControl>().SetSize(64f);
                        }
                        else
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointSelect);
                            go.GetComponent<PointControl>().SetSize(80f);
                        }

                        if (item.Key == lastSelectPointKey)
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointSelect);
                            go.GetComponent<PointControl>().SetSize(80f);
                        }

                    }
                    break;
                default:
                    break;
            }
        }
        else if (drawType == DrawType.Rect)
        {//安装布置
            switch (m_State)
            {
                // In rectangle edit mode points are styled before lines. The lines are also redrawn
                // here, which wall edit mode does not do.
                case MState.Editor:
                    //更新point
                    foreach (KeyValuePair<string, GameObject> item in pointDic)
                    {
                        if (item.Key != selectPointKey)
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointNormal);
                            go.GetComponent<PointControl>().SetSize(64f);
                        }
                        else
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointSelect);
                            go.GetComponent<PointControl>().SetSize(80f);
                        }

                        if (item.Key == lastSelectPointKey)
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointSelect);
                            go.GetComponent<PointControl>().SetSize(80f);
                        }

                    }

                    // The colour pass runs after the point pass here. Neither pass reads what the
                    // other writes, so this order gives the same result as the wall cases.
                    for (int i = 0; i < lineManager.lines.Count; i++)
                    {
                        if (lineManager.lines[i].name == curSelectKey)
                        {
                            lineManager.lines[i].color = lineColorSelect;
                        }
                        else
                        {
                            lineManager.lines[i].color = lineColor;
                        }
                    }

                    // The geometry pass is identical to the wall cases and needs every line's end
                    // points to be present in `pointDic`.
                    foreach (KeyValuePair<string, Vectrosity.VectorLine> item in lineDic)
                    {
                        Vectrosity.VectorLine vectorLine = item.Value;
                        string[] points = LineTools.GetLineTwoPointNames(item.Key);
                        List<Vector2> listdot = new List<Vector2>();
                        for (int i = 0; i < points.Length; i++)
                        {
                            listdot.Add(pointDic[points[i]].GetComponent<RectTransform>().anchoredPosition);
                        }
                        vectorLine.points2 = listdot;

                        vectorLine.rectTransform.gameObject.GetComponent<Line>().m_Staff.UpdateStaff(listdot[0], listdot[1]);
                        vectorLine.rectTransform.gameObject.GetComponent<Line>().ShowStaff(showStaff);

                        vectorLine.Draw();
                    }

                    break;
                case MState.EditorDragPoint:
                    // As in wall mode, dragging a point clears `curSelectKey`, so the previously
                    // highlighted line returns to `lineColor` during the drag.
                    curSelectKey = string.Empty;


                    for (int i = 0; i < lineManager.lines.Count; i++)
                    {
                        if (lineManager.lines[i].name == curSelectKey)
                        {
                            lineManager.lines[i].color = lineColorSelect;
                        }
                        else
                        {
                            lineManager.lines[i].color = lineColor;
                        }
                    }



                    foreach (KeyValuePair<string, Vectrosity.VectorLine> item in lineDic)
                    {
                        Vectrosity.VectorLine vectorLine = item.Value;
                        string[] points = LineTools.GetLineTwoPointNames(item.Key);
                        List<Vector2> listdot = new List<Vector2>();
                        for (int i = 0; i < points.Length; i++)
                        {
                            listdot.Add(pointDic[points[i]].GetComponent<RectTransform>().anchoredPosition);
                        }
                        vectorLine.points2 = listdot;

                        vectorLine.rectTransform.gameObject.GetComponent<Line>().m_Staff.UpdateStaff(listdot[0], listdot[1]);
                        vectorLine.rectTransform.gameObject.GetComponent<Line>().ShowStaff(showStaff);

                        vectorLine.Draw();
                    }

                    foreach (KeyValuePair<string, GameObject> item in pointDic)
                    {
                        if (item.Key != selectPointKey)
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointNormal);
                            go.GetComponent<PointControl>().SetSize(64f);
                        }
                        else
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointSelect);
                            go.GetComponent<PointControl>().SetSize(80f);
                        }

                        if (item.Key == lastSelectPointKey)
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointSelect);
                            go.GetComponent<PointControl>().SetSize(80f);
                        }

                    }


                    break;
                case MState.EditorDragLine:
                    // Dragging a line clears `selectPointKey`. Only `lastSelectPointKey` can still
                    // style a point as selected.
                    selectPointKey = string.Empty;

                    for (int i = 0; i < lineManager.lines.Count; i++)
                    {
                        if (lineManager.lines[i].name == curSelectKey)
                        {
                            lineManager.lines[i].color = lineColorSelect;
                        }
                        else
                        {
                            lineManager.lines[i].color = lineColor;
                        }
                    }



                    foreach (KeyValuePair<string, Vectrosity.VectorLine> item in lineDic)
                    {
                        Vectrosity.VectorLine vectorLine = item.Value;
                        string[] points = LineTools.GetLineTwoPointNames(item.Key);
                        List<Vector2> listdot = new List<Vector2>();
                        for (int i = 0; i < points.Length; i++)
                        {
                            listdot.Add(pointDic[points[i]].GetComponent<RectTransform>().anchoredPosition);
                        }
                        vectorLine.points2 = listdot;

                        vectorLine.rectTransform.gameObject.GetComponent<Line>().m_Staff.UpdateStaff(listdot[0], listdot[1]);
                        vectorLine.rectTransform.gameObject.GetComponent<Line>().ShowStaff(showStaff);

                        vectorLine.Draw();
                    }

                    foreach (KeyValuePair<string, GameObject> item in pointDic)
                    {
                        if (item.Key != selectPointKey)
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointNormal);
                            go.GetComponent<PointControl>().SetSize(64f);
                        }
                        else
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointSelect);
                            go.GetComponent<PointControl>().SetSize(80f);
                        }

                        if (item.Key == lastSelectPointKey)
                        {
                            GameObject go = item.Value;
                            go.GetComponent<PointControl>().SetImage(pointSelect);
                            go.GetComponent<PointControl>().SetSize(80f);
                        }

                    }

                    break;
                case MState.Stand:
                case MState.Draw:


                    // All three selection keys are cleared here, unlike the wall stand and create
                    // cases, which keep `lastSelectPointKey`. After this case no point or line
                    // carries a selection style.
                    selectPointKey = string.Empty;
                    curSelectKey = string.Empty;
                    lastSelectPointKey = string.Empty;

                    //每次绘制完成以后需要限制交点，重置
                    EditorReset();

                    // Because the keys were just cleared, every point is reset to `pointNormal` at
                    // size 64 without comparing keys.
                    foreach (KeyValuePair<string, GameObject> item in pointDic)
                    {

                        GameObject go = item.Value;
                        go.GetComponent<PointControl>().SetImage(pointNormal);
                        go.GetComponent<PointControl>().SetSize(64f);

                    }


                    // With `curSelectKey` cleared, every line simply gets `lineColor`, so the name
                    // comparison used in the other cases is left out.
                    for (int i = 0; i < lineManager.lines.Count; i++)
                    {
                        lineManager.lines[i].color = lineColor;
                    }

                    //更新line
                    foreach (KeyValuePair<string, Vectrosity.VectorLine> item in lineDic)
                    {
                        Vectrosity.VectorLine vectorLine = item.Value;
                        string[] points = LineTools.GetLineTwoPointNames(item.Key);
                        List<Vector2> listdot = new List<Vector2>();
                        for (int i = 0; i < points.Length; i++)
                        {
                            listdot.Add(pointDic[points[i]].GetComponent<RectTransform>().anchoredPosition);
                        }

                        vectorLine.points2 = listdot;

                        vectorLine.rectTransform.gameObject.GetComponent<Line>().m_Staff.UpdateStaff(listdot[0], listdot[1]);
                        vectorLine.rectTransform.gameObject.GetComponent<Line>().ShowStaff(showStaff);

                        vectorLine.Draw();
                    }

                    break;
                default:
                    break;
            } 
        }

    }

    /// <summary>
    /// 设置墙的厚度
    /// </summary>
    /// <param name="thickness"></param>
    public void SetWallThickness(float thickness)
    {
        // The thickness has a floor of 1 and no upper bound. For example, 0.5 or -2 store 1, and 3
        // stores 3.
        lineThickness = thickness;

        if (thickness < 1)
        {
            lineThickness = 1;
        }
    }


    /// <summary>
    /// 设置墙的高度
    /// </summary>
    /// <param name="height"></param>
    public void SetWallHeight(float height)
    {
        // The height has a floor of 100 and no upper bound. For example, 80 stores 100, and 250
        // stores 250.
        wallHeight = height;

        if (height < 100)
        {
            wallHeight = 100;
        }
    }




    //点击物品的按钮添加物品
    //itemName位置只需要手机端添加的物品平面缩略图的名字，
    //如果是新创建的则无须指定
    public GameObject AddItem(string itemName, Vector2 pos, DorreZa.Net.ItemData itemData = null)
    {
        // When `itemData` is given, it replaces the fresh `ItemData`, so `itemName` and `pos` are
        // ignored. Position, angle, label and links then all come from the passed object.
        ItemData data = new ItemData(0, itemName, pos);
        if (itemData != null)
        {
            data = itemData;
        }
        
        GameObject tempItem = null;
        // The plan sprite is named by the model file name plus "T". If it does not load, nothing
        // is created, `itemIndex` stays unchanged, and the method returns null.
        Sprite temp = SpriteTools.LoadSprite(LineTools.GetItemAttr(data.name).ModelFileName + "T");

        if (temp != null)
        {
            // The image is tagged "furniture" and sized by the item attributes' `Length` and
            // `Width`. `ShowAllLightPort` and `RemoveItem` use that tag to tell furniture from
            // devices.
            Image image = SpriteTools.CreatImage(SpriteTools.LoadSprite(LineTools.GetItemAttr(data.name).ModelFileName + "T"), UIRoot, "furniture", data.Pos2D,
                        LineTools.GetItemAttr(data.name).Length, LineTools.GetItemAttr(data.name).Width, false);

            image.gameObject.AddComponent<Furniture>();
            image.GetComponent<Furniture>().itemData = data;
            // The `Furniture.ID`, the `GameObject` name and the `ItemDic` key all take the same
            // `itemIndex`. The index is only incremented when the item is added to the dictionary,
            // so the three stay in step.
            image.GetComponent<Furniture>().ID = itemIndex;

            image.gameObject.name = itemIndex + string.Empty;

            Furniture f = image.GetComponent<Furniture>();
            // The position is written again from `itemData.Pos2D`. When `itemData` is passed, this
            // is the stored position rather than the `pos` argument.
            image.rectTransform.anchoredPosition = f.itemData.Pos2D;
            // The C# remainder keeps the sign of the angle: 450 becomes 90, -30 stays -30, and
            // -450 becomes -90. `ItemData` is a reference type here, so a passed `itemData` is
            // normalised in place.
            data.Angle = data.Angle % 360;
            image.rectTransform.localEulerAngles = new Vector3(0, 0, data.Angle);

            //添加箭头
            GameObject labelObj = GameObject.Instantiate(labelPrefab);
            // `SetParent` with `false` keeps the prefab's local layout, so the label object is
            // placed relative to the item image and turns with it.
            labelObj.transform.SetParent(image.transform, false);

            //添加标签
            if (f.itemData.Label.Trim() != string.Empty)
            {
                // The text goes to the first `Text` component found on the image or its children.
                // A label made only of spaces is written as empty text.
                image.GetComponentInChildren<Text>().text = f.itemData.Label.Trim();
            }
            else
            {
                image.GetComponentInChildren<Text>().text = string.Empty;
            }


            //添加端口与指示灯
            f.powerImages = new List<Image>();

            //顶层类型名
            string top_typeName = LineTools.GetItemAttr(f.itemData.name).TopTypename;

            if (top_typeName == "Lamp") {
                //端口
                GameObject temp_1 = GameObject.Instantiate(powerPrefab.gameObject);
                temp_1.tag = "power";
                RectTransform rt_1 = temp_1.GetComponent<RectTransform>();
                // The port sits 36 units beyond the image's top edge. For example, an image 100
                // units tall puts the port at (0, 86) and, for lamps, the indicator at (0, -86).
                rt_1.anchoredPosition = new Vector2(0, image.rectTransform.sizeDelta.y / 2 + 36);
                rt_1.SetParent(image.rectTransform, false);

                f.powerImages.Add(temp_1.GetComponent<Image>());
                // The port's `FurniturePort` is given the item's stored `portData`, and the
                // indicator's is given `powerLightData`. Both start hidden. `ShowAllLightPort`
                // later reveals the indicator and picks its sprite from whether this link is set.
                f.powerImages[0].GetComponent<FurniturePort>().portData = data.portData;
                f.powerImages[0].gameObject.SetActive(false);
                //指示灯
                GameObject temp_2 = GameObject.Instantiate(power_light_Prefab.gameObject);
                temp_2.tag = "power_light";
                RectTransform rt_2 = temp_2.GetComponent<RectTransform>();
                rt_2.anchoredPosition = new Vector2(0, -image.rectTransform.sizeDelta.y / 2 - 36);
                rt_2.SetParent(image.rectTransform, false);

                f.powerImages.Add(temp_2.GetComponent<Image>());
                f.powerImages[1].GetComponent<FurniturePort>().portData = data.powerLightData;
                f.powerImages[1].gameObject.SetActive(false);
            }
            else if (top_typeName == "Electric" || top_typeName == "Curtain" || top_typeName == "Kitchen" ||
                top_typeName == "Window" || top_typeName == "Door")
            {
                GameObject temp_1 = GameObject.Instantiate(powerPrefab.gameObject);
                temp_1.tag = "power";
                RectTransform rt_1 = temp_1.GetComponent<RectTransform>();
                rt_1.anchoredPosition = new Vector2(0, image.rectTransform.sizeDelta.y / 2 + 36);
                rt_1.SetParent(image.rectTransform, false);

                f.powerImages.Add(temp_1.GetComponent<Image>());
                f.powerImages[0].GetComponent<FurniturePort>().portData = data.portData;
                f.powerImages[0].gameObject.SetActive(false);
            }

            // `Dictionary.Add` throws if the key already exists. The post-increment stores the
            // item under the current index and moves `itemIndex` on for the next item.
            ItemDic.Add(itemIndex++, image.gameObject);

            tempItem = image.gameObject;
            return tempItem;

        }


        return tempItem;
    }
    //点击主设备添加物品
    public GameObject AddItem_Device(string deviceID, Vector2 pos, DorreZa.Net.MdeviceData deviceData = null)
    {



        // Device details are looked up by `deviceID`. The sprite, the port count and
        // `portDataList` always come from this lookup, even when a `deviceData` is passed in.
        DorreZa.Net.Device_childs temp = LineTools.GetDeviceData(deviceID);

        MdeviceData data = new MdeviceData(deviceID, pos, temp.gwID, temp.deviceType);
        if (deviceData != null)
        {
            data = deviceData;
        }

        // The icon sprite is named "UI_" plus the device type plus "T". If it loads, a 50 by 50
        // image tagged "device" is built. Otherwise a placeholder image is created from "UI_000T".
        Sprite tempSprite = SpriteTools.LoadSprite("UI_" + temp.deviceType + "T");
        if (tempSprite != null)
        {
            Image image = SpriteTools.CreatImage(SpriteTools.LoadSprite("UI_" + temp.deviceType + "T"),
            UIRoot, "device", pos, 50, 50, false);

            image.gameObject.AddComponent<Furniture>();
            image.GetComponent<Furniture>().deviceData = data;
            image.GetComponent<Furniture>().ID = itemIndex;

            image.gameObject.name = itemIndex + string.Empty;

            Furniture f = image.GetComponent<Furniture>();

            // Position and rotation come from `deviceData`, so a passed object overrides the `pos`
            // argument. Unlike `AddItem`, the angle is not reduced modulo 360.
            image.rectTransform.anchoredPosition = f.deviceData.Pos2D;

            image.rectTransform.localEulerAngles = new Vector3(0, 0, f.deviceData.angle);
            //添加箭头
            GameObject labelObj = GameObject.Instantiate(labelPrefab);
            labelObj.transform.SetParent(image.transform, false);

            //端口数量
            int t_Num = LineTools.GetDeviceData(deviceID).data.Count;
            //指示灯
            f.powerImages = new List<Image>();
            //端口
            f.portDataList = LineTools.GetDeviceData(deviceID).data;

            // The switch layout depends on the port count. One port goes on top. Two go left and
            // right. Three go left, top and right. Four go left, top, right and bottom. Each sits
            // half the image size plus `switchWidth` from the centre. For example, a 50-wide image
            // with `switchWidth` 20 puts the left switch at (-45, 0). With more than four ports,
            // the entries past the fourth stay at (0, 0).
            Vector2[] posArray = new Vector2[t_Num];
            if (t_Num == 1)
            {
                posArray[0] = new Vector2(0, image.rectTransform.sizeDelta.y / 2 + switchWidth);
            }
            else if (t_Num == 2)
            {
                posArray[0] = new Vector2(-image.rectTransform.sizeDelta.x / 2 - switchWidth, 0);
                posArray[1] = new Vector2(image.rectTransform.sizeDelta.x / 2 + switchWidth, 0);
            }
            else if (t_Num == 3)
            {
                posArray[0] = new Vector2(-image.rectTransform.sizeDelta.x / 2 - switchWidth, 0);
                posArray[1] = new Vector2(0, image.rectTransform.sizeDelta.y / 2 + switchWidth);
                posArray[2] = new Vector2(image.rectTransform.sizeDelta.x / 2 + switchWidth, 0);
            }
            else if (t_Num == 4)
            {
                posArray[0] = new Vector2(-image.rectTransform.sizeDelta.x / 2 - switchWidth, 0);
                posArray[1] = new Vector2(0, image.rectTransform.sizeDelta.y / 2 + switchWidth);
                posArray[2] = new Vector2(image.rectTransform.sizeDelta.x / 2 + switchWidth, 0);
                posArray[3] = new Vector2(0, -image.rectTransform.sizeDelta.y / 2 - switchWidth);
            }

            for (int i = 0; i < t_Num; i++)
            {
                GameObject temp_1 = GameObject.Instantiate(switchPrefab.gameObject);
                temp_1.tag = "switch";
                // Each switch is named by its index, "0" to "n-1", matching its position in
                // `powerImages` and `portDataList`. All switches start hidden.
                temp_1.name = i + string.Empty;
                RectTransform rt_1 = temp_1.GetComponent<RectTransform>();
                rt_1.anchoredPosition = posArray[i];
                rt_1.SetParent(image.rectTransform, false);
                f.powerImages.Add(temp_1.GetComponent<Image>());
                f.powerImages[i].gameObject.SetActive(false);
            }

            ItemDic.Add(itemIndex++, image.gameObject);

            return image.gameObject;
        }
        else
        {
            //创建占位符图片
            Image image = SpriteTools.CreatImage(SpriteTools.LoadSprite("UI_000T"), UIRoot, "device", pos, 0, 0, true);

            image.gameObject.AddComponent<Furniture>();
            image.GetComponent<Furniture>().itemData = new ItemData(0, deviceID, pos);
            image.GetComponent<Furniture>().deviceData = data;
            image.GetComponent<Furniture>().portDataList = temp.data;

            ItemDic.Add(itemIndex++, image.gameObject);
            return image.gameObject;
        }
    }
    /// <summary>
    /// 删除物件
    /// </summary>
    /// <param name="key"></param>
    public void RemoveItem(int key)
    {
        // An unknown key does nothing.
        if (ItemDic.ContainsKey(key))
        {
            // A device's removal unlinks furniture that points at its ports. Removing furniture
            // that has an indicator link instead reveals the device that link names.
            Furniture f = ItemDic[key].GetComponent<Furniture>();
            // The tag set by CreatImage decides the branch. Both "device" items and placeholders
            // take it, and a placeholder holds its device's portDataList too.
            if (f.tag == "device")
            {

                //消除该主机所连接的开关颜色（删除）
                IDictionaryEnumerator dictItrator = ItemDic.GetEnumerator();
                // The scan visits every entry, including the device being removed. Only items
                // tagged "furniture" are changed.
                while (dictItrator.MoveNext())
                {
                    GameObject go = dictItrator.Value as GameObject;
                    if (go.tag == "furniture")
                    {
                        Furniture f2 = go.GetComponent<Furniture>();

                        // Links are matched by child id and ep: any furniture whose port or
                        // indicator is on a port of this device is unlinked.
                        for (int i = 0; i < f.portDataList.Count; i++)
                        {
                            // Matching here compares only `device_childId` and `ep`. The indicator
                            // search further down also compares `gwID` and `epType`.
                            if (f2.itemData.portData != null && f2.itemData.portData.device_childId == f.portDataList[i].device_childId &&
                                f2.itemData.portData.ep == f.portDataList[i].ep)
                            {
                                f2.itemData.portData = null;
                                // Both the item's saved link and its port image's `FurniturePort`
                                // are cleared, so the saved data and the on-screen port stay
                                // consistent.
                                f2.powerImages[0].GetComponent<FurniturePort>().portData = null;
                            }

                            // For example, a device with ports (child 3, ep 1) and (child 3, ep 2)
                            // clears a lamp whose indicator link is child 3, ep 2 when the loop
                            // reaches i = 1.
                            if (f2.itemData.powerLightData != null && f2.itemData.powerLightData.device_childId == f.portDataList[i].device_childId &&
                                f2.itemData.powerLightData.ep == f.portDataList[i].ep)
                            {
                                f2.itemData.powerLightData = null;
                                f2.powerImages[1].GetComponent<FurniturePort>().portData = null;
                            }
                        }
                    }
                }
                // The deleted device's link lines go with it.
                CleanLinkLineList();
            }
            else {
                //判断该电器是否为指示灯，再消除该指示灯的提示图片
                if (f.itemData.powerLightData != null) {
                    // The first device whose first port equals the indicator link on all four
                    // fields is marked as shown and given a stored position 100 units below the
                    // removed item. For example, an item at (200, 300) moves the device to (200,
                    // 200). Only `deviceData` is updated here, not the device image, and `break`
                    // stops at that first match.
                    foreach (KeyValuePair<int, GameObject> item in ItemDic)
                    {
                        // Any device with an empty portDataList would fail at index 0 below.
                        if (item.Value.tag == "device") {
                            Furniture f_m = item.Value.GetComponent<Furniture>();
                            if (f_m.portDataList[0].ep == f.itemData.powerLightData.ep &&
                                f_m.portDataList[0].gwID == f.itemData.powerLightData.gwID &&
                                f_m.portDataList[0].device_childId == f.itemData.powerLightData.device_childId &&
                                f_m.portDataList[0].epType == f.itemData.powerLightData.epType)
                            {
                                f_m.deviceData.show = true;
                                Vector2 v2_map_pos = f.itemData.Pos2D;
                                f_m.deviceData.Pos2D = new Vector2(v2_map_pos.x, v2_map_pos.y - 100);
                                break;
                            }
                        }
                    }
                }
            }
            // Unity destroys the object at the end of the current frame, but the key is removed
            // from `ItemDic` at once. Later lookups in this frame therefore no longer find the
            // item.
            Destroy(ItemDic[key]);
            ItemDic.Remove(key);
        }
    }
}
