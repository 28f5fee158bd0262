using UnityEngine.UI;

namespace GARBEZO
{
    /// <summary>
    /// A graphic that draws nothing but takes raycasts, so it blocks touches over its rect (the
    /// window manager's click shield).
    /// </summary>
    public class GARBEZOEmpty4Raycast : MaskableGraphic
    {
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }
}
