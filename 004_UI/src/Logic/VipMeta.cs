/*
 * Tracks the player's VIP level, experience, activation window, sign-in time and daily-reward time
 * on the client, backed by the shared Data record. Request methods check the cached Data first and
 * only then send a message to the game server. Data itself changes only in the message handlers,
 * when acks or change notifications arrive, and those handlers then fire UI and red-point events.
 * One timer, whose handle is in mVipExpireTimer, clears the activation when expireTime passes; it
 * is scheduled after init, rescheduled on each info notification and removed on destroy.
 */
using System;
using alteria;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using UI;

namespace Logic
{
    [Order(-200)]
    [Name("vip")]
    public class VipMeta : PlayerMetaBase<VipData>
    {
        /// <summary>
        /// Turns seconds into whole-day numbers; times are first divided by 1000, so they are
        /// treated as milliseconds.
        /// </summary>
        private const long SecondsPerDay = 86400;

        public override void OnPostInit() {
            base.OnPostInit();
            // Starts the expiry timer from the data already loaded at init.
            CheckVipExpire();
        }

        public override void OnDestroy() {
            ClearVipExpireTimer();
            base.OnDestroy();
        }
        
        public int Level => Data.level;

        public long Exp => Data.exp;

        public bool Activated => Data.expireTime > GameTime.Time;

        public long VipLeftTime => Math.Max(0, Data.expireTime - GameTime.Time);
        
        public int MaxLevel => CVip.Instance.MaxLevel;
        public bool ShowVipIcon => Data.hideVipIcon == false;

        public CVipCfg GetConfig(int level) => CVip.I(level);
        
        public ErrorCode CanSign() {
            // Integer division gives a day number, so signing is allowed once per such day: with
            // Time 172,800,000 and signTime 100,000,000 the days are 2 and 1, which differ, so
            // success is returned.
            var now = GameTime.Time / 1000 / SecondsPerDay;
            var lastSign = Data.signTime / 1000 / SecondsPerDay;
            return now != lastSign ? ErrCodeCommon.ErrCodeSuccess : ErrCode.ErrCodeVipAlreadySigned;
        }

        public int GetSignExp(int day) {
            if (day <= 0)
                return 0;
            // The day is capped at the configured maximum, then the loop walks down to the nearest
            // day that has an entry: day 10 with MaxDay 7 and only day 5 configured yields day 5's
            // Exp. The method returns 0 for non-positive days or when no entry is found.
            day = Math.Min(day, CVipSignUp.Instance.MaxDay);
            for (int i = day; i > 0; --i) {
                var cfg = CVipSignUp.I(i);
                if (cfg is null == false) {
                    return cfg.Exp;
                }
            }

            return 0;
        }

        public ErrorCode TrySign() {
            var errCode = CanSign();
            // A non-success code is returned unchanged and no request is sent; Data.signTime is
            // updated only in OnVipSignAck.
            if (!errCode) {
                return errCode;
            }
            
            SendGameMsg(new VipSignReq());
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ChangeVipShow(bool hide) {
            // Sends no request when the icon is already in the requested state.
            if (hide == Data.hideVipIcon)
                return ErrCode.ErrCodeVipShowStateNotChange;
            SendGameMsg(new VipShowReq() {hide = hide});
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        public ErrorCode CanClaimDailyReward(int level) {
            if (!Activated)
                return ErrCode.ErrCodeVipNotActivated;

            // A reward can be claimed only for the current level; the day test below works like
            // CanSign but uses the claim time.
            if (level != Data.level) {
                return ErrCode.ErrCodeVipLevelNotMatch;
            }
            
            var now = GameTime.Time / 1000 / SecondsPerDay;
            var lastClaim = Data.dailyRewardClaimTime / 1000 / SecondsPerDay;
            return now != lastClaim ? ErrCodeCommon.ErrCodeSuccess : ErrCode.ErrCodeVipDailyRewardAlreadyClaimed;
        }
        
        public ErrorCode TryClaimDailyReward(int level) {
            var errCode = CanClaimDailyReward(level);
            if (!errCode) {
                return errCode;
            }
            
            SendGameMsg(new VipClaimDailyRewardReq {level = level});
            return ErrCodeCommon.ErrCodeSuccess;
        }

        private void CheckVipExpire() {
            ClearVipExpireTimer();

            // The remaining time is passed straight to the timer; a VIP that has already expired
            // gets no timer.
            var leftTime = Data.expireTime - GameTime.Time;
            if (leftTime <= 0)
                return;

            mVipExpireTimer = G.Timer.AddTimer(leftTime, OnVipExpired);
        }

        private void OnVipExpired(float dt) {
            ClearVipExpireTimer();
            
            // Zeroing the expiry makes Activated false until a later notification sets a new time.
            Data.expireTime = 0;
            EventMgr.I.FireEvent(TEventType.VipActivatedStateChanged);
            EventMgr.I.FireEvent(TEventType.VipInfoChanged);
        }

        private void ClearVipExpireTimer() {
            // Only a non-zero handle is deleted, so a repeated clear, such as OnDestroy running
            // after OnVipExpired, does nothing.
            if (mVipExpireTimer > 0) {
                G.Timer.DelTimer(mVipExpireTimer);
                mVipExpireTimer = 0;
            }
        }
        
        [MsgHandler(MsgScopeType.Game)]
        private void OnVipInfoChangedNtf(VipInfoChangedNtf ntf) {
            var oldLevel = Data.level;
            Data.level = ntf.level;
            Data.exp = ntf.exp;
            // Activated is read before expireTime is overwritten, so a change in either direction
            // is detected.
            var activated = Activated;
            Data.expireTime = ntf.expireTime;
            if (activated != Activated) {
                EventMgr.I.FireEvent(TEventType.VipActivatedStateChanged);
            }
            // Reschedules the expiry timer for the new expireTime and removes any earlier one.
            CheckVipExpire();

            if (oldLevel != Data.level) {
                // Clearing the claim time lets the reward for the new level be claimed on the same
                // day.
                Data.dailyRewardClaimTime = 0;
                EventMgr.I.FireEvent(TEventType.VipLevelChanged, oldLevel, Data.level);
                
                D.I?.DebugFormat("Vip level changed: {0} -> {1}", oldLevel, Data.level);
                
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint,RedPointType.Building);
            }

            if (ntf.expDelta > 0) {
                EventMgr.I.FireEvent(TEventType.VipExpGot, ntf.expDelta);
                UIHelper.PopTips(LocalizationMgr.Format("Text_Vip_exp_buy_success_tip", ntf.expDelta));
            }

            EventMgr.I.FireEvent(TEventType.VipInfoChanged);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Vip);
        }

        [MsgHandler(MsgScopeType.Game)]
        private void OnVipSignAck(VipSignAck ack) {
            // A failed ack only shows the error tip and leaves Data unchanged; the two handlers
            // below follow the same pattern.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess) {
                UIHelper.PopErrCodeTips((ErrorCode)ack.errCode);
                return;
            }
            
            Data.signTime = ack.signTime;
            EventMgr.I.FireEvent(TEventType.VipSignStateChanged);

            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Vip);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Building);
        }
        
        [MsgHandler(MsgScopeType.Game)]
        private void OnVipClaimDailyRewardAck(VipClaimDailyRewardAck ack) {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess) {
                UIHelper.PopErrCodeTips((ErrorCode)ack.errCode);
                return;
            }
            
            Data.dailyRewardClaimTime = ack.claimTime;
            EventMgr.I.FireEvent(TEventType.VipDailyRewardStateChanged);

            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Vip);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Building);
        }

        [MsgHandler(MsgScopeType.Game)]
        private void OnVipShowAck(VipShowAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess) {
                UIHelper.PopErrCodeTips((ErrorCode)ack.errCode);
                return;
            }
            
            Data.hideVipIcon = ack.hide;
            EventMgr.I.FireEvent(TEventType.OnVipShowIconChange, ack.hide);
        }
        
        
        /// <summary>
        /// Handle of the pending expiry timer, or 0 when none is scheduled.
        /// </summary>
        private long mVipExpireTimer = 0;
    }
}
