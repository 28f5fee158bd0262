/*
 * Turns EventSystem callbacks on one UI object into UnityEvents that receive the source GameObject
 * and the event data. It also derives long-press events from a timed state machine run in Update.
 * Most per-instance events are created on first read of their property, so a null backing field
 * means nobody has asked for that event. Raising is gated by CheckInteractable against a
 * Selectable fetched in Start. When a ScrollRectFilter is assigned, down, click and drag callbacks
 * are handed to it instead of raising the local events. Two static events report clicks and drags
 * from every instance.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GARBEZO
{
    /// <summary>
    /// UIEvent carries pointer data for most callbacks; BaseEvent carries the base data that select
    /// and deselect supply.
    /// </summary>
    public class UIEvent : UnityEvent<GameObject, PointerEventData>
    {
    }

    public class BaseEvent : UnityEvent<GameObject, BaseEventData>
    {
    }

    // ---------------------------------
    // 事件触发器
    public class EventTriggerListener : MonoBehaviour,
        IPointerUpHandler,
        IPointerDownHandler,
        IPointerClickHandler,
        IBeginDragHandler,
        IDragHandler,
        IEndDragHandler,
        IDropHandler,
        IPointerExitHandler,
        ISelectHandler,
        IDeselectHandler
    {
        private UIEvent m_EventOnUp;
        /// <summary>
        /// Created on first read. GetUIEventByType reads the backing field instead when it must not
        /// create, so removing listeners never allocates an event.
        /// </summary>
        public UIEvent onUp
        {
            get
            {
                if (m_EventOnUp == null)
                    m_EventOnUp = new UIEvent();
                return m_EventOnUp;
            }
        }

        private UIEvent m_EventOnDown;
        public UIEvent onDown
        {
            get
            {
                if (m_EventOnDown == null)
                    m_EventOnDown = new UIEvent();
                return m_EventOnDown;
            }
        }

        private UIEvent m_EventOnClick;
        public UIEvent onClick
        {
            get
            {
                if (m_EventOnClick == null)
                    m_EventOnClick = new UIEvent();
                return m_EventOnClick;
            }
        }

        /// <summary>
        /// Minimum seconds of Time.time between handled clicks. With 0.5, clicks at 1.0, 1.3 and
        /// 1.6 are handled, ignored and handled. A value of 0 disables the throttle, because the
        /// elapsed time is never negative.
        /// </summary>
        public float respondClickInternal;

        /// <summary>
        /// Static, so one event is shared by every instance and outlives any single object.
        /// RemoveAllListener does not touch it.
        /// </summary>
        public static UIEvent onClickAny { get; } = new UIEvent();

        public static UIEvent onDragAny { get; } = new UIEvent();

        /// <summary>
        /// When true, a handled click is also passed on through Common.PassUIEvent, but only
        /// outside the ScrollRectFilter path.
        /// </summary>
        public bool clickThrough;
        /// <summary>
        /// Set while the click is being passed on, so if that click reaches this instance again it
        /// is not passed a second time.
        /// </summary>
        private bool mInThrough;

        /// <summary>
        /// When assigned, pointer down, click and the drag callbacks go to this filter instead of
        /// the local events. If it is empty, Start and Reset look for one in the parents.
        /// </summary>
        public ScrollRectFilter SRFilter;

        // begin drag
        private UIEvent m_EventOnBeginDrag;
        public UIEvent onBeginDrag
        {
            get
            {
                if (m_EventOnBeginDrag == null)
                    m_EventOnBeginDrag = new UIEvent();
                return m_EventOnBeginDrag;
            }
        }


        // Drag
        private UIEvent m_EventOnDrag;
        public UIEvent onDrag
        {
            get
            {
                if (m_EventOnDrag == null)
                    m_EventOnDrag = new UIEvent();
                return m_EventOnDrag;
            }
        }

        // End Drag
        private UIEvent m_EventOnEndDrag;
        public UIEvent onEndDrag
        {
            get
            {
                if (m_EventOnEndDrag == null)
                    m_EventOnEndDrag = new UIEvent();
                return m_EventOnEndDrag;
            }
        }
        private UIEvent m_EventOnDrop;
        public UIEvent onDrop
        {
            get
            {
                if (m_EventOnDrop == null)
                    m_EventOnDrop = new UIEvent();
                return m_EventOnDrop;
            }
        }

        // OnSelect
        private BaseEvent m_EventOnSelect;
        public BaseEvent onSelect
        {
            get
            {
                if (m_EventOnSelect == null)
                    m_EventOnSelect = new BaseEvent();
                return m_EventOnSelect;
            }
        }
        // OnDeselect
        private BaseEvent m_EventOnDeselect;
        public BaseEvent onDeselect
        {
            get
            {
                if (m_EventOnDeselect == null)
                    m_EventOnDeselect = new BaseEvent();
                return m_EventOnDeselect;
            }
        }

        private UIEvent m_EventOnLongPressBegin;
        public UIEvent onLongPressBegin
        {
            get
            {
                if (m_EventOnLongPressBegin == null)
                    m_EventOnLongPressBegin = new UIEvent();
                return m_EventOnLongPressBegin;
            }
        }

        private UIEvent m_EventOnLongPressInProgress;
        public UIEvent onLongPressInProgress
        {
            get
            {
                if (m_EventOnLongPressInProgress == null)
                    m_EventOnLongPressInProgress = new UIEvent();
                return m_EventOnLongPressInProgress;
            }
        }

        private UIEvent m_EventOnLongPressInterrupt;
        public UIEvent OnLongPressInterrupt
        {
            get
            {
                if (m_EventOnLongPressInterrupt == null)
                    m_EventOnLongPressInterrupt = new UIEvent();

                return m_EventOnLongPressInterrupt;
            }
        }

        private UIEvent m_EventOnLongPressEnd;
        public UIEvent onLongPressEnd
        {
            get
            {
                if (m_EventOnLongPressEnd == null)
                    m_EventOnLongPressEnd = new UIEvent();
                return m_EventOnLongPressEnd;
            }
        }


        /// <summary>
        /// Seconds since pointer down, measured with Time.time and so scaled by Time.timeScale, at
        /// which long-press begin fires. LongPressEndTime is when the press counts as complete.
        /// </summary>
        public float LongPressBeginTime = 0.3f;
        public float LongPressEndTime = 1.0f;
        /// <summary>
        /// Controls the parent lookup in Start and how the drag callbacks are routed. Down and
        /// click use the filter whenever SRFilter is set, whatever this flag says.
        /// </summary>
        public bool enableScrollRectFilter = true;

        /// <summary>
        /// Invalid means idle; ProcessLongPressEvent drives the transitions.
        /// </summary>
        private LongPressEventState m_CurLongPressState = LongPressEventState.Invalid;
        /// <summary>
        /// Set when long-press begin fires and reset only when the next press is armed, so
        /// OnPointerClick ignores the click that follows a long press.
        /// </summary>
        private bool m_LongPressTriggered = false;
        private float m_TimePressStarted;
        /// <summary>
        /// The down event's data, passed as the argument to every long-press event of that press.
        /// </summary>
        private PointerEventData m_LongPressEventData;
        /// <summary>
        /// Cleared only by pointer up; pointer exit leaves it set.
        /// </summary>
        private bool m_IsPointerDown = false;

        public bool IsLongPressTriggered => m_LongPressTriggered;

        /// <summary>
        /// Runs from 0 to 1 over the span between LongPressBeginTime and LongPressEndTime, and is
        /// set to 1 when the end event fires.
        /// </summary>
        public float LongPressProgress { get; private set; } = 0;

        protected EventTriggerListener()
        {
        }

        public void AddListener(EventTriggerType eventType, UnityAction<GameObject, PointerEventData> handler)
        {
            // Passing true creates the event. This also lets ReadyLongPress see that long-press
            // events are in use.
            var uiEvent = GetUIEventByType(eventType, true);

            if (uiEvent == null)
            {
                // Reached for types that GetUIEventByType does not map; the handler is not added.
                D.I?.Error($"Event trigger type {eventType} not support");
                return;
            }

            uiEvent.AddListener(handler);
        }

        /// <summary>
        /// 移除当前 GameObject 所有监听
        /// </summary>
        public void RemoveAllListener()
        {
            // Casts the integers 0 to 11 to EventTriggerType and clears each mapped event without
            // creating missing ones; unmapped values give null and are skipped. Drop, select and
            // deselect cannot be reached through GetUIEventByType, so their listeners stay.
            for (var i = 0; i < 12; i++)
            {
                GetUIEventByType((EventTriggerType)i, false)?.RemoveAllListeners();
            }
        }

        /// <summary>
        /// 移除当前 GameObject 特定类型的一个或所有监听
        /// </summary>
        /// <param name="type"></param>
        /// <param name="handle">为空，则移除该类型下的 所有监听</param>
        public void RemoveListener(EventTriggerType type, UnityAction<GameObject, PointerEventData> handle = null)
        {
            // Passing false means that removing from an event nobody created does nothing instead
            // of allocating one.
            UIEvent uiEvent = GetUIEventByType(type, false);

            if (uiEvent == null)
                return;

            if (handle == null)
            {
                uiEvent.RemoveAllListeners();
            }
            else
            {
                uiEvent.RemoveListener(handle);
            }
        }

        private void Start()
        {
            // The Selectable is fetched only here, and only if checkInteractable is on at Start.
            // If none is found, CheckInteractable always passes.
            if (checkInteractable && m_Selectable == null)
                m_Selectable = GetComponent<Selectable>();
            if (enableScrollRectFilter && SRFilter == null)
                SRFilter = GetComponentInParent<ScrollRectFilter>();
        }

        private void Update()
        {
            ProcessLongPressEvent();
        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor, so a filter found
        /// in the parents is pre-assigned in the inspector.
        /// </summary>
        private void Reset()
        {
            if (SRFilter == null)
            {
                var foundSRFilter = GetComponentInParent<ScrollRectFilter>();
                if(foundSRFilter != null)
                    SRFilter = foundSRFilter;
            }
        }

        public bool IsPressed()
        {
            return m_IsPointerDown;
        }


        #region Long press stuffs

        private void ReadyLongPress(PointerEventData pData)
        {
            // Arms nothing unless at least one long-press event has been created, so objects
            // without long-press listeners never run the state machine.
            if (m_EventOnLongPressBegin == null &&
                m_EventOnLongPressInProgress == null &&
                m_EventOnLongPressInterrupt == null &&
                m_EventOnLongPressEnd == null
                )
                return;

            // Records the time and data of this press. Clearing the triggered flag lets the next
            // click through unless this press also becomes a long press.
            m_TimePressStarted = Time.time;
            m_CurLongPressState = LongPressEventState.Ready;
            m_LongPressEventData = pData;
            m_LongPressTriggered = false;
            LongPressProgress = 0;
        }

        private void InterruptLongPress()
        {
            // no-op
            if (m_CurLongPressState == LongPressEventState.Interrupt)
                return;

            // Only a press that already fired begin becomes Interrupt, so the interrupt event
            // comes only after begin. A press still in Ready is dropped silently. End is kept, so
            // the end event still fires on the next Update.
            if (m_CurLongPressState == LongPressEventState.InProgress)
                m_CurLongPressState = LongPressEventState.Interrupt;
            else if (m_CurLongPressState != LongPressEventState.End)
                m_CurLongPressState = LongPressEventState.Invalid;
        }

        /// <summary>
        /// Runs every frame. Ready becomes InProgress once the press lasts LongPressBeginTime,
        /// firing begin. InProgress fires in-progress each frame until LongPressEndTime, then
        /// switches to End. End fires the end event one frame later and returns to Invalid.
        /// Interrupt fires the interrupt event and returns to Invalid.
        /// </summary>
        private void ProcessLongPressEvent()
        {
            // no-op
            if (m_CurLongPressState == LongPressEventState.Invalid)
                return;

            if (m_CurLongPressState == LongPressEventState.Interrupt)
            {
                m_CurLongPressState = LongPressEventState.Invalid;
                TriggerEvent(OnLongPressInterrupt, m_LongPressEventData);

                return;
            }

            float now = Time.time;
            float duration = now - m_TimePressStarted;

            // begin a long press
            if (m_CurLongPressState == LongPressEventState.Ready && duration >= LongPressBeginTime)
            {
                TriggerEvent(onLongPressBegin, m_LongPressEventData);
                m_CurLongPressState = LongPressEventState.InProgress;
                m_LongPressTriggered = true;
            }
            // a long press in progress
            else if (m_CurLongPressState == LongPressEventState.InProgress)
            {
                if (duration < LongPressEndTime)
                {
                    // Example: with begin 0.3 and end 1.0, a press at 0.65 s gives (0.65 - 0.3) /
                    // 0.7 = 0.5. This runs only while the duration is at least the begin time and
                    // below the end time. An end time not above the begin time therefore goes
                    // straight to End, and the division never sees a zero or negative span.
                    LongPressProgress = (duration - LongPressBeginTime) / (LongPressEndTime - LongPressBeginTime);
                    TriggerEvent(onLongPressInProgress, m_LongPressEventData);
                }
                else
                {
                    // Progress is not updated on this frame; the end event is raised on the
                    // following Update.
                    m_CurLongPressState = LongPressEventState.End;
                }
            }
            // long press end
            else if (m_CurLongPressState == LongPressEventState.End)
            {
                LongPressProgress = 1;
                TriggerEvent(onLongPressEnd, m_LongPressEventData);
                m_CurLongPressState = LongPressEventState.Invalid;
            }
        }

        #endregion
        /// <summary>
        /// Up is raised directly, never through SRFilter, and then any running long press is
        /// interrupted.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            TriggerEvent(onUp, eventData);

            InterruptLongPress();

            m_IsPointerDown = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (SRFilter != null)
                SRFilter.FilterEvent(UnityEngine.EventSystems.EventTriggerType.PointerDown, this, eventData);
            else
                TriggerEvent(onDown, eventData);

            ReadyLongPress(eventData);

            m_IsPointerDown = true;
        }

        private float m_LastRespondClickTime = 0f;
        public void OnPointerClick(PointerEventData eventData)
        {
            // A press that turned into a long press swallows its click, and no throttle time is
            // recorded.
            if (m_LongPressTriggered)
            {
                return;
            }

            // should respond click
            if (Time.time - m_LastRespondClickTime < respondClickInternal)
                return;

            // Recorded before the filter and interactable checks, so a click refused by those
            // checks still restarts the throttle window.
            m_LastRespondClickTime = Time.time;

            if (SRFilter != null)
            {
                // The filter receives the interactable result and decides what to raise.
                // onClickAny is then raised for every click that reaches this branch, interactable
                // or not.
                SRFilter.FilterEvent(UnityEngine.EventSystems.EventTriggerType.PointerClick, this, eventData, CheckInteractable());
                onClickAny.Invoke(this.gameObject, eventData);
            }
            else if (!eventData.dragging && CheckInteractable())
            {
                // Invoked directly because interactability was already checked. A click that ends
                // a drag raises nothing in this branch.
                onClick.Invoke(this.gameObject, eventData);

                if (clickThrough && !mInThrough)
                {
                    mInThrough = true;
                    Common.PassUIEvent(eventData, ExecuteEvents.pointerClickHandler);
                    mInThrough = false;
                }
                onClickAny.Invoke(this.gameObject, eventData);
            }
        }

        // Begin Drag
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Drag phases use the filter only when both the flag is on and a filter is set.
            if (enableScrollRectFilter && SRFilter != null)
            {
                SRFilter.FilterEvent(UnityEngine.EventSystems.EventTriggerType.BeginDrag, this, eventData);
            }
            else
            {
                TriggerEvent(onBeginDrag, eventData);
            }

            // Starting a drag interrupts a long press; OnEndDrag does not touch it.
            InterruptLongPress();
        }

        // Drag
        public void OnDrag(PointerEventData eventData)
        {
            if (enableScrollRectFilter && SRFilter != null)
            {
                SRFilter.FilterEvent(UnityEngine.EventSystems.EventTriggerType.Drag, this, eventData);
                // In the filter branch onDragAny is raised regardless of interactability; in the
                // local branch it is raised only when CheckInteractable passes.
                onDragAny.Invoke(this.gameObject, eventData);

            }
            else
            {
                TriggerEvent(onDrag, eventData);
                if (CheckInteractable())
                    onDragAny.Invoke(this.gameObject, eventData);
            }

        }

        // End Drag
        public void OnEndDrag(PointerEventData eventData)
        {
            if (enableScrollRectFilter && SRFilter != null)
            {
                SRFilter.FilterEvent(UnityEngine.EventSystems.EventTriggerType.EndDrag, this, eventData);
            }
            else
            {
                TriggerEvent(onEndDrag, eventData);
            }
        }

        #region IDeselectHandler, ISelectHandler
        public void OnSelect(BaseEventData eventData)
        {
            TriggerEvent(onSelect, eventData);
        }

        public void OnDeselect(BaseEventData eventData)
        {
            TriggerEvent(onDeselect, eventData);
        }
        #endregion

        public void OnDrop(PointerEventData eventData)
        {
            TriggerEvent(onDrop, eventData);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // Exit only stops long-press tracking; the pointer-down flag and the up event are left
            // to OnPointerUp.
            InterruptLongPress();
        }

        #region  private

        private Selectable m_Selectable;
        public bool checkInteractable = true;

        /// <summary>
        /// With createIfNotExist true, each mapped type reads its property and so gets created.
        /// With false, the backing field is returned and may be null. Ten types are mapped: click,
        /// down, up, the three drag phases and the four long-press events. Any other value gives
        /// null.
        /// </summary>
        private UIEvent GetUIEventByType(EventTriggerType t, bool createIfNotExist)
        {
            UIEvent uiEvent = null;

            switch (t)
            {
                case EventTriggerType.Click:
                    uiEvent = createIfNotExist ? onClick : m_EventOnClick;
                    break;
                case EventTriggerType.Down:
                    uiEvent = createIfNotExist ? onDown : m_EventOnDown;
                    break;
                case EventTriggerType.Up:
                    uiEvent = createIfNotExist ? onUp : m_EventOnUp;
                    break;
                case EventTriggerType.Drag:
                    uiEvent = createIfNotExist ? onDrag : m_EventOnDrag;
                    break;
                case EventTriggerType.BeginDrag:
                    uiEvent = createIfNotExist ? onBeginDrag : m_EventOnBeginDrag;
                    break;
                case EventTriggerType.EndDrag:
                    uiEvent = createIfNotExist ? onEndDrag : m_EventOnEndDrag;
                    break;
                case EventTriggerType.LongPressBegin:
                    uiEvent = createIfNotExist ? onLongPressBegin : m_EventOnLongPressBegin;
                    break;
                case EventTriggerType.LongPressInProgress:
                    uiEvent = createIfNotExist ? onLongPressInProgress : m_EventOnLongPressInProgress;
                    break;
                case EventTriggerType.LongPressInterrupt:
                    uiEvent = createIfNotExist ? OnLongPressInterrupt : m_EventOnLongPressInterrupt;
                    break;
                case EventTriggerType.LongPressEnd:
                    uiEvent = createIfNotExist ? onLongPressEnd : m_EventOnLongPressEnd;
                    break;
                default:
                    break;
            }
            return uiEvent;
        }

        /// <summary>
        /// Listeners run only when CheckInteractable passes. The event must not be null, which
        /// holds because callers pass the creating properties.
        /// </summary>
        private void TriggerEvent(UIEvent uiEVent, PointerEventData baseData)
        {
            if (CheckInteractable())
                uiEVent.Invoke(this.gameObject, baseData);
        }

        private void TriggerEvent(BaseEvent uiEVent, BaseEventData baseData)
        {
            if (CheckInteractable())
                uiEVent.Invoke(this.gameObject, baseData);
        }

        // 判断对应选项是否可以调用
        // 使用了 Selectable 且 isActiveAndEnabled 则返回 true
        bool CheckInteractable()
        {
            // Everything passes when the check is off or no Selectable was found. Otherwise the
            // Selectable must be interactable as well as active and enabled.
            if (!checkInteractable) return true;

            bool result = true;
            if (m_Selectable != null)
            {
                result = m_Selectable.interactable && m_Selectable.isActiveAndEnabled;
            }
            return result;
        }

        /// <summary>
        /// Invalid: idle. Ready: pressed, begin time not reached. InProgress: begin fired.
        /// Interrupt: cut short after begin, interrupt event pending. End: end time reached, end
        /// event pending.
        /// </summary>
        private enum LongPressEventState
        {
            Invalid,
            Ready,
            InProgress,
            Interrupt,
            End
        }

        #endregion
    }
}
