/*
 * Inspector settings for the top resource bar's number roll: a speed, a minimum and maximum
 * duration, and a DOTween ease, grouped in a serializable nested class.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace UI
{
    public class UITopResourceConfig : MonoBehaviour
    {
        public ValueTweenSettings valueTweenSettings = new ValueTweenSettings();
        
        /// <summary>
        /// Marked Serializable so Unity shows and saves these fields inside the component.
        /// </summary>
        [Serializable]
        public class ValueTweenSettings
        {
            /// <summary>
            /// 滚动速度
            /// </summary>
            public float valueChangeSpeed = 200f;
            
            /// <summary>
            /// 滚动时间最短值
            /// </summary>
            public float durationMin = .5f;
            
            /// <summary>
            /// 滚动时间最大值
            /// </summary>
            public float durationMax = 1.5f;

            /// <summary>
            /// 滚动动画缓动类型
            /// </summary>
            public Ease ease = Ease.Linear;
        }
    }
}
