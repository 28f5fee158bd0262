/*
 * Fades a CanvasGroup's alpha linearly between from and to as the tween factor moves. For example,
 * 0 to 1 at factor 0.25 gives 0.25. The group is the serialized one or, when that is unset, this
 * object's CanvasGroup, looked up lazily. With no group, every method returns without acting.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Tween
{
    public class TweenAlpha : UITweener
    {
        [Range(0f, 1f)]
        public float from;
        [Range(0f, 1f)]
        public float to;

        [SerializeField]
        private CanvasGroup canvasGroup;


        public CanvasGroup AlphaGroup
        {
            get
            {
                if (canvasGroup == null)
                {
                    canvasGroup = GetComponent<CanvasGroup>();
                }
                return canvasGroup;
            }
        }
        
        protected override void OnUpdate(float factor, bool isFinished)
        {
            if (AlphaGroup == null) return;
            
            float alpha = Mathf.Lerp(from, to, factor);
            AlphaGroup.alpha = alpha;
        }

        [ContextMenu("Quick Set Current In From")]
        public override void SetCurrentValueToStart()
        {
            if (AlphaGroup == null)
                return;
            
            // Copies the live alpha so the editor menu can capture start and end states.
            from = AlphaGroup.alpha;
        }

        [ContextMenu("Quick Set Current In To")]
        public override void SetCurrentValueToEnd()
        {
            if (AlphaGroup == null)
                return;
            
            to = AlphaGroup.alpha;
        }
    }
}
