/*
 * A Slider that raises simple UnityEvents for drag, select, pointer down and pointer up, and can
 * animate value changes with DOTween. With Tween on, assigning value starts a tween that calls Set
 * on each step, so onValueChanged fires for every intermediate value. Reading value straight after
 * the assignment still gives the old value.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GARBEZO.UI
{
    public class GARBEZOSlider : Slider
    {
        public UnityEvent onDrag = new UnityEvent();  
        public UnityEvent onSelect = new UnityEvent();  
        public UnityEvent onPointerDown = new UnityEvent();  
        public UnityEvent onPointerUp = new UnityEvent();
        /// <summary>
        /// True between pointer down and pointer up on this slider.
        /// </summary>
        public bool isDrag = false;
        public bool Tween = false;
        /// <summary>
        /// The tween in progress, if any. A new assignment kills it so that two tweens never write
        /// m_Value at once.
        /// </summary>
        private Tweener TweenHandler = null;
        [Range(0f,1f)]
        public float TweenTime = 0.3f;
        public override float value
        {
            get
            {
                // With wholeNumbers on, a stored value of 2.6 reads as 3.
                if (wholeNumbers)
                {
                    return Mathf.Round(m_Value);
                }
                return m_Value;
            }
            set
            {
                if (Tween)
                {
                    if (TweenHandler?.IsPlaying()==true)
                    {
                        TweenHandler.Kill();
                    }

                    // The tween starts from the current m_Value. For example, setting 1 while at 0
                    // with TweenTime 0.3 passes through the values in between, and Set clamps each
                    // one.
                    TweenHandler = DOTween.To(() => m_Value, x => Set(x), value, TweenTime);
                }
                else
                {
                    Set(value);
                }
            }
        }
        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            onDrag?.Invoke();
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            onSelect?.Invoke();
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            isDrag = true;
            base.OnPointerDown(eventData);
            onPointerDown?.Invoke();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            isDrag = false;
            base.OnPointerUp(eventData);
            onPointerUp?.Invoke();
        }
    }
}
