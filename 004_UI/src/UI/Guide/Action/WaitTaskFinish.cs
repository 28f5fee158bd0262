/*
 * Guide step that closes the guide overlay when its checks succeed, and advances only when a
 * ThiefFriskComplete event arrives.
 */
using System.Collections.Generic;
using alteria;
using UI.Guide;
using UI.Guide.Action;
using GameEvent;
using GARBEZO;
using UnityEngine;

namespace UI.Guide.Action
{
    public class WaitTaskFinish : GuideAction
    {
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<List<EndowItemData>>(TEventType.ThiefFriskComplete, OnThiefFriskComplete, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void Success()
        {
            EventMgr.I.FireEvent(TEventType.CloseGuide);
        }

        /// <summary>
        /// The item list is ignored. Any completion advances the step, including one that arrives
        /// before the checks succeed.
        /// </summary>
        private void OnThiefFriskComplete(List<EndowItemData> endowItems)
        {
            OnNext();
            return;
        }
    }
}
