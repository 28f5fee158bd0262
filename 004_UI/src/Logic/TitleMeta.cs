/*
 * Keeps the player's unlocked titles and the currently worn title in sync with the server.
 * unlockTitles maps a title config ID to an expire time, and titleId holds the worn title, with 0
 * meaning none. Unlock notifications add titles, show a get popup for each, purge expired titles
 * and update the title red points. Wearing and removing go through a local check, then a request
 * whose ack updates titleId and fires an event.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameEvent;
using Red;
using UI;
using UnityEngine;

namespace Logic
{
    [Name("title")]
    public class TitleMeta : PlayerMetaBase<TitleData>
    {
        public bool IsUnlockTitle(int cfgId)
        {
            return Data.IsUnlockTitle(cfgId);
        }

        public long GetTitleExpireTime(int cfgId)
        {
            // Returns 0 for a title that has never been unlocked.
            return Data.unlockTitles.GetValueOrDefault(cfgId);
        }

        public int CurTitleID
        {
            get
            {
                // Reading the current title can change state: a worn title that is no longer
                // unlocked is reset to 0 first.
                CheckCurTitleExpire();
                return Data.titleId;
            }
        }

        void CheckCurTitleExpire()
        {
            if (Data.titleId > 0 && !Data.IsUnlockTitle(Data.titleId))
            {
                Data.titleId = 0;
            }
        }

        public List<int> GetUnlockTitle()
        {
            return Data.unlockTitles.Keys.ToList();
        }

        public static bool IsTitleExpire(long expireTime)
        {
            return expireTime > 0 && expireTime > GameTime.Time;
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnUnlockTitleNtf(UnlockTitleNtf ntf)
        {
            foreach (var unlockTitle in ntf.unlockTitles)
            {
                // Overwrites any existing expire time with the one in the notification.
                Data.unlockTitles[unlockTitle.Key] = unlockTitle.Value;
                UIGetSkin.Open(0, unlockTitle.Key, UIGetSkinData.SkinType.Title);

            }

            // The pooled list is returned when the using scope ends, after the red-point update
            // below has read it.
            using var refreshList = ListPool<int>.Get(out var expireTitles);
            // Fills expireTitles with the titles removed as expired; the worn title is then
            // rechecked so it cannot point at one of them.
            Data.ClearExpireTitles(expireTitles);
            CheckCurTitleExpire();
            var newTitles = ntf.unlockTitles.Keys.ToList();
            // Newly unlocked titles are flagged in the red points and expired ones cleared.
            RedPointManager.Instance.UpdateReadData(RedPointType.PlayerTitle, newTitles, true);
            RedPointManager.Instance.UpdateReadData(RedPointType.PlayerTitle, expireTitles, false);
            EventMgr.I.FireEvent(TEventType.UpdatePlayerTitle, newTitles);
        }

        public ErrorCode TakeOnTitleReq(int cfgId)
        {
            var checkRet = CheckCanTakeOnTitle(cfgId);
            if (checkRet != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRet;
            }

            var req = new TakeOnTitleReq()
            {
                titleId = cfgId,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanTakeOnTitle(int cfgId)
        {
            if (CPlayerTitle.I(cfgId) == null)
            {
                return ErrCode.ErrCodePlayerTitleConfigNotFound;
            }

            if (!Data.IsUnlockTitle(cfgId))
            {
                return ErrCode.ErrCodePlayerTitleNotUnlock;
            }

            // Wearing the title already worn is rejected, as is any locked or unconfigured ID.
            if (Data.titleId == cfgId)
            {
                return ErrCode.ErrCodePlayerTitleAlreadyOn;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnTakeOnTitleAck(TakeOnTitleAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            Data.titleId = ack.titleId;
            UIHelper.PopTips("Text_Skin_Use_Success");
            EventMgr.I.FireEvent(TEventType.TakeOnPlayerTitle, ack.titleId);
        }

        public ErrorCode TakeOffTitleReq(int cfgId)
        {
            var checkRet = CheckCanTakeOffTitle(cfgId);
            if (checkRet != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRet;
            }

            // The success tip is shown when the request is sent, before the ack arrives, and the
            // server may still refuse it.
            UIHelper.PopTips("Text_Skin_Unload_Success");
            var req = new TakeOffTitleReq()
            {
                titleId = cfgId,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanTakeOffTitle(int cfgId)
        {
            if (CPlayerTitle.I(cfgId) == null)
            {
                return ErrCode.ErrCodePlayerTitleConfigNotFound;
            }

            if (!Data.IsUnlockTitle(cfgId))
            {
                return ErrCode.ErrCodePlayerTitleNotUnlock;
            }

            // Only the title currently worn can be taken off.
            if (Data.titleId != cfgId)
            {
                return ErrCode.ErrCodePlayerTitleNotOn;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnTakeOffTitleAck(TakeOffTitleAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The ID is saved before titleId is cleared so the event reports which title was
            // removed.
            var takeOffTitleId = Data.titleId;
            Data.titleId = 0;
            EventMgr.I.FireEvent(TEventType.TakeOffPlayerTitle, takeOffTitleId);
        }
    }
}
