/*
 * Lets the user drag out axis-aligned rectangles with the left mouse button over a pixel grid, and
 * passes each finished rectangle to a LineManager as a closed five-point VectorLine. Init runs
 * from Start and builds the grid, the grey preview line and the lists that UpdateSelectLine later
 * uses. A press either starts a rectangle or, when it hits an existing line, switches to
 * SelectLine. Dragging redraws the preview from originPos to the cursor, and releasing either
 * commits the rectangle or resets the state to None. Positions stay in screen pixels throughout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
/// <summary>
/// 画线..用于画布位置；点击鼠标左键确定起点，持续按下鼠标左键，拖动鼠标画出一个矩形
/// </summary>
public class DrawLine : MonoBehaviour
{
    /// <summary>
    /// Only the None state starts a new rectangle; the other states do nothing until the button is
    /// released, which returns to None.
    /// </summary>
    public DrawState drawState=DrawState.None;
    public enum DrawState
    {
        SelectLine,
        SelectPoint,
        None,
    }
    /// <summary>
    /// Update handles input only when this is Rect; QiangTi does nothing and MenChuang is not
    /// checked.
    /// </summary>
    public DrawType drawType;
    /// <summary>
    /// Init sets this to Camera.main, and UpdateLine uses it to turn screen points into world
    /// positions.
    /// </summary>
    public static Camera m_Camera;
     public static DrawLine m_Instance;
    public enum DrawType
    {
        Rect,//矩形门窗
        QiangTi,//墙体
        MenChuang,//门窗
    }
    RaycastHit2D r;

    VectorLine gridLine;
    /// <summary>
    /// MakeGrid divides the screen size by this spacing, so it must be above zero.
    /// </summary>
    [SerializeField] private int gridPixels = 30;
    bool isSelect;
    [SerializeField] private float lineThickness = 8;
    private int index;
    /// <summary>
    /// This extra pick tolerance goes to each line's Selected test when the button is pressed.
    /// </summary>
    [SerializeField] private int extraThickness = 10;
    private int lastIndex = -1;

    [SerializeField] private Material lineMaterial;

    VectorLine selectLine;
    private Vector2 originPos;
    private Vector2 bottomRight;

    List<Vector2> LinePoints;

    public LineManager lineManager;
    private bool isCancel;

    [SerializeField] private GameObject ctrlPoint;
    private List<GameObject> ctrlObjList;
    private int pointIndex;
   
    [SerializeField]
    private float textureSacle = 4;

    private void Start()
    {
        Init();
    }

    private void Init()
    {
        // The grid starts with no points; MakeGrid resizes and fills it.
        gridLine = new VectorLine("Grid", new Vector2[0], (Material)null, 1f);
        gridLine.rectTransform.anchoredPosition = new Vector2(0.5f, 0.5f);
        MakeGrid();

        // The five points hold the rectangle preview: four corners plus the first corner repeated
        // to close it.
        selectLine = new VectorLine("Select", new Vector2[5], lineMaterial, lineThickness, LineType.Continuous, Joins.Fill);
        selectLine.textureScale = textureSacle;
        selectLine.SetColor(Color.grey);
        if (LinePoints == null)
        {
            LinePoints = new List<Vector2>();
        }
        if (ctrlObjList == null)
        {
            ctrlObjList = new List<GameObject>();
        }
        // The static instance and camera are set only here, so they stay unset until this
        // component's Start has run.
        m_Instance = this;
        m_Camera = Camera.main;
    }

    private void Update()
    {
        if (drawType == DrawType.Rect)
        {
			UpdateSelectLine ();
		} else if (drawType == DrawType.QiangTi) {
		}
    }

    public void UpdateSelectLine()
    {
        if (Input.GetMouseButtonDown(0))
        {
            switch (drawState)
            {
                case DrawState.None:
                    // The press point is stored before the hit test, so a drag that stays in None
                    // grows from this point.
                    originPos = Input.mousePosition;
                    // The search stops at the first line whose Selected test hits with a
                    // non-negative index; if no line is hit, the state stays None and the press
                    // starts a rectangle.
                    for (int i = 0; i < lineManager.lineCount; i++)
                    {
                        if (lineManager.lines[i].Selected(Input.mousePosition, extraThickness, ref index))
                        {
                            if (index >= 0)
                            {
                                drawState = DrawState.SelectLine;
                                break;
                            }
                        }
                        else
                        {
                            drawState = DrawState.None;
                        }
                    }
                    break;
                case DrawState.SelectPoint:
                    break;
                case DrawState.SelectLine:
                    break;
                default:
                    break;
            }
           
        }
        else if (Input.GetMouseButton(0))
        {
            switch (drawState)
            {
                case DrawState.None:
                    // bottomRight is just the current cursor, so it can lie on any side of
                    // originPos and the rectangle can be dragged in any direction.
                    bottomRight = Input.mousePosition;
                    selectLine.MakeRect(originPos, bottomRight);
                    selectLine.Draw();
                    break;
                case DrawState.SelectPoint:
                    break;
                case DrawState.SelectLine:
                    break;
                default:
                    break;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            switch (drawState)
            {
                case DrawState.None:
                    {
                        // Thin rectangles are rejected: with lineThickness 8, a drag from
                        // (100,100) to (105,300) is only 5 wide, so it is dropped and the state
                        // stays None.
                        if (Mathf.Abs(originPos.x - bottomRight.x) < lineThickness || Mathf.Abs(originPos.y - bottomRight.y) < lineThickness)
                        {
                            return;
                        }
                        LinePoints.Clear();

                        // The outline ends on its start corner to close it; origin (100,300) and
                        // cursor (400,100) give (100,300), (400,300), (400,100), (100,100),
                        // (100,300).
                        LinePoints.Add(originPos);
                        LinePoints.Add(new Vector2(bottomRight.x, originPos.y));
                        LinePoints.Add(bottomRight);
                        LinePoints.Add(new Vector2(originPos.x, bottomRight.y));
                        LinePoints.Add(originPos);

                        // The name uses the line count from before AddLine, and UpdateLine(point,
                        // index, lineName) looks lines up by this name.
                        VectorLine vectorLine = new VectorLine("Line" + lineManager.lineCount, LinePoints.ToArray(), lineMaterial, lineThickness, LineType.Continuous, Joins.Fill);
                        //创建控制点
                        for (int i = 0; i < vectorLine.points2.Count; i++)
                            AddCtrlObject(vectorLine, i);

                        lineManager.AddLine(vectorLine, vectorLine.rectTransform, 0f);

                        // Every managed line is redrawn in black, including the one just added.
                        UpdateLine();
                    }
                    break;
                case DrawState.SelectPoint:
                    // Releasing after a line hit only returns to None, so the next press can start
                    // a new rectangle.
                    drawState = DrawState.None;
                    break;
                case DrawState.SelectLine:
                    drawState = DrawState.None;
                    break;
                default:
                    break;
            }
           
        }
    }
    public void OnGUI()
    {
        if (GUI.Button(new Rect(Screen.width - 180, 10, 60, 40), "放置"))
        {
        }
        if (GUI.Button(new Rect(Screen.width - 180, 70, 60, 40), "取消"))
        {
            // Collapsing the preview to a zero-size rectangle at originPos hides it.
            selectLine.MakeRect(originPos, originPos);
            selectLine.Draw();
            isCancel = true;
        }
    }
    private void MakeGrid()
    {
        // Adding one covers the line at 0; with a width of 1000 and 30-pixel spacing this gives 34
        // vertical lines at x = 0, 30, ..., 990, which matches the loop below.
        int horizontalLineCount = Screen.width / gridPixels + 1;
        int verticalLineCount = Screen.height / gridPixels + 1;
        // Each grid line needs two endpoints.
        int totalLineCount = (horizontalLineCount + verticalLineCount) * 2;
        gridLine.Resize(totalLineCount);
        gridLine.color = Color.gray;
        int index = 0;
        // Each step writes the two endpoints of a full-height segment; the second loop does the
        // same for full-width segments.
        for (int i = 0; i < Screen.width; i += gridPixels)
        {
            gridLine.points2[index++] = new Vector2(i, 0);
            gridLine.points2[index++] = new Vector2(i, Screen.height - 1);
        }
        for (int j = 0; j < Screen.height; j += gridPixels)
        {
            gridLine.points2[index++] = new Vector2(0, j);
            gridLine.points2[index++] = new Vector2(Screen.width - 1, j);
        }
        gridLine.Draw();
    }

    public void UpdateLine()
    {
        for (int i = 0; i < lineManager.lineCount; i++)
        {
            VectorLine vectorLine = lineManager.lines[i];
            vectorLine.SetColor(Color.black);
            vectorLine.Draw();
        }
    }
    /// <summary>
    /// Moves one point of the line named lineName and redraws all lines. Index 0 and the last index
    /// are the same corner of the closed outline, so moving either one moves both and the shape
    /// stays closed.
    /// </summary>
    public void UpdateLine(Vector2 point, int index, string lineName)
    {
        //update line and texture
        for (int i = 0; i < lineManager.lineCount; i++)
        {
            VectorLine vectorLine = lineManager.lines[i];
            if (vectorLine.name == lineName)
            {
                if (index == 0 || index == lineManager.lines[i].points2.Count - 1)
                {
                    lineManager.lines[i].points2[0] = point;
                    lineManager.lines[i].points2[lineManager.lines[i].points2.Count - 1] = point;
                    Transform trans = ctrlObjList[0].transform;
                    // The control objects at both ends of ctrlObjList get the world position of
                    // point.
                    Vector3 pos = m_Camera.ScreenToWorldPoint(point);
                    ctrlObjList[ctrlObjList.Count - 1].transform.position = pos;
                    trans.position = pos;
                }
                else
                {
                    lineManager.lines[i].points2[index] = point;
                }
                vectorLine = lineManager.lines[i];
            }

            // Every line is redrawn in black, whether or not its name matched.
            vectorLine.SetColor(Color.black);
            vectorLine.Draw();
        }
    }
    private void AddCtrlObject(VectorLine curLine, int index)
    {
    }
}
