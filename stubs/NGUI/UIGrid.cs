// Stand-in for NGUI 2.x (UIGrid, UITable): lays the children out in cells, rows and columns.
using System.Collections.Generic;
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
    public bool sorted = false;
    public bool hideInactive = true;

    bool mStarted = false;

    void Start()
    {
        mStarted = true;
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public static int SortByName(Transform a, Transform b)
    {
        return string.Compare(a.name, b.name);
    }

    /// <summary>
    /// NGUI's UIGrid, after moving the children, also refreshes the scroll bars of a
    /// UIDraggablePanel above the grid; this stub only sets the children's positions.
    /// </summary>
    public void Reposition()
    {
        if (!mStarted)
        {
            repositionNow = true;
            return;
        }
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        if (sorted) list.Sort(SortByName);

        int x = 0;
        int y = 0;
        foreach (Transform t in list)
        {
            float depth = t.localPosition.z;
            t.localPosition = (arrangement == Arrangement.Horizontal) ?
                new Vector3(cellWidth * x, -cellHeight * y, depth) :
                new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UITable : MonoBehaviour
{
    public enum Direction
    {
        Down,
        Up,
    }

    public int columns = 0;
    public Direction direction = Direction.Down;
    public Vector2 padding = new Vector2(0f, 0f);
    public bool sorted = false;
    public bool hideInactive = true;
    public bool repositionNow = false;

    bool mStarted = false;

    // Rectangle in a transform's local space (rotation ignored); starts as a point at the origin, as NGUI's Bounds do.
    struct Box
    {
        public float xMin, yMin, xMax, yMax;

        public void Encapsulate(Box b)
        {
            xMin = Mathf.Min(xMin, b.xMin);
            yMin = Mathf.Min(yMin, b.yMin);
            xMax = Mathf.Max(xMax, b.xMax);
            yMax = Mathf.Max(yMax, b.yMax);
        }
    }

    void Start()
    {
        mStarted = true;
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        if (!mStarted)
        {
            repositionNow = true;
            return;
        }
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) children.Add(t);
        }
        if (sorted) children.Sort(UIGrid.SortByName);
        if (children.Count > 0) RepositionVariableSize(children);
    }

    // Bounds of the widgets under t, in t's local space.
    static Box WidgetBounds(Transform t)
    {
        UIWidget[] widgets = t.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0) return new Box();
        Box box = new Box { xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue };
        foreach (UIWidget w in widgets)
        {
            Vector2 size = w.relativeSize;
            Vector2 offset = w.pivotOffset;
            float x0 = offset.x * size.x;
            float y1 = offset.y * size.y;
            float x1 = x0 + size.x;
            float y0 = y1 - size.y;
            for (Transform c = w.transform; c != t && c != null; c = c.parent)
            {
                Vector3 s = c.localScale;
                Vector3 p = c.localPosition;
                x0 = x0 * s.x + p.x;
                x1 = x1 * s.x + p.x;
                y0 = y0 * s.y + p.y;
                y1 = y1 * s.y + p.y;
            }
            box.xMin = Mathf.Min(box.xMin, Mathf.Min(x0, x1));
            box.xMax = Mathf.Max(box.xMax, Mathf.Max(x0, x1));
            box.yMin = Mathf.Min(box.yMin, Mathf.Min(y0, y1));
            box.yMax = Mathf.Max(box.yMax, Mathf.Max(y0, y1));
        }
        return box;
    }

    void RepositionVariableSize(List<Transform> children)
    {
        float xOffset = 0f;
        float yOffset = 0f;
        int rowCount = columns > 0 ? children.Count / columns + 1 : 1;
        int columnCount = columns > 0 ? columns : children.Count;
        Box[,] bounds = new Box[rowCount, columnCount];
        Box[] columnBounds = new Box[columnCount];
        Box[] rowBounds = new Box[rowCount];

        int x = 0;
        int y = 0;
        foreach (Transform t in children)
        {
            Box b = WidgetBounds(t);
            Vector3 scale = t.localScale;
            b.xMin *= scale.x;
            b.xMax *= scale.x;
            b.yMin *= scale.y;
            b.yMax *= scale.y;
            bounds[y, x] = b;
            columnBounds[x].Encapsulate(b);
            rowBounds[y].Encapsulate(b);
            if (++x >= columns && columns > 0)
            {
                x = 0;
                ++y;
            }
        }

        x = 0;
        y = 0;
        foreach (Transform t in children)
        {
            Box b = bounds[y, x];
            Box column = columnBounds[x];
            Box row = rowBounds[y];
            Vector3 pos = t.localPosition;
            pos.x = xOffset - column.xMin + padding.x;
            float adjust = ((b.yMax - b.yMin) - (row.yMax - row.yMin)) * 0.5f - padding.y;
            pos.y = direction == Direction.Down ? -yOffset - b.yMax + adjust : yOffset - b.yMin + adjust;
            xOffset += column.xMax - column.xMin + padding.x * 2f;
            t.localPosition = pos;
            if (++x >= columns && columns > 0)
            {
                x = 0;
                ++y;
                xOffset = 0f;
                yOffset += row.yMax - row.yMin + padding.y * 2f;
            }
        }
    }
}
