/*
 * Turns guide-related work on when a player is created or refreshed, and off when the server is
 * lost, the player is destroyed or the module is destroyed. Init starts the game guide, subscribes
 * to the cached day-update event, shows offline troop rewards and starts an on-demand asset check.
 * DeInit destroys the guide manager singleton and drops every event this module registered.
 * mInited makes both idempotent, so repeated lifecycle calls do nothing extra.
 */
using Cysharp.Threading.Tasks;
using Framework;
using GameCommon;
using GameEvent;
using Global;
using GARBEZO;
using UI;
using UI.Guide;

namespace Logic
{
    [Order(8)]
    public sealed class GuideModule : GameFlowModule
    {
        private bool mInited;

        public override async UniTask OnPlayerCreatedAsync(bool isReconnected, System.Threading.CancellationToken cancellationToken)
        {
            Init();
            await UniTask.CompletedTask;
        }

        public override void OnLoseServer()
        {
            base.OnLoseServer();
            DeInit();
        }
        
        public override void OnPlayerDestroyed(bool silent)
        {
            DeInit();
        }

        public override void OnPlayerRefresh()
        {
            Init();
        }
        
        public override void OnDestroy()
        {
            DeInit();
            base.OnDestroy();
        }
        
        private void Init()
        {
            if (mInited)
                return;
            mInited = true;

            Singleton<UIGuideMgr>.Instance.StartGameGuide();
            
            EventMgr.I.RegisterEvent(TEventType.DayUpdateWithCache, OnDayUpdateWithCache, this);

            UIHelper.ShowOfflineTroopReward();
            
            Singleton<OnDemandAssetsMgr>.Instance.CheckNotifyAsync().Forget();
        }

        private void DeInit()
        {
            if (!mInited)
                return;
            mInited = false;
            
            Singleton<UIGuideMgr>.Destroy();

            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Relays the cached day update as a plain DayUpdate event after UIHelper handles it.
        /// </summary>
        private void OnDayUpdateWithCache()
        {
            D.I?.Info("GuideModule OnDayUpdateWithCache");
            UIHelper.OnDayUpdate();
            EventMgr.I.FireEvent(TEventType.DayUpdate);
        }
    }
}
