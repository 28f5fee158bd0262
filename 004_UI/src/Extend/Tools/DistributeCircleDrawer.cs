/*
 * When the object is selected in the editor, draws the big circle at its position and each small
 * circle placed by GatheringCircleConfig's golden-angle layout, offset from that position, using
 * the three fields as inputs.
 */
using DebugUtility;
using GameCommon.Pool;
using UnityEngine;

namespace Extend.Tools
{
    public class DistributeCircleDrawer : MonoBehaviour
    {
        public int num = 15;  //固定为15个
        public float bigRadius = 20f;
        public float smallRadius = 3f;
    
        private void OnDrawGizmosSelected()
        {
            DrawUtility.G.DrawCircle(transform.position, bigRadius);
        
            // The pooled list is returned when the method exits.
            using var _ = ListPool<Vector3>.Get(out var centers);
            GatheringCircleConfig.GoldenSectionDistributeCircle(bigRadius, smallRadius, num, centers);
            foreach (var origin in centers)
            {
                var center = transform.position + origin;
                DrawUtility.G.DrawCircle(center, smallRadius);
            }
        }
    }
}
