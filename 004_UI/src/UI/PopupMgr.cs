/*
 * Queues popup windows and shows them one at a time through WndMgr, lowest priority value first.
 * Push adds an entry, re-sorts the list and calls Show. Show opens the head entry only once the
 * game has entered its current state and no entry is waiting or shown. ShowFinish marks the entry
 * Shown and hooks the window's hidden callback, so hiding the window removes the entry and Show
 * runs again for the next one. When UI operate authority returns to Allow, surviving entries reset
 * to Idle, and game state changes retry Show.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
    public class PopupMgr : Singleton<PopupMgr>
    {
        /// <summary>
        /// Idle means queued, Wait means WndMgr.Show was requested, and Shown means the window is
        /// active with its hidden callback hooked. ComparePopupData relies on this enum order.
        /// </summary>
        private enum State
        {
            Idle,
            Wait,
            Shown,
        }
        
        private class PopupData
        {
            public Type uiType;
            public UIData uiData;
            public int priority;
            public State state;
            /// <summary>
            /// Push sets this to RemovePopupData, so OnHidden removes this entry from the queue.
            /// </summary>
            public Action<PopupData> hiddenCallback;

            public void OnHidden()
            {
                hiddenCallback?.Invoke(this);
            }
        }

        private PopupConfig mConfig;
        private readonly List<PopupData> PopupDatas = new List<PopupData>(7);
        
        protected override void Awake()
        {
            mConfig = PopupConfig.Instance;
            // Both handlers are registered with this as owner, so OnDestroy can drop them with a
            // single UnregisterEvent(this).
            GameEvent.EventMgr.I.RegisterEvent<UIOperateAuthority, UIOperateAuthority>(GameEvent.TEventTypeCCommon.UIOperateAuthorityChanged, OnUIOperateAuthorityChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<int?, int>(GameEvent.TEventType.GameStateChanged, OnGameStateChanged, this);
        }
        
        protected override void OnDestroy()
        {
            mConfig = null;
            GameEvent.EventMgr.I.UnregisterEvent(this);
            Clear();
        }
        
        public void Clear()
        {
            PopupDatas.Clear();
        }
        
        public void Push<T>(UIData uiData) where T : UIBase
        {
            var type = typeof(T);
            // Only debug builds cap the queue at mConfig.maxCountInDebugMode; the non-generic Push
            // has no cap.
            if (AppInfos.IsDebug && PopupDatas.Count >= mConfig.maxCountInDebugMode)
            {
                D.I?.WarnFormat("Popup queue is full, ignore {0}", type.Name);
                return;
            }
            Push(type, uiData);
        }
        
        public void Push(Type uiType, UIData uiData)
        {
            string name = uiType.Name;
            int priority;
            // Types missing from PopupConfig get Int32.MaxValue and sort behind every configured
            // popup.
            if (!mConfig.TryGetPriority(name, out priority))
            {
                priority = Int32.MaxValue;
            }
            
            var popupData = new PopupData
            {
                uiType = uiType,
                uiData = uiData,
                priority = priority,
                state = State.Idle,
                hiddenCallback = RemovePopupData
            };
            PopupDatas.Add(popupData);
            PopupDatas.Sort(ComparePopupData);
            
            Show();
        }

        private void Show()
        {
            if (!CheckCanShow())
            {
                return;
            }
            if (PopupDatas.Count <= 0)
            {
                return;
            }
            // Any Wait or Shown entry means a popup is already in flight. A newly pushed
            // higher-priority entry therefore waits until that entry is removed.
            if (PopupDatas.Exists(p => p.state != State.Idle))
            {
                return;
            }
            var popupData = PopupDatas[0];
            if (popupData == null || popupData.state != State.Idle)
            {
                return;
            }
            popupData.state = State.Wait;
            D.I?.DebugFormat("Show Popup name:{0} priority:{1}", popupData.uiType.Name, popupData.priority);
            WndMgr.Show(popupData.uiType, popupData.uiData, false, ShowFinish, popupData);
        }
        
        private void ShowFinish(object state, UIBase ui)
        {
            PopupData popupData = (PopupData)state;
            // Authority reset to Allow can set the entry back to Idle while the window was
            // loading; that stale callback is then ignored.
            if (popupData.state == State.Idle)
            {
                return;
            }
            if (ui.IsActive)
            {
                popupData.state = State.Shown;
                ui.OnHiddenCallback += popupData.OnHidden;
            }
            else
            {
                RemovePopupData(popupData);
            }
        }

        private void RemovePopupData(PopupData popupData)
        {
            // Show runs only when the entry was still queued, so a repeated hidden callback for an
            // already removed entry does nothing.
            if (PopupDatas.Remove(popupData))
            {
                Show();
            }
        }

        private void OnUIOperateAuthorityChanged(UIOperateAuthority last, UIOperateAuthority cur)
        {
            if (cur != UIOperateAuthority.Allow)
            {
                return;
            }
            // Iterates backwards so RemoveAt does not shift entries still to be visited. No Show
            // is called here; kept entries are shown on the next Push, game state change or
            // removal.
            for (int i = PopupDatas.Count - 1; i >= 0; --i)
            {
                var popupData = PopupDatas[i];
                bool isKeep = true;
                if (popupData.state == State.Shown)
                {
                    var ui = WndMgr.Get(popupData.uiType);
                    if (ui != null)
                    {
                        // Unhooking means a kept window that later hides no longer removes its
                        // re-queued entry. Shown entries whose window is missing or inactive are
                        // dropped.
                        ui.OnHiddenCallback -= popupData.OnHidden;
                        isKeep = ui.IsActive;
                    }
                    else
                    {
                        isKeep = false;
                    }
                }
                if (isKeep)
                {
                    popupData.state = State.Idle;
                }
                else
                {
                    PopupDatas.RemoveAt(i);
                }
            }
        }
        
        private void OnGameStateChanged(int? from, int to)
        {
            Show();
        }
        
        private bool CheckCanShow()
        {
            // Popups may show only after the state the module is in, or is about to enter, has
            // actually been entered. A missing module or no such state blocks showing.
            var gameStateModule = Logic.GameApp.I.GetModule<Logic.GameStateModule>();
            if (gameStateModule == null)
            {
                return false;
            }
            if (gameStateModule.AlreadyOrWillEnterStateID() is not {} stateId)
            {
                return false;
            }
            return gameStateModule.IsEnteredState(stateId);
        }
        
        /// <summary>
        /// Ties on priority order by state descending: Shown (2), then Wait (1), then Idle (0). For
        /// example, 5 Idle, 3 Idle, 5 Shown sorts to 3 Idle, 5 Shown, 5 Idle.
        /// </summary>
        private static int ComparePopupData(PopupData x, PopupData y)
        {
            // 升序
            int result = x.priority.CompareTo(y.priority);
            if (result != 0)
            {
                return result;
            }
            // 降序
            return y.state.CompareTo(x.state);
        }
    }
}
