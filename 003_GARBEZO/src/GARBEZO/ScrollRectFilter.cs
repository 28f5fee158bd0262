/*
 * Decides, for pointer events relayed by an EventTriggerListener, whether a drag belongs to this
 * scroll area or to an outer one, and gates clicks. At BeginDrag it compares the drag direction
 * with the allowed axis and stores the result in mBPost. mBPost then routes that gesture's Drag
 * and EndDrag either to root's drag handlers (plus an optional Slider) or up the mParent chain.
 * The top of the chain falls back to the listener's own drag callbacks. PointerDown resets the
 * lock and records the time used to gate PointerClick.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GARBEZO
{
    public class ScrollRectFilter : MonoBehaviour
    {
        /// <summary>
        /// Filled with this GameObject when unset. The handlers are looked up from it once in
        /// Awake, so changing root afterwards has no effect.
        /// </summary>
        public GameObject root;

        /// <summary>
        /// 水平和垂直都可用的时候，请设置true或false明确指定
        /// </summary>
        [FormerlySerializedAs("m_bVertical")] public bool bVertical;

        // interfaces
        private Slider mSlider;
        /// <summary>
        /// Each handler is the first component on root implementing that interface. It may be null,
        /// which is why every call uses ?..
        /// </summary>
        private IBeginDragHandler mBeginDragHandler;
        private IEndDragHandler mEndDragHandler;
        private IDragHandler mDragHandler;
    
        // parent
        [SerializeReference] private ScrollRectFilter mParent = null;
        /// <summary>
        /// Maximum seconds, in scaled Time.time, from PointerDown to PointerClick. With 1, a down
        /// at 3.0 and a click at 3.7 fires, while a click at 4.2 does not.
        /// </summary>
        [FormerlySerializedAs("m_fClickableTime")] public float fClickableTime = 1f;

        // runtime
        private bool mBLocked = false, mBPost = false;
        private float mFPointDownTime = 0f;
        private bool mBDraggingSlider = false;
        /// <summary>
        /// Set only from a ScrollRect in OnEnable; without one it stays false.
        /// </summary>
        private bool mBHorizontal = false;
        
        private void Awake()
        {
            if (root == null)
            {
                root = gameObject;
            }

            mBeginDragHandler = root.GetComponent<IBeginDragHandler>();
            mEndDragHandler = root.GetComponent<IEndDragHandler>();
            mDragHandler = root.GetComponent<IDragHandler>();
            mSlider = root.GetComponent<Slider>();
        }

        private void OnEnable()
        {
            // A ScrollRect on this object overwrites the inspector value of bVertical on every
            // enable. An explicit setting therefore lasts only where no ScrollRect is present.
            if(TryGetComponent<ScrollRect>(out ScrollRect _scrollRect))
            {
                bVertical = _scrollRect.vertical;
                mBHorizontal = _scrollRect.horizontal;
            }
        }

        /// <summary>
        /// kListener supplies the fallback callbacks used where no parent exists. interactable only
        /// affects clicks.
        /// </summary>
        public void FilterEvent(UnityEngine.EventSystems.EventTriggerType eType ,EventTriggerListener kListener,  PointerEventData eventData, bool interactable = true)
        {
            switch (eType)
            {
                case UnityEngine.EventSystems.EventTriggerType.PointerDown: //点击
                    mBLocked = false;
                    mFPointDownTime = Time.time;
                    break;
                
                case UnityEngine.EventSystems.EventTriggerType.PointerClick: //会有套壳的情况，点击事件需要统一处理
                    // mBLocked is set at BeginDrag, so any drag begun after the press suppresses
                    // the click.
                    if ((mBLocked == false && Time.time - mFPointDownTime < fClickableTime) && interactable)
                    {
                        kListener.onClick.Invoke(kListener.gameObject, eventData);
                    }
                    break;
                
                case UnityEngine.EventSystems.EventTriggerType.BeginDrag: // 拖动开始
                    // Only magnitudes are compared below, so the sign of the difference does not
                    // matter.
                    Vector2 _deltaXY = eventData.pressPosition - eventData.position; // press与drag前的position比较
                    mBLocked = true;
                    if (bVertical && mBHorizontal)
                    {
                        mBPost = true;
                    }
                    else
                    {
                        // With both axes enabled the drag is always kept. Otherwise, in vertical
                        // mode a delta of (3, 20) is kept here and (30, 5) is passed up.
                        // Horizontal mode is the mirror case. Equal magnitudes are passed up in
                        // both modes.
                        mBPost = bVertical ? Mathf.Abs(_deltaXY.x) < Mathf.Abs(_deltaXY.y) : Mathf.Abs(_deltaXY.x) > Mathf.Abs(_deltaXY.y);
                    }

                    if (mBPost)
                    {
                        if (mSlider)
                        {
                            RectTransform _sliderRect = mSlider.transform as RectTransform;
                            // Slider dragging is enabled only if the pointer lies within the
                            // rectangle GetWorldRect returns for the slider's RectTransform.
                            if(_sliderRect != null && _sliderRect.GetWorldRect().Contains(eventData.position))
                            {
                                mBDraggingSlider = true;
                            }
                        }
                        mBeginDragHandler?.OnBeginDrag(eventData);
                    }
                    else
                    {
                        if (mParent != null)
                        {
                            // The parent re-decides with its own axis and sets its own mBPost,
                            // which then routes its later Drag and EndDrag. The same kListener
                            // travels up, so the topmost rejecting filter invokes the listener's
                            // callbacks.
                            mParent.FilterEvent(eType, kListener, eventData, interactable);
                        }
                        else
                        {
                            kListener.onBeginDrag.Invoke(kListener.gameObject, eventData);
                        }
                    }
                    break;
                
                case UnityEngine.EventSystems.EventTriggerType.Drag: //拖动
                    // Uses the decision from the most recent BeginDrag, since Drag does not
                    // re-evaluate direction.
                    if (mBPost)
                    {
                        if (mSlider && mBDraggingSlider)
                        {
                            mSlider.OnDrag(eventData); //开始拖动   
                        }
                        mDragHandler?.OnDrag(eventData);
                    }
                    else
                    {
                        if (mParent != null)
                        {
                            mParent.FilterEvent(eType, kListener, eventData, interactable);
                        }
                        else
                        {
                            kListener.onDrag.Invoke(kListener.gameObject, eventData);
                        }
                    }
                    break;
                
                case UnityEngine.EventSystems.EventTriggerType.EndDrag:
                    if (mBPost)
                    {
                        mEndDragHandler?.OnEndDrag(eventData);
                        // Cleared on the handled path; the slider flag is only ever set on that
                        // path.
                        mBDraggingSlider = false;
                    }
                    else
                    {
                        if (mParent != null)
                        {
                            mParent.FilterEvent(eType, kListener, eventData, interactable);
                        }
                        else
                        {
                            kListener.onEndDrag.Invoke(kListener.gameObject, eventData);
                        }                    
                    }
                    break;
                
                case UnityEngine.EventSystems.EventTriggerType.PointerUp: //点击抬起
                    // Nothing is done on release; click gating relies on PointerDown and
                    // PointerClick alone.
                    break;
                
                default:
                    break;
            }
        }
    }
}
