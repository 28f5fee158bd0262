/*
 * Guide step whose success sends an open-refresh-customer request through GuideMeta and logs a
 * trace. The step advances only when the OpenRefreshCustomer event arrives.
 */
using GameEvent;
using Logic;
using GARBEZO;
using UI.Guide;

namespace UI.Guide.Action
{
    public class OpenRefreshCustomer : GuideAction
    {
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.OpenRefreshCustomer, OnOpenRefreshCustomer, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void Success()
        {
            UIGuideMgr.GuideLog($"[Guide] OpenRefreshCustomer Request: {actionCfg.ID}");
            TgsHelper.Instance.TraceUserFte($"OpenRefreshCustomer_Request_{actionCfg.ID}", "guide_open_refresh_customer", "guide", null);
            // Success does not call OnNext, so the step stays current until OnOpenRefreshCustomer
            // runs.
            G.Player.GetMeta<GuideMeta>().OpenRefreshCustomer();
        }

        /// <summary>
        /// Registered alongside the base events and removed by UnregisterEvent when the step is
        /// cancelled or fails.
        /// </summary>
        private void OnOpenRefreshCustomer()
        {
            UIGuideMgr.GuideLog($"[Guide] OpenRefreshCustomer Success: {actionCfg.ID}");
            TgsHelper.Instance.TraceUserFte($"OpenRefreshCustomer_Success_{actionCfg.ID}", "guide_open_refresh_customer", "guide", null);
            OnNext(true);
        }
    }
}
