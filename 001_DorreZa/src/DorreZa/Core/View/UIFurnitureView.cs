/*
 * Runs the furniture catalogue: category tabs across the top and furniture buttons in a scrolling
 * grid below. CreateButton builds the tabs and CreateFurnitures builds the buttons. A coroutine
 * then records the grid position where each new category starts. As the list scrolls,
 * ChangePosition maps the scroll offset back to a tab and highlights it; clicking a tab jumps the
 * list through SelectToggle. Every frame the slider counts of all buttons are summed to show or
 * hide the insert button. The search methods show or hide buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Net;

namespace DorreZa.Core.View
{
    public class UIFurnitureView : MonoBehaviour
    {
        [SerializeField]
        private UIButton serchButton = null;    //搜索按钮
        [SerializeField]
        private UIInput serchLabel = null;      //搜索输入
        [SerializeField]
        private UIScrollView tSv = null;    //上面的toggle
        [SerializeField]
        private UIScrollView fSv = null;    //家具
        [SerializeField]
        private UIGrid tRoot = null;      //上面的toggle
        [SerializeField]
        private UIGrid fRoot = null;    //家具
        [SerializeField]
        private GameObject tSelect = null;  //toggle框
        [SerializeField]
        private GameObject fSelect = null;
        public bool isOnDrag = false;   //是否往下走
        public bool myDrag = false; //是否自己拖动
        [SerializeField]
        private List<Vector2> posList = new List<Vector2>();    //记录fRoot高度的集合
        [SerializeField]
        private UIPanel panel = null;
        private List<UIFurnitureToggleButton> toggleList = new List<UIFurnitureToggleButton>();  //记录上面toggle的集合

        private List<UIFurnitureButton> buttons = new List<UIFurnitureButton>();

        [SerializeField]
        private UIButton insertButton = null;   //插入开关按钮
        [SerializeField]
        private UILabel insertLabel = null;     //显示总数
        public bool OnPress = false;    //长按
        void Start()
        {
            // Any clipping movement of the panel, including drags and momentum, re-runs the tab
            // highlight. The direct call sets the highlight once before any scrolling.
            panel.onClipMove = new UIPanel.OnClippingMoved(ChangePosition);
            ChangePosition(panel);
        }

        //每一帧去判断是否有选择的家具
        void Update()
        {
            // Re-hooks the scroll view's drag events each frame, then refreshes the total count.
            // The insert button disappears when no button has a count of at least 1.
            UpdateDragState();
            SetInsert(UpdateInsertText());

            //判断下是否有按下
            if (Input.GetMouseButton(0))
            {
                OnPress = true;
            }
            else
            {
                OnPress = false;
            }
        }

        private int UpdateInsertText()
        {
            int count = 0;
            for (int i = 0; i < buttons.Count; i++)
            {
                count += buttons[i].GetCount();
            }
            return count;
        }

        private void SetInsert(int count)
        {
            insertLabel.text = string.Format("添加项目({0})", count.ToString());
            if (count <= 0)
            {
                insertButton.gameObject.SetActive(false);
            }
            else
            {
                insertButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 创建按钮1
        /// </summary>
        public void CreateButton(List<FurnitureType> buttonList, UIEventListener.VoidDelegate CallBack)
        {
            if (buttonList != null && buttonList.Count > 0)
            {
                for (int i = 0; i < buttonList.Count; i++)
                {
                    // Each tab is named by its index so SelectToggleKuang can parse the name back
                    // into a position in toggleList. The tab's "_1" and "_2" textures become its
                    // background and checkmark.
                    GameObject texturePrefab = Resources.Load<GameObject>("Prefab/UI/Scene/FurnitureToggleButton");
                    GameObject go = NGUITools.AddChild(tRoot.gameObject, texturePrefab);
                    go.name = i.ToString();
                    UIFurnitureToggleButton button = go.GetComponent<UIFurnitureToggleButton>();
                    string topName = buttonList[i].TopName;
                    string imageName1 = buttonList[i].TopTypename + "_1";
                    string imageName2 = buttonList[i].TopTypename + "_2";

                    Texture2D tex1 = LoadModelImageResources.GetTexture(imageName1);
                    Texture2D tex2 = LoadModelImageResources.GetTexture(imageName2);

                    button.SetItemOnClick(CallBack, topName);
                    button.UpdateToggle(topName, tex1, tex2);
                    toggleList.Add(button);

                    // The first tab starts selected and framed, matching a list scrolled to the
                    // top.
                    if (i == 0)
                    {
                        button.GetComponent<UIToggle>().value = true;
                        SelectToggleKuang(go);
                    }
                    else
                    {
                        button.GetComponent<UIToggle>().value = false;
                    }
                }
                tRoot.repositionNow = true;
            }
        }

        /// <summary>
        /// 插入家具按钮
        /// </summary>
        public void CreateFurnitures(List<RM> dataList, UIEventListener.VoidDelegate CallBack, UIEventListener.BoolDelegate CallBack1, List<UIFurnitureButton> buttonList)
        {
            if (dataList != null && dataList.Count > 0)
            {
                for (int i = 0; i < dataList.Count; i++)
                {
                    GameObject texturePrefab = Resources.Load<GameObject>("Prefab/UI/Scene/FurnitureButton");
                    GameObject go = NGUITools.AddChild(fRoot.gameObject, texturePrefab);
                    go.name = i.ToString();
                    UIFurnitureButton button = go.GetComponent<UIFurnitureButton>();
                    string topName = dataList[i].TopName;
                    string goodsName = dataList[i].GoodsName;

                    // Items with no category stay visible but get no input, because their collider
                    // is turned off.
                    if (string.IsNullOrEmpty(topName))
                    {
                        button.Enable(false);
                    }

                    string length = dataList[i].Length.ToString();
                    string width = dataList[i].Width.ToString();
                    string height = dataList[i].Height.ToString();
                    string imageName = dataList[i].MapFileName;

                    Texture2D tex = LoadModelImageResources.GetTexture(imageName);

                    button.SetItemOnClick(CallBack, goodsName);
                    button.SetItemOnPress(CallBack1, goodsName);
                    button.UpdateFurniture(goodsName, length, width, height, tex);

                    buttonList.Add(button);
                    buttons.Add(button);
                }
                fRoot.repositionNow = true;
            }
            // Starts even when the list was empty. The caller's buttonList and the internal
            // buttons list both receive each new button.
            StartCoroutine(GetPosition(dataList, buttonList));
        }

        private IEnumerator GetPosition(List<RM> dataList, List<UIFurnitureButton> buttonList)
        {
            // Waits until the end of the frame so the grid, flagged with repositionNow, has placed
            // the buttons before their positions are read.
            yield return new WaitForEndOfFrame();
            for (int i = 0; i < dataList.Count; i++)
            {
                string agoName = string.Empty;
                string currentName = dataList[i].TopName;

                // Checks only every third item and compares its category with the item three
                // places earlier. When they differ, its position is recorded as the start of a new
                // range. For categories A,A,A,B,B,B, item 0 is recorded because it has nothing
                // before it. Item 3 is recorded because A differs from B, which gives two ranges.
                if (i % 3 == 0)
                {
                    if (i == 0)
                    {
                        agoName = string.Empty;
                    }
                    else
                    {
                        agoName = dataList[i - 3].TopName;
                    }
                    if (agoName != currentName)
                    {
                        posList.Add(buttonList[i].transform.localPosition);
                    }
                }
            }
        }

        /// <summary>
        /// 根据家具列表的坐标判断其处于哪个类别区间，并选择对应的toggle
        /// </summary>
        private void ChangePosition(UIPanel panel)
        {
            float center = fSv.transform.localPosition.y;
            //通过家具列表自动切换toggle标签
            int range = GetDragRange(center);
            // A range with no matching tab throws here and is ignored, leaving the highlight
            // unchanged.
            try
            {
                SelectToggleKuang(toggleList[range].gameObject);
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }

        /// <summary>
        /// Returns the range i where |posList[i].y| &lt;= x &lt; |posList[i+1].y|, or the last
        /// range once x reaches its start. For starts 0, -300 and -600, x = 450 gives 1 and x = 700
        /// gives 2. An empty or single-entry list, or any x that fits no range, gives 0.
        /// </summary>
        private int GetDragRange(float x)
        {
            if (posList.Count == 1)
            {
                return 0;
            }
            for (int i = 0; i < posList.Count; i++)
            {
                if (i == posList.Count - 1)
                {
                    if (x >= Mathf.Abs(posList[i].y))
                    {
                        return i;
                    }
                }
                else
                {
                    if (x < Mathf.Abs(posList[i + 1].y))
                    {
                        if (x >= Mathf.Abs(posList[i].y))
                        {
                            return i;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 选择对应索引的tToggleButton小框
        /// </summary>
        public void SelectToggleKuang(GameObject go)
        {
            // Depends on tab objects being named by index. The frame object is reparented onto the
            // tab and centred on it.
            int index = int.Parse(go.name);
            tSelect.SetActive(true);
            tSelect.transform.parent = go.transform;
            tSelect.transform.localPosition = Vector3.zero;
            toggleList[index].GetComponent<UIToggle>().value = true;
        }

        /// <summary>
        /// 通过tButton点击事件选择下方显示的家具列表
        /// </summary>
        public void SelectToggle(List<RM> newdataList, List<UIFurnitureButton> buttonList, string name)
        {
            for (int i = 0; i < newdataList.Count; i++)
            {
                if (newdataList[i].TopName == name)
                {
                    // Scrolls so the first item of that category sits at the top. Moving the panel
                    // by -y while shifting clipOffset by +y keeps the clip region over that item.
                    // For an item at y = -300, the position becomes 300 and the offset -300.
                    Vector2 temp = buttonList[i].transform.localPosition;
                    fSv.transform.localPosition = new Vector2(0, -temp.y);
                    fSv.GetComponent<UIPanel>().clipOffset = new Vector2(0, temp.y);
                    break;
                }
            }
        }

        public void SetSerchButtonOnClick(UIEventListener.VoidDelegate callback)
        {
            UIEventListener.Get(serchButton.gameObject).onClick = callback;
        }

        public string GetSerchText()
        {
            return serchLabel.value;
        }

        public void SerchDataList(List<RM> newdataList, List<UIFurnitureButton> buttonList)
        {
            string text = serchLabel.value;
            if (string.IsNullOrEmpty(text))
            {
                InitButton(buttonList);
                return;
            }

            // An item shows if any single typed character, in lower or upper case, occurs in its
            // name, or if the whole text equals its keyword in either case. For "Ab" against
            // "bed", 'A' fails, the item is hidden for now, then 'b' matches and shows it. Items
            // with no name are always hidden. Shown items get their slider closed.
            for (int i = 0; i < newdataList.Count; i++)
            {
                for (int j = 0; j < text.Length; j++)
                {
                    string everyWord = text[j].ToString();
                    if (string.IsNullOrEmpty(newdataList[i].GoodsName))
                    {
                        buttonList[i].gameObject.SetActive(false);
                        break;
                    }
                    else if (newdataList[i].GoodsName.Contains(everyWord.ToLower()) || newdataList[i].GoodsName.Contains(everyWord.ToUpper()) || text.Equals(newdataList[i].KeyWord.ToLower()) || text.Equals(newdataList[i].KeyWord.ToUpper()))
                    {
                        buttonList[i].gameObject.SetActive(true);
                        buttonList[i].CloseSlider();
                        break;
                    }
                    else
                    {
                        buttonList[i].gameObject.SetActive(false);
                    }
                }
            }
            fRoot.Reposition();
            fSv.ResetPosition();
        }

        public void InitButton(List<UIFurnitureButton> buttonList)
        {
            for (int i = 0; i < buttonList.Count; i++)
            {
                buttonList[i].gameObject.SetActive(true);
                buttonList[i].CloseSlider();
            }
            fRoot.Reposition();
            fSv.ResetPosition();
        }

        //添加拖动状态
        public void UpdateDragState()
        {
            // isOnDrag clears when movement stops or a drag ends. Within this class, myDrag is
            // only ever set to true.
            fSv.onDragStarted = () =>
            {
                isOnDrag = true;
                myDrag = true;
            };
            fSv.onMomentumMove = () =>
            {
                isOnDrag = true;
                myDrag = true;
            };
            fSv.onStoppedMoving = () =>
            {
                isOnDrag = false;
            };
            fSv.onDragFinished = () =>
            {
                isOnDrag = false;
            };
        }

        public void SetInsertButtonOnClick(UIEventListener.VoidDelegate callback)
        {
            UIEventListener.Get(insertButton.gameObject).onClick = callback;
        }

        public void InitInsert()
        {
            insertButton.gameObject.SetActive(false);
        }
    }
}
