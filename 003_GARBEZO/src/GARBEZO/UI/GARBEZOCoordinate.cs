/*
 * Draws a pair of axes as one UI mesh: a horizontal and a vertical bar meeting at m_OriginOffset,
 * evenly spaced tick marks on each, and a triangular arrowhead at each far end. On every vertex
 * rebuild, OnPopulateMesh clears the VertexHelper and calls the six Draw methods in turn, and each
 * appends geometry in local space shifted by m_OriginOffset. ConvertLogicPos2RealPos maps data
 * values into that same space from the axis ranges and lengths, so other graphics can plot points
 * that line up with these axes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GARBEZO.UI
{
    [ExecuteInEditMode]
    public class GARBEZOCoordinate : MaskableGraphic
    {
        #region 属性
        [SerializeField]
        private Color m_XColor = new Color(0f,0f,0f,1f);
        [SerializeField]
        private Color m_YColor = new Color(0f,0f,0f,1f);
        //轴线粗细
        [SerializeField]
        private float m_lineRadius = 1f;
        //刻度线(横轴为竖向的线，纵轴为横向的线)(X轴的线数)
        [SerializeField]
        private int m_XCut = 0;
        /// <summary>
        /// The Cut fields count ticks rather than set their spacing: n ticks split the axis into
        /// n+1 equal gaps, and zero or less draws none.
        /// </summary>
        [SerializeField]
        private int m_YCut = 0;
        //刻度线长度
        [SerializeField]
        private float m_CutLength = 5f;
        //坐标偏移，坐标轴转换为图片的时候使用
        [SerializeField]
        private Vector2 m_OriginOffset = Vector2.zero;
        //X轴长和y轴长
        [SerializeField]
        private float m_XLength;
        /// <summary>
        /// Lengths are in local units. A length of zero or less skips that axis bar and its ticks.
        /// </summary>
        [SerializeField]
        private float m_YLength;
        //箭头长度
        [SerializeField]
        private float m_ArrowLength;
        //逻辑轴坐标数据
        [SerializeField]
        public Vector2 m_XAxisVal = Vector2.zero;
        /// <summary>
        /// Each AxisVal pair holds the logical value at the origin in x and the logical value at
        /// the axis end in y, and the two must differ because the conversion divides by their
        /// difference.
        /// </summary>
        [SerializeField]
        public Vector2 m_YAxisVal = Vector2.zero;

        #endregion
        protected override void OnEnable()
        {
            base.OnEnable();
            // Marking vertices dirty makes Unity call OnPopulateMesh on the next canvas rebuild,
            // so re-enabling redraws from the current fields.
            SetVerticesDirty();
        }

        protected override void Start()
        {
            base.Start();
            SetVerticesDirty();
            SetLayoutDirty();
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            // Every Draw method appends, so without this Clear a rebuild would stack new geometry
            // on the old.
            toFill.Clear();
            DrawXAxis(toFill);
            DrawYAxis(toFill);
            DrawXCut(toFill);
            DrawYCut(toFill);
            DrawXArrow(toFill);
            DrawYArrow(toFill);
        }

        #region 画坐标轴线及箭头
        //画横轴
        private void DrawXAxis(VertexHelper toFill)
        {
            if (m_XLength<=0)
            {
                return;
            }
            // The bar spans y from 0 to 2*m_lineRadius, so it sits on the origin line rather than
            // centred on it. With m_lineRadius 1 and m_XLength 100, the corners are (0,0),
            // (100,0), (100,2) and (0,2) plus the offset.
            using (Utility.AcquireUIVertexArrayLength4(out UIVertex[] quadVerts))
            {
                quadVerts[0].position = new Vector2(0, 0) + m_OriginOffset;
                quadVerts[1].position = new Vector2(m_XLength, 0) + m_OriginOffset;
                quadVerts[2].position = new Vector2(m_XLength, 2 * m_lineRadius) + m_OriginOffset;
                quadVerts[3].position = new Vector2(0, 2 * m_lineRadius) + m_OriginOffset;
                quadVerts[0].color = m_XColor;
                quadVerts[1].color = m_XColor;
                quadVerts[2].color = m_XColor;
                quadVerts[3].color = m_XColor;
                toFill.AddUIVertexQuad(quadVerts);
            }
        }
        //画纵轴
        private void DrawYAxis(VertexHelper toFill)
        {
            if (m_YLength<=0)
            {
                return;
            }
            // The vertical bar spans x from 0 to 2*m_lineRadius, so the two bars overlap in a
            // square of that side at the origin.
            using (Utility.AcquireUIVertexArrayLength4(out UIVertex[] quadVerts))
            {
                quadVerts[0].position = new Vector2(0f, 0f) + m_OriginOffset;
                quadVerts[1].position = new Vector2(0, m_YLength) + m_OriginOffset;
                quadVerts[2].position = new Vector2(2 * m_lineRadius, m_YLength) + m_OriginOffset;
                quadVerts[3].position = new Vector2(2 * m_lineRadius, 0) + m_OriginOffset;
                quadVerts[0].color = m_YColor;
                quadVerts[1].color = m_YColor;
                quadVerts[2].color = m_YColor;
                quadVerts[3].color = m_YColor;
                toFill.AddUIVertexQuad(quadVerts);
            }
        }
        //X轴刻度线
        private void DrawXCut(VertexHelper toFill)
        {
            if (m_XLength<=0 || m_XCut<=0)
            {
                return;
            }
            // Dividing by m_XCut+1 leaves no tick at the origin or at the axis end. For example,
            // m_XLength 100 with m_XCut 4 gives a spacing of 20 and ticks at 20, 40, 60 and 80.
            float XEveryLength = m_XLength / (m_XCut + 1);
            using (Utility.AcquireUIVertexArrayLength4(out UIVertex[] quadVerts))
            {
                for (int i = 1; i <= m_XCut; i++)
                {
                    // Each tick is 2*m_lineRadius wide, centred on its x, and rises m_CutLength
                    // from the baseline. One array is rewritten for each tick because the previous
                    // AddUIVertexQuad call has already added its four vertices.
                    quadVerts[0].position = new Vector2(XEveryLength * i -m_lineRadius, 0f) + m_OriginOffset;
                    quadVerts[1].position = new Vector2(XEveryLength * i + m_lineRadius, 0) + m_OriginOffset;
                    quadVerts[2].position = new Vector2(XEveryLength * i + m_lineRadius, m_CutLength) + m_OriginOffset;
                    quadVerts[3].position = new Vector2(XEveryLength * i - m_lineRadius, m_CutLength) + m_OriginOffset;
                    quadVerts[0].color = m_XColor;
                    quadVerts[1].color = m_XColor;
                    quadVerts[2].color = m_XColor;
                    quadVerts[3].color = m_XColor;
                    toFill.AddUIVertexQuad(quadVerts);
                }
            }
        }
        //Y轴刻度线
        private void DrawYCut(VertexHelper toFill)
        {
            if (m_YLength<=0 || m_YCut <= 0)
            {
                return;
            }
            // Spacing follows the same rule as the X ticks. Each Y tick is a horizontal bar from x
            // 0 to m_CutLength, 2*m_lineRadius tall and centred on its y.
            float YEveryLength = m_YLength / (m_YCut + 1);
            using (Utility.AcquireUIVertexArrayLength4(out UIVertex[] quadVerts))
            {
                for (int i = 1; i <= m_YCut; i++)
                {
                    quadVerts[0].position = new Vector2(0f, YEveryLength * i - m_lineRadius) + m_OriginOffset;
                    quadVerts[1].position = new Vector2(m_CutLength, YEveryLength * i - m_lineRadius) + m_OriginOffset;
                    quadVerts[2].position = new Vector2(m_CutLength, YEveryLength * i + m_lineRadius) + m_OriginOffset;
                    quadVerts[3].position = new Vector2(0, YEveryLength * i + m_lineRadius) + m_OriginOffset;
                    quadVerts[0].color = m_YColor;
                    quadVerts[1].color = m_YColor;
                    quadVerts[2].color = m_YColor;
                    quadVerts[3].color = m_YColor;
                    toFill.AddUIVertexQuad(quadVerts);
                }
            }
        }
        //X轴箭头
        private void DrawXArrow(VertexHelper toFill)
        {
            if (m_ArrowLength<=0)
            {
                return;
            }
            // AddTriangle takes absolute indices into the helper's vertex list. The count taken
            // before the three AddVert calls is therefore this arrowhead's first index, and fixed
            // indices would join the axis quads' vertices instead.
            var start = toFill.currentVertCount;
            // 1.73 approximates the square root of 3, so with a half-base of m_ArrowLength the
            // triangle is close to equilateral. An m_ArrowLength of 5 gives a base of 10 and a tip
            // 8.65 past the axis end.
            var lengthX = m_ArrowLength * 1.73f;
            using (Utility.AcquireUIVertexArrayLength4(out UIVertex[] quadVerts))
            {
                // The base is centred on y = m_lineRadius, the middle of the bar, and only three
                // of the four array slots are used.
                quadVerts[0].position = new Vector2(m_XLength, m_ArrowLength + m_lineRadius) + m_OriginOffset;
                quadVerts[1].position = new Vector2(m_XLength + lengthX, m_lineRadius) + m_OriginOffset;
                quadVerts[2].position = new Vector2(m_XLength, -m_ArrowLength + m_lineRadius) + m_OriginOffset;
                quadVerts[0].color = m_XColor;
                quadVerts[1].color = m_XColor;
                quadVerts[2].color = m_XColor;
                toFill.AddVert(quadVerts[0]);
                toFill.AddVert(quadVerts[1]);
                toFill.AddVert(quadVerts[2]);
                toFill.AddTriangle(start, start + 1, start + 2);
            }
        }
        //Y轴箭头
        private void DrawYArrow(VertexHelper toFill)
        {
            if (m_ArrowLength <= 0)
            {
                return;
            }
            var start = toFill.currentVertCount;
            var lengthY = m_ArrowLength * 1.73f;
            using (Utility.AcquireUIVertexArrayLength4(out UIVertex[] quadVerts))
            {
                // This mirrors the X arrowhead: the base is centred on x = m_lineRadius at the top
                // of the vertical bar, and the tip is lengthY above it.
                quadVerts[0].position = new Vector2(-m_ArrowLength + m_lineRadius, m_YLength) + m_OriginOffset;
                quadVerts[1].position = new Vector2(m_lineRadius, m_YLength + lengthY) + m_OriginOffset;
                quadVerts[2].position = new Vector2(m_ArrowLength + m_lineRadius, m_YLength) + m_OriginOffset;
                quadVerts[0].color = m_YColor;
                quadVerts[1].color = m_YColor;
                quadVerts[2].color = m_YColor;
                toFill.AddVert(quadVerts[0]);
                toFill.AddVert(quadVerts[1]);
                toFill.AddVert(quadVerts[2]);
                toFill.AddTriangle(start, start + 1, start + 2);
            }
        }
        #endregion

        #region 逻辑位置转换为真实位置

        /// <summary>
        /// The fraction along the logical range is scaled by the axis length and then shifted by
        /// the offset. With m_XAxisVal (0,10), m_XLength 200 and no offset, logical x 2.5 lands at
        /// 50. Values outside the range are not clamped and fall past the axis.
        /// </summary>
        public Vector2 ConvertLogicPos2RealPos(Vector2 logicPos)
        {
            float xVal = (logicPos.x - m_XAxisVal.x) / (m_XAxisVal.y - m_XAxisVal.x)*m_XLength;
            float yVal = (logicPos.y - m_YAxisVal.x) / (m_YAxisVal.y - m_YAxisVal.x) * m_YLength;
            return new Vector2(xVal, yVal) + m_OriginOffset;
        }


        #endregion
    }
}
