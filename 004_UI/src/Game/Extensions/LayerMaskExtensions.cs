/*
 * Treats Unity layer masks as plain bit sets: masks are merged with bitwise OR or subtracted with
 * AND-NOT, and a single layer index is tested by shifting one bit into place.
 */
using UnityEngine;

namespace Game.Extensions
{
    public static class LayerMaskExtensions
    {
        /// <summary>
        /// 移除Target中指定的LayerMask
        /// </summary>
        /// <param name="target"></param>
        /// <param name="removeLayer"></param>
        /// <returns></returns>
        public static LayerMask Remove(this LayerMask target, LayerMask removeLayer)
        {
            var removeValue = removeLayer.value;
            // Clears every bit set in removeLayer, e.g. 0b1011 minus 0b0010 gives 0b1001; the int
            // converts back to a LayerMask implicitly.
            var newValue = target.value & ~removeValue;
            return newValue;
        }
        /// <summary>
        /// 增加Target中指定的LayerMask
        /// </summary>
        /// <param name="target"></param>
        /// <param name="addLayer"></param>
        /// <returns></returns>
        public static LayerMask Add(this LayerMask target, LayerMask addLayer)
        {
            var addValue = addLayer.value;
            // OR keeps the existing bits, so adding a layer that is already present changes
            // nothing.
            var newValue = target.value | addValue;
            return newValue;
        }

        /// <summary>
        /// 判断Target中是否含有指定的Layer
        /// </summary>
        /// <param name="target">目标</param>
        /// <param name="layer">指定Layer的层级值</param>
        /// <returns>是否存在指定Layer</returns>
        public static bool Exist(this LayerMask target, int layer)
        {
            // layer is an index from 0 to 31, not a mask; C# uses only the low five bits of an int
            // shift count, so 32 wraps to layer 0.
            var checkValue = 1 << layer;
            var v = target.value;
            if ((checkValue & v) != 0)
            {
                return true;
            }

            return false;
        }
    }
}
