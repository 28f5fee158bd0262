/*
 * Renders a polyline through m_LogicPosList as UI quads, and can bend each sloped segment into a
 * quadratic curve. OnPopulateMesh colours a shared four-vertex array once, then DrawLine or
 * DrawBezierLine passes each pair of points to DrawSegment. DrawSegment maps the points through
 * m_Coordinate when one is assigned and adds a quad thickened to one side by m_LineWidth.
 * Afterwards, AddFillTriangles walks the finished vertex list to close the wedges between
 * consecutive quads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GARBEZO.UI
{
    /// <summary>
    /// 图表折线
    /// </summary>
    [ExecuteInEditMode]
    public class GARBEZOLineGraph : MaskableGraphic
    {
        #region 属性
        [SerializeField]
        private GARBEZOCoordinate m_Coordinate;
        [Range(0f, 10f)]
        [SerializeField]
        private float m_LineWidth;
        [SerializeField]
        private Color m_LineColor = new Color(0f,0f,0f,1f);
        [SerializeField]
        public List<Vector2> m_LogicPosList = new List<Vector2>();
        [SerializeField]
        private bool m_Bezier = false;
        /// <summary>
        /// This field is not serialized, so curves always use 0.1 sample points per logical unit of
        /// segment length.
        /// </summary>
        private float m_BezierSmooth = 0.1f;

        protected override void OnEnable()
        {
            base.OnEnable();
            SetVerticesDirty();
        }
        protected override void Start()
        {
            base.Start();
            SetVerticesDirty();
            SetLayoutDirty();
        }
        #endregion
        /// <summary>
        /// 绘制网格
        /// </summary>
        /// <param name="toFill"></param>
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear(); 
            // A segment needs two points, so fewer leaves the mesh empty.
            if (m_LogicPosList.Count<2)
            {
                return;
            }
            using (Utility.AcquireUIVertexArrayLength4(out UIVertex[] quadVerts))
            {
                // Colour is set only once here because DrawSegment rewrites positions alone, so
                // every quad keeps this colour.
                for (int i = 0; i < quadVerts.Length; i++)
                {
                    quadVerts[i].color = m_LineColor;
                }

                if (m_Bezier)
                {
                    DrawBezierLine(toFill, m_LogicPosList, quadVerts);
                }
                else
                {
                    DrawLine(toFill, m_LogicPosList, quadVerts);
                }
                AddFillTriangles(toFill);
            }
        }

        //填充面
        private void AddFillTriangles(VertexHelper toFill)
        {
            // Each segment adds exactly four vertices starting at index 0, so count/4 is the
            // number of quads. Each triangle joins the previous quad's offset end (4i-2) to this
            // quad's start (4i) and offset start (4i+3), filling the joint. For example, 3 quads
            // give 12 vertices and the triangles (2,4,7) and (6,8,11).
            int cutLine = Mathf.FloorToInt(toFill.currentVertCount / 4);
            for (int i = 1; i < cutLine; i++)
            {
                toFill.AddTriangle(4 * i - 2, 4 * i, 4 * i + 3);
            }
        }

        /// <summary>
        /// 画线
        /// </summary>
        /// <param name="toFill"></param>
        /// <param name="posList"></param>
        /// <param name="verts"></param>
        private void DrawLine(VertexHelper toFill, List<Vector2> posList, UIVertex[] verts)
        {
            if (posList==null)
            {
                return;
            }
            for (int i = 0; i < posList.Count-1; i++)
            {
                DrawSegment(toFill, posList[i], posList[i + 1], verts);
            }
        }

        /// <summary>
        /// 画曲折
        /// </summary>
        /// <param name="toFill"></param>
        /// <param name="posList"></param>
        /// <param name="verts"></param>
        private void DrawBezierLine(VertexHelper toFill, List<Vector2> posList, UIVertex[] verts)
        {
            if (posList==null)
            {
                return;
            }
            for (int i = 0; i < posList.Count-1; i++)
            {
                var start = posList[i];
                var end = posList[i + 1];
                // Equal x would make GetSample's slope infinite. Equal y puts the control point on
                // the line, so a curve would be straight anyway.
                if (start.x == end.x || start.y == end.y)
                {
                    DrawSegment(toFill, start, end, verts);
                }
                else
                {
                    var sample = GetSample(start, end);
                    var list = GenerateBerzierPoints(start, end, sample);
                    // The curve is emitted as short quads, so AddFillTriangles also closes the
                    // joints between them.
                    DrawLine(toFill, list, verts);
                }
            }
        }

        private void DrawSegment(VertexHelper toFill, Vector2 start, Vector2 end, UIVertex[] verts)
        {
            // Without a coordinate, logical positions are used directly as local positions.
            Vector2 realStart = m_Coordinate!=null ? m_Coordinate.ConvertLogicPos2RealPos(start) : start;
            Vector2 realEnd = m_Coordinate != null ? m_Coordinate.ConvertLogicPos2RealPos(end) : end;
            Vector2 forward = realEnd - realStart;
            verts[0].position = realStart;
            verts[1].position = realEnd;
            // The order start, end, offset end, offset start walks the quad's perimeter, and
            // AddFillTriangles relies on indices 2 and 3 being the offset corners.
            verts[2].position = GetOtherVertexPos(realEnd,forward);
            verts[3].position = GetOtherVertexPos(realStart, forward);
            toFill.AddUIVertexQuad(verts);
        }

        //求中点纵坐标便于确定贝塞尔曲线控制点
        private Vector2 GetSample(Vector2 s,Vector2 e)
        {
            float k = (e.y - s.y) / (e.x - s.x);
            float x = (s.x + e.x) * 0.5f;
            // The control point sits at the x midpoint, a quarter of the way up in y. For s (0,0)
            // and e (4,8), k is 2 and the point is (2,2), so the curve starts shallower than the
            // chord and steepens toward e.
            float y = s.y + (x - s.x) * k * 0.5f;

            return new Vector2(x, y);
        }
        private List<Vector2> GenerateBerzierPoints(Vector2 s, Vector2 e, Vector2 sample)
        {
            //计算需要进行二阶贝塞尔曲线拟合的点数
            int berzerCount = Mathf.FloorToInt((e - s).magnitude * m_BezierSmooth);
            List<Vector2> list = new List<Vector2>();
            //生成拟合的点
            list.Add(s);
            for (int i = 1; i < berzerCount; i++)
            {
                var t = 1.0f / berzerCount;
                var pX = Vector2.Lerp(s, sample, i * t);
                var uX = Vector2.Lerp(sample, e, i * t);
                // Lerping between the two lerps is de Casteljau's construction of a quadratic
                // Bézier, with sample as the control point.
                var point = Vector2.Lerp(pX, uX, i*t);
                list.Add(point);
            }
            list.Add(e);
            return list;
        }

        //根据两点位置求亦外两点位置，可以自己另算
        private Vector2 GetOtherVertexPos(Vector2 target,Vector2 line)
        {
            //这里求得是直线直接简单向量夹角
            var cosYIntercept = line.sqrMagnitude > 0f ? Mathf.Abs(line.y / line.magnitude) : 0f;
            var cos = Mathf.Sqrt(1 - cosYIntercept * cosYIntercept);
            Vector2 dir = new Vector2();
            dir.y = target.y + m_LineWidth * cos;
            // A vertical line offsets to -x, and this check avoids dividing by a zero x. A start
            // equal to the end is treated as horizontal, giving a zero-area quad.
            if (line.x == 0)
            {
                dir.x = target.x - m_LineWidth * cosYIntercept;
            }
            else if (line.y / line.x > 0f)
            {
                dir.x = target.x - m_LineWidth * cosYIntercept;
            }
            else
            {
                // This branch covers negative slopes, and horizontal lines, where cosYIntercept is
                // 0 and the x term adds nothing.
                dir.x = target.x + m_LineWidth * cosYIntercept;
            }
            return dir;
        }



    }
}
