/*
 * Lets a UI element choose, per press, between being dragged itself and passing the drag through
 * to a parent ScrollRect. PrepareDrag starts a timer, and if that timer fires before any drag
 * begins, the element enters drag mode. In drag mode, begin, drag and end events go to this
 * component's callbacks; otherwise they are forwarded to scrollRect. OnPointerDown does not start
 * the timer, so PrepareDrag must be called at press time for drag mode to be reachable. On
 * release, a press with no drag either leaves drag mode or, if the pointer barely moved, counts as
 * a click.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Demo.UIComponent
{
    public class UIDrag : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Delay in seconds before a held press enters drag mode; PrepareDrag converts it to
        /// milliseconds, so 0.25 becomes 250.
        /// </summary>
        public float enterDragModeTime = 0.25f;
        public Action<GameObject> enterDragModeCallback;
        public Action<GameObject> exitDragModeCallback;
        public Action<GameObject, PointerEventData> pointerDownCallback;
        public Action<GameObject, PointerEventData> pointerUpCallback;
        public Action<GameObject, PointerEventData> dragStartCallBack;
        public Action<GameObject, PointerEventData> dragCallBack;
        public Action<GameObject, PointerEventData> dragEndCallBack;

        public long ID { get; private set; }
        public Action<GameObject, PointerEventData> pointerClick;
        public ScrollRect scrollRect;

        public void Init(long id)
        {
            ID = id;
        }

        /// <summary>
        /// Screen position at pointer down, compared with the release position to decide whether
        /// the press was a click.
        /// </summary>
        private Vector2 _pressedPosition;

        /// <summary>
        /// Set only by the PrepareDrag timer; while true, drag events go to the drag callbacks
        /// instead of scrollRect.
        /// </summary>
        private bool _isDragMode;

        /// <summary>
        /// Set once a drag begins, so the release afterwards is neither a click nor a plain
        /// drag-mode exit.
        /// </summary>
        private bool _isDragBegan;

        /// <summary>
        /// Handle of the pending drag-mode timer; it is deleted on an early drag, on release and on
        /// disable.
        /// </summary>
        private long _dragModeTimer;

        public void PrepareDrag()
        {
            _isDragMode = false;
            _isDragBegan = false;
            // The cast truncates any fraction of a millisecond, so 0.2505 s becomes 250 ms.
            _dragModeTimer = Logic.G.Timer.AddTimer((long)(enterDragModeTime * 1000), (dt) =>
            {
                _isDragMode = true;
                enterDragModeCallback?.Invoke(gameObject);
            });
        }
        #region IBeginDragHandler implementation

        public void OnBeginDrag(PointerEventData eventData)
        {
            _isDragBegan = true;

            if (_isDragMode)
            {
                dragStartCallBack?.Invoke(gameObject, eventData);
            }
            else
            {
                // A drag that starts before the delay cancels the timer, so drag mode cannot
                // switch on in the middle of a scroll.
                Logic.G.Timer.DelTimer(_dragModeTimer);
                if (scrollRect != null)
                {
                    scrollRect.OnBeginDrag(eventData);
                }
            }
        }

        #endregion

        #region IDragHandler implementation

        public void OnDrag(PointerEventData eventData)
        {
            if (_isDragMode)
            {
                dragCallBack?.Invoke(gameObject, eventData);
            }
            else
            {
                if (scrollRect != null)
                {
                    scrollRect.OnDrag(eventData);
                }
            }
        }

        #endregion

        #region IEndDragHandler implementation

        public void OnEndDrag(PointerEventData eventData)
        {
            if (_isDragMode)
            {
                dragEndCallBack?.Invoke(gameObject, eventData);
                // Leaving drag mode is reported after the drag end callback.
                exitDragModeCallback?.Invoke(gameObject);
            }
            else
            {
                if (scrollRect != null)
                {
                    scrollRect.OnEndDrag(eventData);
                }
            }
        }

        #endregion

        #region IPointerDownHandler implementation

        public void OnPointerDown(PointerEventData eventData)
        {
            _pressedPosition = eventData.position;
            pointerDownCallback?.Invoke(gameObject, eventData);
        }

        #endregion

        #region IPointerUpHandler implementation

        public void OnPointerUp(PointerEventData eventData)
        {
            // Cancelling first means a release before the delay never enters drag mode.
            Logic.G.Timer.DelTimer(_dragModeTimer);

            if (!this._isDragBegan)
            {
                if (this._isDragMode)
                {
                    this._isDragMode = false;
                    this.exitDragModeCallback?.Invoke(this.gameObject);
                }
                else
                {
                    // Squared distance under 10 is a movement under about 3.16 pixels: moving
                    // (2,2) gives 8 and clicks, while moving (3,1) gives 10 and does not.
                    if ((eventData.position - _pressedPosition).sqrMagnitude < 10)
                    {
                        pointerClick?.Invoke(this.gameObject, eventData);
                    }
                }
            }

            // Raised on every release, after any click or drag-mode exit.
            pointerUpCallback?.Invoke(this.gameObject, eventData);
        }

        #endregion

        /// <summary>
        /// Deleting the timer keeps the enter-drag-mode callback from firing for a disabled object.
        /// </summary>
        private void OnDisable()
        {
            Logic.G.Timer.DelTimer(_dragModeTimer);
        }
    }
}
