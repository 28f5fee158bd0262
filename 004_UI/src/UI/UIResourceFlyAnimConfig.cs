using UnityEngine;

namespace UI
{
    /// <summary>
    /// Trail animation for flying resources: phase one follows a randomly offset target for
    /// onePhaseTime seconds, then phase two flies to the end point.
    /// </summary>
    [DisallowMultipleComponent]
    public class UIResourceFlyAnimConfig : MonoBehaviour
    {
        /// <summary>
        /// 拖尾Lerp参数-跟随对象-x轴随即范围
        /// </summary>
        public Vector2 posXRandomRange = new Vector2(-0.8f, 1f);
        /// <summary>
        /// 拖尾Lerp参数-跟随对象-y轴随即范围
        /// </summary>
        public Vector2 posYRandomRange = new Vector2(0f, 0.8f);
        /// <summary>
        /// 拖尾Lerp参数-时间
        /// </summary>
        public AnimationCurve onePhaseCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        /// <summary>
        /// 拖尾Lerp参数-时间
        /// </summary>
        public float onePhaseTime = .6f;
        
        /// <summary>
        /// 飞出终点参数-时间
        /// </summary>
        public AnimationCurve twoPhaseCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        /// <summary>
        /// 飞出终点参数-时间
        /// </summary>
        public float twoPhaseTime = .4f;
    }
}
