/*
 * A Graphic that fills its parent and draws nothing. Start stretches its anchors with zero offsets
 * and moves it first among its siblings, so it renders behind them. OnPopulateMesh emits an empty
 * mesh and material returns null.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GARBEZO.UI
{
    [RequireComponent(typeof(CanvasRenderer))]
    public class TFWUIMaskLayer : Graphic
    {
        protected override void Start()
        {
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.offsetMax = Vector2.zero;
            rectTransform.SetAsFirstSibling();
        }

        /// <summary>
        /// 重写OnPopulateMesh，并且代码留空，这样在步骤中不添加网格定点漆UV数据
        /// 这样就不会对现有渲染的内容进行任何影响
        /// </summary>
        /// <param name="vh"></param>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
        
        /// <summary>
        /// 重写 material，为了避免系统默认给的material和实际最终generate使用的
        /// m_workerMaterial和m_renderMaterialList不符
        /// </summary>
        public override Material material => null;
    }
}
