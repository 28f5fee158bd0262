/*
 * Draws a radar chart as a custom UI mesh. values holds one 0–1 ratio per axis, and the axis tips
 * lie on an ellipse whose radii are half the rect's width and height, spaced 360/n degrees apart
 * and turned by angleOffset. SetValue and SetValueByIndex store values and call SetAllDirty, after
 * which Unity's UI rebuild runs OnPopulateMesh. OnPopulateMesh walks the axes once and, per axis,
 * emits quads for the optional background wedge and outline, the filled band or connecting line,
 * and the optional spokes. GetPoint supplies the positions, and GetLine, GetQuad and
 * GetQuadVertices write them as four vertices into one shared buffer.
 */
using System;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

public class RadarChart : MaskableGraphic
{
    /// <summary>
    /// 绘制方式
    /// </summary>
    public FillType fillType;
    /// <summary>
    /// 雷达图的值
    /// </summary>
    [Range(0f, 1f)]
    public float[] values;
    /// <summary>
    /// 第一个顶点偏移 需要将组件发布一下才能有效果
    /// </summary>
    [Range(0f, 360f)]
    public float angleOffset;
    /// <summary>
    /// 是否显示背景色 颜色取color
    /// </summary>
    public bool showBackground;

    private RectTransform _transform;

    protected override void Start()
    {
        _transform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// 默认包含五个值 
    /// </summary>
    /// <param name="v0"></param>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <param name="v3"></param>
    /// <param name="v4"></param>
    public void SetValue(float v0, float v1, float v2, float v3, float v4)
    {
        // Each input is clamped to 0–1 before it is stored, so 1.3 becomes 1 and -0.2 becomes 0.
        v0 = Mathf.Clamp(v0, 0f, 1f);
        v1 = Mathf.Clamp(v1, 0f, 1f);
        v2 = Mathf.Clamp(v2, 0f, 1f);
        v3 = Mathf.Clamp(v3, 0f, 1f);
        v4 = Mathf.Clamp(v4, 0f, 1f);
        // Replaces the array with exactly five entries, so the chart switches to five axes
        // whatever length values had before.
        values = new[] { v0, v1, v2, v3, v4 };
        // Marks layout, vertices and material dirty; the vertex rebuild is what calls
        // OnPopulateMesh with the new values.
        SetAllDirty();
    }
    /// <summary>
    /// 以index修改单个值
    /// </summary>
    /// <param name="index"></param>
    /// <param name="value"></param>
    public void SetValueByIndex(int index, float value)
    {
        // The index must lie within the current array. The value is stored as given, and the
        // number of axes stays the same.
        values[index] = value;
        SetAllDirty();
    }
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        // Half the rect size serves as the x and y radii, so a 200×100 rect gives a 100×50 ellipse
        // around the local origin.
        var size = GetComponent<RectTransform>().rect.size / 2;

        vh.Clear();

        // One four-vertex buffer serves the whole pass. Each helper below overwrites it, and
        // AddUIVertexQuad reads it straight away, so every fill-then-add pair must stay together.
        using (Utility.AcquireUIVertexArrayLength4(out var verts))
        {
            // With an empty array the loop does not run, and the mesh is left empty.
            var vCount = values.Length;
            for (int i = 0; i < vCount; i++)
            {

                // Scales the axis tip by its ratio: a tip at (100,0) with value 0.6 gives (60,0).
                var pos = GetPoint(size, i) * values[i];
                // When isFill is true, the inner edge collapses to the centre and the Fill quad
                // becomes a wedge. Otherwise the inner edge sits at fillPercent of the point, for
                // example (60,0)·0.8 = (48,0), so only the outer 20% band is filled.
                var center = isFill ? Vector2.zero : pos * fillPercent;

                // The last axis links back to axis 0, which closes the shape.
                var next = i + 1 >= vCount ? GetPoint(size, 0) * values[0] : GetPoint(size, i + 1) * values[i + 1];
                var nextCenter = isFill ? Vector2.zero : next * fillPercent;

                // The background wedge uses the unscaled tips with two vertices at the centre, so
                // the quad has the shape of a triangle. GetPoint(size, i + 1) needs no wrap,
                // because index n gives 360 + angleOffset degrees, the same point as index 0.
                if (showBackground)
                {
                    //绘制背景
                    GetQuadVertices(verts, new Vector2[] { GetPoint(size, i), Vector2.zero, Vector2.zero, GetPoint(size, i + 1) }, backgroundColor);
                    vh.AddUIVertexQuad(verts);
                }

                // The outline joins the unscaled tips and uses the split-line colour and width
                // through the short GetLine overload.
                if (showOutline)
                {
                    //绘制外轮廓
                    GetLine(verts, GetPoint(size, i), GetPoint(size, (i + 1) % vCount));
                    vh.AddUIVertexQuad(verts);
                }

                // fillType, not isFill, chooses between band and line; any value other than Fill
                // or Line throws.
                switch (fillType)
                {
                    case FillType.Fill:
                        //绘制四边形
                        GetQuad(verts, pos, center, nextCenter, next);
                        vh.AddUIVertexQuad(verts);
                        break;
                    case FillType.Line:
                        //绘制连接线
                        GetLine(verts, pos, next, color, lineWidth);
                        vh.AddUIVertexQuad(verts);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                if (showSplitLine)
                {
                    //绘制分割线
                    if (i != 0)
                    {
                        // Spokes reach splitLineLength of the full radius whatever the values are.
                        GetLine(verts, Vector2.zero, (GetPoint(size, i) * splitLineLength));
                        vh.AddUIVertexQuad(verts);
                    }
                    if (i + 1 == vCount)
                    {
                        GetLine(verts, Vector2.zero, (GetPoint(size, 0) * splitLineLength));
                        vh.AddUIVertexQuad(verts);
                    }
                }
            }
        }
    }


    /// <summary>
    /// 绘制线条
    /// </summary>
    /// <param name="verts"></param>
    /// <param name="start"></param>
    /// <param name="end"></param>
    private void GetLine(UIVertex[] verts, Vector2 start, Vector2 end)
    {
        GetLine(verts, start, end, splitLineColor, splitLineWidth);
    }
    private static void GetLine(UIVertex[] verts, Vector2 start, Vector2 end, Color color, float width)
    {
        var lineVec = end - start;
        // (1, -dx/dy) is perpendicular to (dx, dy) because their dot product is dx - dx = 0.
        // Horizontal lines (dy = 0) take (0,1) instead, which avoids dividing by zero. A vertical
        // line from (0,0) to (0,10) gives (1,0).
        var offverVec = lineVec.y == 0 ? new Vector2(0, 1) : new Vector2(1, -lineVec.x / lineVec.y);
        offverVec.Normalize();
        // Half the width goes to each side, so a width of 0.5 puts the edges 0.25 either side of
        // the centre line.
        offverVec *= width / 2;

        // Corners run around the rectangle: both ends on one side, then both ends on the other
        // side in reverse.
        var vertPos = new[]
        {
            start + offverVec,
            end + offverVec,
            end - offverVec,
            start - offverVec,
        };

        for (int i = 0; i < 4; i++)
        {
            var vert = UIVertex.simpleVert;
            vert.color = color;
            vert.position = vertPos[i];
            vert.uv0 = DefaultUV[i];
            verts[i] = vert;
        }
    }

    /// <summary>
    /// Because this is an expression-bodied property, every access allocates a new four-element
    /// array.
    /// </summary>
    private static Vector2[] DefaultUV => new[]
    {
            new Vector2(0f,0f), new Vector2(0f, 1f),new Vector2(1f, 0f), new Vector2(1f, 1f),
    };

    private Vector2 GetPoint(Vector2 size, int i)
    {
        var valueLength = values.Length;
        // Axis i sits at 360/n·i degrees plus angleOffset, measured from +x. With five values and
        // no offset, axis 1 is at 72°, giving (0.309·size.x, 0.951·size.y).
        var angle = (360f / valueLength) * i + angleOffset;
        var sin = Mathf.Sin((angle) * Mathf.Deg2Rad);
        var cos = Mathf.Cos((angle) * Mathf.Deg2Rad);
        return new Vector2(size.x * cos, size.y * sin);
    }

    /// <summary>
    /// params lets the Fill call pass pos, center, nextCenter and next in order around the band;
    /// all four vertices take the graphic's color.
    /// </summary>
    private void GetQuad(UIVertex[] verts, params Vector2[] vertPos)
    {
        var vert1 = UIVertex.simpleVert;
        vert1.position = vertPos[0];
        vert1.color = color;
        vert1.uv0 = new Vector2(0, 0);
        verts[0] = vert1;
        var vert2 = UIVertex.simpleVert;
        vert2.position = vertPos[1];
        vert2.color = color;
        vert2.uv0 = new Vector2(0, 1);
        verts[1] = vert2;
        var vert3 = UIVertex.simpleVert;
        vert3.position = vertPos[2];
        vert3.color = color;
        vert3.uv0 = new Vector2(1, 0);
        verts[2] = vert3;
        var vert4 = UIVertex.simpleVert;
        vert4.position = vertPos[3];
        vert4.color = color;
        vert4.uv0 = new Vector2(1, 1);
        verts[3] = vert4;

    }
    /// <summary>
    /// Same layout as GetQuad, but the colour comes from the caller; only the background uses it.
    /// </summary>
    private static void GetQuadVertices(UIVertex[] verts, Vector2[] positions, Color color)
    {
        var vert1 = UIVertex.simpleVert;
        vert1.position = positions[0];
        vert1.color = color;
        vert1.uv0 = new Vector2(0, 0);
        verts[0] = vert1;
        var vert2 = UIVertex.simpleVert;
        vert2.position = positions[1];
        vert2.color = color;
        vert2.uv0 = new Vector2(0, 1);
        verts[1] = vert2;
        var vert3 = UIVertex.simpleVert;
        vert3.position = positions[2];
        vert3.color = color;
        vert3.uv0 = new Vector2(1, 0);
        verts[2] = vert3;
        var vert4 = UIVertex.simpleVert;
        vert4.position = positions[3];
        vert4.color = color;
        vert4.uv0 = new Vector2(1, 1);
        verts[3] = vert4;
    }

    /// <summary>
    /// 默认显示方式 
    /// Fill，网状图。
    /// Line，多边形连线。
    /// </summary>
    public bool isFill = true;
    /// <summary>
    /// 填充物宽度
    /// </summary>
    public float lineWidth = 1f;
    /// <summary>
    /// 雷达图中心内部扣除比例
    /// </summary>
    [Range(0f, 0.99f)]
    public float fillPercent = 0.8f;
    /// <summary>
    /// 背景颜色
    /// </summary>
    public Color backgroundColor = Color.black;
    /// <summary>
    /// 显示轮廓
    /// </summary>
    public bool showOutline = true;
    /// <summary>
    /// 显示分割线
    /// </summary>
    public bool showSplitLine = true;
    /// <summary>
    /// 分割线颜色
    /// </summary>
    public Color splitLineColor = Color.white;
    /// <summary>
    /// 分割线宽度
    /// </summary>
    public float splitLineWidth = .5f;
    /// <summary>
    /// 分割线长度
    /// </summary>
    [Range(0f, 1f)]
    public float splitLineLength = .8f;
}
