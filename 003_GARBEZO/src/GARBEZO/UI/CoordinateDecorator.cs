/*
 * Keeps a RectTransform at a logical point of a GARBEZOCoordinate. The point is stored in
 * m_LogicPos, the coordinate converts it to a real position, and that position is written to
 * localPosition. Init runs on Start and on OnEnable: it finds the RectTransform and the Graphic on
 * this object and, when autoBind is set, binds the parent's coordinate. Decorate is registered as
 * a dirty-vertices callback on both the coordinate and the Graphic, so a change to either one
 * re-applies the position. OnDestroy unregisters both callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GARBEZO.UI
{
    /// <summary>
    /// UI自动在坐标系上对齐的装饰节点
    /// 这是一种DOD思路，与MVC中的装饰者设计模式类似
    /// 让自己的主题和数据，通过能力叠加的方式绑定
    /// 从而实现对象能力的动态绑定和切换
    /// </summary>
    [ExecuteInEditMode]
    public class CoordinateDecorator : MonoBehaviour
    {
        /// <summary>
        /// When true, Init binds the GARBEZOCoordinate found on the parent transform. When false, a
        /// caller must call BindCoordinate itself before any position is applied.
        /// </summary>
        public bool autoBind = true;

        private GARBEZOCoordinate m_BindCoordinate = null;
        private RectTransform m_RectTransform = null;
        private Graphic m_BindGraphic = null;

        [SerializeField]
        private Vector2 m_LogicPos = Vector2.zero;

        /// <summary>
        /// The setter repositions at once through Decorate, so callers do not need a separate
        /// refresh after changing the point.
        /// </summary>
        public Vector2 LogicPos {
            get => m_LogicPos;
            set {
                m_LogicPos = value;
                Decorate();
            }
        }

        private void Init()
        {
            m_RectTransform = gameObject.GetComponent<RectTransform>();
            BindGraphic();
            if (autoBind)
            {
                // Auto-binding requires a parent. Without a parent GARBEZOCoordinate nothing is
                // bound, and Decorate does nothing.
                BindCoordinate(transform.parent.GetComponent<GARBEZOCoordinate>());
            }
        }

        private void Start()
        {
            Init();
        }

        private void OnEnable()
        {
            Init();
        }

        private void OnDestroy()
        {
            UnbindCoordinate();
            UnbindGraphic();
            m_RectTransform = null;
        }

        /// <summary>
        /// 这个方法是可执行脚本下的编辑下才运行的
        /// </summary>
        private void OnValidate()
        {
            Decorate();
        }

        /// <summary>
        /// With no bound coordinate this returns early and the stored logic point waits until a
        /// coordinate is bound. z is forced to 0, so only x and y come from the coordinate.
        /// </summary>
        private void SetRealPos()
        {
            if (m_BindCoordinate == null)
            {
                return;
            }
            Vector2 realPos = m_BindCoordinate.ConvertLogicPos2RealPos(m_LogicPos);
            m_RectTransform.localPosition = new Vector3(realPos.x, realPos.y, 0);
        }

        public void BindCoordinate(GARBEZOCoordinate coordinate)
        {
            if (coordinate == null)
            {
                return;
            }
            m_BindCoordinate = coordinate;
            // Passing Decorate as the callback means any later dirty-vertices change on the
            // coordinate repositions this node.
            m_BindCoordinate.RegisterDirtyVerticesCallback(Decorate);
        }

        public void UnbindCoordinate()
        {
            if (m_BindCoordinate == null)
            {
                return;
            }
            m_BindCoordinate.UnregisterDirtyVerticesCallback(Decorate);
            m_BindCoordinate = null;
        }

        public void BindGraphic()
        {
            // The Graphic is optional; if none is on this object, only the coordinate drives
            // repositioning.
            m_BindGraphic = gameObject.GetComponent<Graphic>();
            if (m_BindGraphic != null)
            {
                m_BindGraphic.RegisterDirtyVerticesCallback(Decorate);
            }
        }

        public void UnbindGraphic()
        {
            if (m_BindGraphic == null)
            {
                return;
            }
            m_BindGraphic.UnregisterDirtyVerticesCallback(Decorate);
            m_BindGraphic = null;
        }

        public virtual void Decorate()
        {
            SetRealPos();
        }
    }
}
