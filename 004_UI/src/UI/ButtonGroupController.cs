/*
 * Turns the children built by ChildGroupController into a group of selectable buttons with at most
 * one active index. Each child gets a ButtonState through InitBar; its click calls TriggerEvent
 * and its validator calls CanTriggerEvent. TriggerEvent checks per-index and shared conditions,
 * cancels the previous active index and records the new one. It then redraws every button's
 * selected look and fires the per-index click callback, then the shared ones. CancelEvent and
 * OnDisable clear the selection and fire cancel callbacks, while Reset drops all registered
 * callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class ButtonGroupController : ChildGroupController
    {
        /// <summary>
        /// ButtonState per child index, filled by InitBar; an index already present is never
        /// replaced.
        /// </summary>
        public Dictionary<int, ButtonState> childButtonState = new Dictionary<int, ButtonState>();

        /// <summary>
        /// Index of the selected button, or -1 when none is selected.
        /// </summary>
        protected int ActiveIndex { get; private set; } = -1;
        
        private Dictionary<int, Action> clickEventContainer = new Dictionary<int, Action>();
        private Dictionary<int, Action> cancelEventContainer = new Dictionary<int, Action>();
        private Dictionary<int, Func<bool, bool>> checkEventContainer = new Dictionary<int, Func<bool, bool>>();
        /// <summary>
        /// When true, tapping the already active button runs the click path again instead of being
        /// ignored.
        /// </summary>
        public bool bRepeatClick;

        #region unity main

        protected override void OnDisable()
        {
            // Disabling the group cancels the selection, so cancel callbacks run and ActiveIndex
            // returns to -1.
            if (ActiveIndex != -1)
            {
                CancelEvent(ActiveIndex);
            }
        }

        protected override void OnEnable()
        {
            UpdatePosition();
            base.OnEnable();
        }

        public void UpdatePosition()
        {
            StartCoroutine(CheckPosition());
        }

        private IEnumerator CheckPosition()
        {
            // Waits one frame, then scrolls the nearest parent ScrollRect to the active index; it
            // stops early if nothing is selected or there is no ScrollRect.
            yield return null;
            if (ActiveIndex == -1)
            {
                yield break;
            }
            var scroll = gridRoot.GetComponentInParent<ScrollRect>();
            if (scroll == null)
            {
                yield break;
            }
            UIHelper.SetScrollViewToTargetPosition(scroll, ActiveIndex);                
        }

        #endregion

        #region Init

        protected override void OnInit()
        {
            // Registered before base.OnInit so InitBar runs for every child the base collects from
            // the grid; children already cached are replayed at once. Afterwards the current
            // ActiveIndex is drawn, which unselects all while it is -1.
            AddInitItemEvent(InitBar);
            base.OnInit();
            SelectByIndex(ActiveIndex);
        }
        
        private void InitBar(int index, GameObject obj)
        {
            // Skips indices already wired, so a replay or a second init doesn't add handlers
            // twice.
            if (childButtonState.ContainsKey(index))
            {
                return;
            }

            var state = ButtonState.Get(obj);
            if (state != null)
            {
                // Reset clears any click and validator handlers the state already had before this
                // group adds its own.
                state.Reset();
                state.OnInit();
                childButtonState.Add(index, state);
                state.AddClickEvent(() => { TriggerEvent(index, true); });
                state.AddValidatorEvent(tips =>
                {
                    var allowed = CanTriggerEvent(index, tips);
                    if (!allowed)
                    {
                        // A refused click redraws the selection, so the tapped button doesn't stay
                        // looking selected.
                        ResetSelect();
                    }

                    return allowed;
                });
            }
        }
        
        #endregion
        
        protected bool TriggerEvent(int index, bool bTouch = false)
        {
            if (index == -1)
            {
                return false;
            }

            // For a tap this is the second check: ButtonState already ran the validator with tips
            // true, and here tips is false.
            if (!CanTriggerEvent(index))
            {
                return false;
            }

            // Example: with button 2 active, tapping button 5 that passes the check cancels 2 (its
            // cancel callbacks run), then makes 5 active and runs its click callbacks.
            if (ActiveIndex != -1 && ActiveIndex != index)
            {
                CancelEvent(ActiveIndex);
            }

            //检测是否在选中状态
            if (!bRepeatClick && bTouch && ActiveIndex == index)
            {
                return false;
            }

            // ActiveIndex is set before the visuals refresh and before any callback, so callbacks
            // read the new index.
            ActiveIndex = index;
            ResetSelect();
            if (clickEventContainer.TryGetValue(index, out var sAction))
            {
                sAction();
            }

            anyButtonClickEvent?.Invoke(index); //分发任意选中事件
            OnTriggerEventComplete(index, bTouch);
            return true;
        }

        protected virtual void OnTriggerEventComplete(int index, bool bTouch = false)
        {
        }

        protected void ResetSelect()
        {
            SelectByIndex(ActiveIndex);
        }

        public void SelectByIndex(int index)
        {
            // Walks indices 0 to Count-1 and selects only the one equal to index; -1 unselects
            // every button.
            for (int i = 0; i < childButtonState.Count; i++)
            {
                childButtonState[i].SetSelect(i == index);
            }
        }

        public virtual bool CanTriggerEvent(int index, bool tips = false)
        {
            var canTrigger = true;
            // The per-index check runs first; if it fails, && skips the shared check.
            if (checkEventContainer.TryGetValue(index, out var sFun))
            {
                canTrigger = sFun(tips);
            }

            if (anyButtonCheckEvent != null)
            {
                // With several subscribers, a multicast Func returns only the last one's result.
                canTrigger = canTrigger && anyButtonCheckEvent(index, tips); //分发任意前置条件
            }

            return canTrigger;
        }

        public void CancelEvent(int index)
        {
            if (childButtonState.TryGetValue(index, out var sState))
            {
                sState.SetSelect(false);
            }

            // ActiveIndex becomes -1 whatever index is passed, even one that wasn't active.
            ActiveIndex = -1;
            if (cancelEventContainer.TryGetValue(index, out var sAction))
            {
                sAction();
            }

            anyButtonCancelEvent?.Invoke(index); //分发任意取消选中事件
        }

        /// <summary>
        /// 添加任意按钮点击回调，放在具体按钮点击事件之后执行
        /// </summary>
        public void AddAnyButtonClickEvent(Action<int> callback)
        {
            anyButtonClickEvent += callback;
        }

        public void RemoveAnyButtonClickEvent(Action<int> callback)
        {
            anyButtonClickEvent -= callback;
        }
 
        private event Action<int> anyButtonClickEvent;

        /// <summary>
        /// 添加具体按钮点击回调 特殊用途必填
        /// </summary>
        [Obsolete("特殊用途")]
        public void AddButtonClickEvent(int index, Action callback)
        {
            // One callback per index: a second call for the same index replaces the first.
            clickEventContainer[index] = callback;
        }

        [Obsolete("特殊用途")]
        public void RemoveButtonClickEvent(int index)
        {
            clickEventContainer.Remove(index);
        }

        /// <summary>
        /// 添加任意按钮取消回调，放在具体按钮取消事件之后执行
        /// </summary>
        public void AddAnyButtonCancelEvent(Action<int> callback)
        {
            anyButtonCancelEvent += callback;
        }

        public void RemoveAnyButtonCancelEvent(Action<int> callback)
        {
            anyButtonCancelEvent -= callback;
        }

        private event Action<int> anyButtonCancelEvent;
        /// <summary>
        /// 添加具体按钮取消回调
        /// </summary>
        [Obsolete("特殊用途")]
        public void AddButtonCancelEvent(int index, Action callback)
        {
            cancelEventContainer[index] = callback;
        }

        [Obsolete("特殊用途")]
        public void RemoveButtonCancelEvent(int index)
        {
            cancelEventContainer.Remove(index);
        }

        /// <summary>
        /// 添加任意按钮前置条件回调，放在具体按钮前置条件之后执行
        /// </summary>
        public void AddAnyButtonCheckEvent(Func<int, bool, bool> callback)
        {
            anyButtonCheckEvent += callback;
        }

        public void RemoveAnyButtonCheckEvent(Func<int, bool, bool> callback)
        {
            anyButtonCheckEvent -= callback;
        }

        private event Func<int, bool, bool> anyButtonCheckEvent;

        /// <summary>
        /// 添加具体按钮前置条件回调
        /// </summary>
        [Obsolete("特殊用途")]
        public void AddButtonCheckEvent(int index, Func<bool, bool> callback)
        {
            checkEventContainer[index] = callback;
        }

        [Obsolete("特殊用途")]
        public void RemoveButtonCheckEvent(int index, Func<bool, bool> callback)
        {
            checkEventContainer.Remove(index);
        }

        public void RefreshButtonStyle(int index, ButtonStyle buttonStyle)
        {
            if (childButtonState.TryGetValue(index, out var sState))
            {
                sState.SetStyle(buttonStyle);
            }            
        }

        public int ActivaIndexGet()
        {
            return ActiveIndex;
        }

        #region 重写

        /// <summary>
        /// Besides the base reset, only callbacks are dropped; childButtonState and ActiveIndex are
        /// kept, so InitBar won't rewire children it already holds.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            anyButtonClickEvent = null;
            anyButtonCancelEvent = null;
            anyButtonCheckEvent = null;
            clickEventContainer.Clear();
            cancelEventContainer.Clear();
            checkEventContainer.Clear();
        }

        #endregion
    }
}
