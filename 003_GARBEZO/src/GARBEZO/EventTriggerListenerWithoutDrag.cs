/*
 * Raises UnityEvents with the source GameObject and event data for pointer up, down, click, drop,
 * select and deselect on one UI object, with no drag or long-press handling. All six events are
 * created with the component. Each is raised only when Enable reports the object's Selectable as
 * usable. Clicks that are not part of a drag are deferred to the end of the frame by a coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GARBEZO
{
    public class EventTriggerListenerWithoutDrag : MonoBehaviour,
        IPointerUpHandler,
        IPointerDownHandler,
        IPointerClickHandler,
        IDropHandler,
        ISelectHandler,
        IDeselectHandler
    {
        /// <summary>
        /// Fetched once in Awake. If the object has none, Enable always returns true.
        /// </summary>
        private Selectable m_Selectable;

        public UIEvent onUp
        {
            get;
        } = new UIEvent();

        public UIEvent onDown
        {
            get;
        } = new UIEvent();

        public UIEvent onClick
        {
            get;
        } = new UIEvent();

        public UIEvent onDrop
        {
            get;
        } = new UIEvent();

        public BaseEvent onSelect
        {
            get;
        } = new BaseEvent();

        public BaseEvent onDeselect
        {
            get;
        } = new BaseEvent();

        protected EventTriggerListenerWithoutDrag()
        {
        }

        private void Awake()
        {
            if (m_Selectable == null)
                m_Selectable = GetComponent<Selectable>();
        }

        /// <summary>
        /// 当前 GameObject 是否可接收事件
        /// </summary>
        /// <returns></returns>
        public bool Enable()
        {
            bool result = true;
            if (m_Selectable != null)
            {
                result = m_Selectable.interactable && m_Selectable.isActiveAndEnabled;
            }
            return result;
        }

        /// <summary>
        /// Only Click, Down and Up are mapped, so AddListener and RemoveListener cannot reach drop,
        /// select or deselect; those are used through their properties. Any other value gives null.
        /// </summary>
        private UIEvent GetUIEventByType(EventTriggerType eventType)
        {
            UIEvent uiEvent = null;

            switch (eventType)
            {
                case EventTriggerType.Click:
                    uiEvent = onClick;
                    break;
                case EventTriggerType.Down:
                    uiEvent = onDown;
                    break;
                case EventTriggerType.Up:
                    uiEvent = onUp;
                    break;
                default:
                    break;
            }
            return uiEvent;
        }

        public void AddListener(EventTriggerType eventType, UnityEngine.Events.UnityAction<GameObject, PointerEventData> handler)
        {
            var uiEvent = GetUIEventByType(eventType);

            if (uiEvent == null)
            {
                D.I?.Warn($@"GameObject '{gameObject.name}' 添加事件 '{eventType}' 监听失败: 该事件类型不存在");
                return;
            }

            // A null handler is rejected with a warning through D.I instead of being added.
            if (handler == null)
            {
                D.I?.Warn($@"GameObject '{gameObject.name}' 添加事件 '{eventType}' 监听失败: 事件响应为空");
                return;
            }

            uiEvent.AddListener(handler);
        }

        public void RemoveListener(EventTriggerType eventType, UnityEngine.Events.UnityAction<GameObject, PointerEventData> action = null)
        {
            UIEvent uiEvent = GetUIEventByType(eventType);

            if (uiEvent == null)
            {
                D.I?.Warn($@"GameObject '{gameObject.name}' 添加事件 '{eventType}' 监听失败: 该事件类型不存在");
                return;
            }

            // A null action clears every listener of that type.
            if (action == null)
            {
                uiEvent.RemoveAllListeners();
                return;
            }
            uiEvent.RemoveListener(action);
        }

        /// <summary>
        /// Public so other code can raise an event through the same Enable gate.
        /// </summary>
        public void TriggerEvent(UIEvent uiEVent, PointerEventData baseData)
        {
            if (Enable())
                uiEVent.Invoke(this.gameObject, baseData);
        }

        public void TriggerEvent(BaseEvent uiEVent, BaseEventData baseData)
        {
            if (Enable())
                uiEVent.Invoke(this.gameObject, baseData);
        }

        #region IPointerUpHandler, IPointerDownHandler,IPointerClickHandler
        public void OnPointerUp(PointerEventData eventData)
        {
            TriggerEvent(onUp, eventData);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            TriggerEvent(onDown, eventData);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A click during a drag is raised at once through the Enable gate. A normal click is
            // checked now and raised after WaitForEndOfFrame.
            if (eventData.dragging)
            {
                TriggerEvent(onClick, eventData);
            }
            else if (Enable())
            {
                StartCoroutine(DelayClick(eventData));
            }
        }

        private IEnumerator DelayClick(PointerEventData eventData)
        {
            // After the wait, listeners run without a second Enable check. Deactivating the
            // GameObject before the end of the frame stops the coroutine, and the click is not
            // raised.
            yield return new WaitForEndOfFrame();
            onClick.Invoke(this.gameObject, eventData);
        }

        #endregion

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
    }
}
