/*
 * Draws an area outline as one LineRenderer child per rectangle under this transform.
 */
using EasyBuildSystem.Features.Scripts.Extensions;
using UnityEngine;

namespace EasyBuildSystem.Features{
    /// <summary>
    /// 区域线的绘制工具
    /// </summary>
    public class BuildAreaLineTools : MonoBehaviour
    {
        public void Reset()
        {
            transform.CreateAndRefreshChildren(0);
        }
        public void DrawRect(Vector3 startPos, System.Collections.Generic.List<BuildAreaRectData> rectDatas,Vector2 perSize)
        {
            transform.position = startPos;
            // Child i draws rectDatas[i], so every child needs a LineRenderer; StartPos cells are
            // scaled by perSize into local x and z, so StartPos (2, 3) with perSize (0.5, 0.5)
            // sits at (1, 0, 1.5).
            transform.CreateAndRefreshChildren(rectDatas.Count);


            for (int i = 0; i < rectDatas.Count; i++)
            {
                var rectData = rectDatas[i];

                var child = transform.GetChild(i);
                var lineRenderer = child.GetComponent<LineRenderer>();

                child.transform.localPosition = new Vector3(rectData.StartPos.x * perSize.x, 0 , rectData.StartPos.y * perSize.y);


                lineRenderer.DrawLineRenderer(rectData.Size, perSize);
            }
        }
    }
}
