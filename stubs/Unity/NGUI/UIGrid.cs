// Stand-in for UIGrid (NGUI store asset): lays its active children out in cells, in sibling order, from the top left: along
// rows (Horizontal) or columns (Vertical), starting a new line after maxPerLine cells (0: a single line). repositionNow asks
// for a layout on the grid's next update.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow = false;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (!repositionNow)
            return;
        repositionNow = false;
        Reposition();
    }

    public void Reposition()
    {
        int x = 0;
        int y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf)
                continue;
            float z = t.localPosition.z;
            if (arrangement == Arrangement.Horizontal)
                t.localPosition = new Vector3(cellWidth * x, 0f - cellHeight * y, z);
            else
                t.localPosition = new Vector3(cellWidth * y, 0f - cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
