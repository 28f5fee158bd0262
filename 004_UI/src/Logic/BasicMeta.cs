/*
 * Holds the player's basic profile and keeps it in step with the server: identity, level, sea
 * area, name, head image, head frame, display hero, game score and login counters. Public Req
 * methods check the request locally, send a game message and return an ErrorCode; server state
 * changes only arrive through the MsgHandler methods, which write Data and fire EventMgr events.
 * OnInit starts the client heartbeat and subscribes to language changes, and OnDestroy undoes
 * both. OnPostInit replays recent day, week and month resets. Heartbeat acks and server time
 * notices feed the ping helper and GameTime.
 */
using System;
using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
using Cysharp.Threading.Tasks.Triggers;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using GMDebug;
using Network;
using Red;
using UI;
using UnityEngine;
using Utils;

namespace Logic
{
    [GameCommon.Order(-210)]
    [Name(name: "basic")]
    public sealed class BasicMeta : PlayerMetaBase<BasicData>
    {
        /// <summary>
        /// Created in OnInit and nulled in OnDestroy, so SetHBEnabled is only usable between those
        /// two calls.
        /// </summary>
        private HeartBeat mClientHeartBeat;
        /// <summary>
        /// One request object is reused for every heartbeat; SendHeartbeat restamps its clientTS
        /// before each send.
        /// </summary>
        private alteria.C2GameHeartBeatReq mHBReq;

        public int UID => Data.uid;
        public string Name => Data.name;
        public int ServerID => Data.serverID;
        public string PayToken => Data.payToken;
        public int Level => Data.level;

        /// <summary>
        /// The next reset times come from ClockManager's timers, not from Data, so they track the
        /// local clock schedule.
        /// </summary>
        public long NextDayUpdateUtcTs => Singleton<ClockManager>.Instance.GetNextFireTime(TIMER_TYPE.EveryDay);
        public long NextWeekUpdateUtcTs => Singleton<ClockManager>.Instance.GetNextFireTime(TIMER_TYPE.EveryWeek);
        public long NextMonthUpdateUtcTs => Singleton<ClockManager>.Instance.GetNextFireTime(TIMER_TYPE.EveryMonth);
        public long PvpKilledNums => Data.pvpKilledNums;
        public int PlayerHeroDisplay => Data.playerHeroDisplay;
        public long CreateTime => Data.createTime;

        public long ServerOpenTime => Data.serverOpenTime;

        /// <summary>
        /// 初始大区信息，根据大区开放判断使用，最好不要修改
        /// </summary>
        public SeaAreaFlag OriginSeaArea => Data.originSeaArea;
        /// <summary>
        /// 尽量不要直接使用，因为业务上可能更改，需要使用 GetNewSeaAreaFlag 获取真实值进行判断
        /// </summary>
        public SeaAreaFlag SeaArea => Data.seaArea;
        
        public int ConsecLoginDays => Data.consecLoginDays;

        public int RandomSeed => Data.randomSeed;

        /// <summary>
        /// 获取玩家新大区信息
        /// </summary>
        public int GetNewSeaAreaFlag(int seaArea) => Data.originSeaAreaIndexNewArea.GetValueOrDefault(seaArea, seaArea);

        /// <summary>
        /// Succeeds when the current level equals or exceeds the required level; a level of 10
        /// against a requirement of 10 passes.
        /// </summary>
        public ErrorCode CheckLevelLimit(int level)
        {
            if (Level < level)
            {
                return ErrCode.ErrCodePlayerLevelTooLow;
            }
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Applies the same level test as CheckLevelLimit and sends nothing.
        /// </summary>
        public ErrorCode GetDailyNewsReq(int level)
        {
            if (Level < level)
            {
                return ErrCode.ErrCodePlayerLevelTooLow;
            }
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Run the base init first so Data is available before it is read for the SDK user, server
        /// and name.
        /// </summary>
        public override void OnInit()
        {
            base.OnInit();
            
            mHBReq = new alteria.C2GameHeartBeatReq();
            mClientHeartBeat = new HeartBeat(10000L, 3, SendHeartbeat, HeartbeatTimeOut);
            // The heartbeat object always exists, but it only runs when ClientConst.HBEnabled is
            // set; SetHBEnabled can start it later.
            if (ClientConst.HBEnabled)
            {
                mClientHeartBeat.StartHeartbeat();
            }
            Singleton<GARBEZO.SdkManager>.Instance.SetUserID(Player.ID.ToString());
            Singleton<GARBEZO.SdkManager>.Instance.SetServerID(Data.serverID);
            Singleton<GARBEZO.SdkManager>.Instance.SetUserName(Data.name);
            // OnDestroy removes this subscription from the static event, so the handler stops
            // running after destroy.
            GARBEZO.Localization.LocalizationMgr.OnLanguageChanged += OnLanguageChanged;

        }
        
        /// <summary>
        /// After init, recent period resets are replayed first, and then any pending custom head
        /// upload is applied.
        /// </summary>
        public override void OnPostInit()
        {
            base.OnPostInit();
            
            HandleDailyUpdate();
            HandleCustomHeadImage();
        }

        /// <summary>
        /// A stored path means a custom head image was uploaded in an earlier session and not yet
        /// requested. It is sent with headCfgId 0, and the pref is cleared whatever
        /// ReqChangePlayerHead returns, so it is tried only once.
        /// </summary>
        public void HandleCustomHeadImage()
        {
            string path = GamePlayerPrefs.GetString("OnPickCameraUploadComplete", "");
            GARBEZO.D.I?.InfoFormat("HandleCustomHeadImage path: {0}", path);
            if (!string.IsNullOrEmpty(path))
            {
                ReqChangePlayerHead(0, path);
                GamePlayerPrefs.Set("OnPickCameraUploadComplete", "");
            }
        }

        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnLevelExpUpdatedNtf(alteria.LevelExpUpdatedNtf ntf)
        {
            // A notice with a lower level than the cached one is ignored, so an out-of-order
            // message cannot lower the level.
            if (ntf.level < Data.level)
            {
                return;
            }
            Data.level = ntf.level;
            // Without the tips flag the new level is stored silently, and this return also skips
            // the experience event below.
            if (!ntf.isTips)
            {
                return;
            }
            int oldLevel = ntf.oldLevel;
            if (ntf.level != oldLevel)
            {
                // Steps through each level gained so every listener sees single-level changes with
                // Data.level matching. From 5 to 8, for example, it fires (5,6), (6,7) and (7,8).
                for (int level = oldLevel + 1; level <= ntf.level; level++)
                {
                    Data.level = level;
                    EventMgr.I.FireEvent(TEventType.PlayerLevelChanged, level - 1, level);
                    EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Building);
                }

                this.GetMeta<GiftMeta>().HandleGrowthFund(false);
            }
            // 不管是否升级，都刷新经验条
            EventMgr.I.FireEvent(TEventType.PlayerExpChanged, 0L);
        }
        
        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnDayUpdateNtf(alteria.DayUpdateNtf ntf)
        {
            // The timestamp is stored before the player hook and event run, so both see the new
            // reset time; HandleDailyUpdate also reads it on the next login.
            Data.lastDayUpdateUtcTs = ntf.updateTs;
            Player.OnDayUpdate();
            EventMgr.I.FireEvent(TEventType.DayUpdateWithCache);
        }
        
        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnPopTipsNtf(alteria.PopTipsNtf ntf)
        {
            try
            {
                string tid = ntf.tid;
                List<string> args = ntf.args;
                // Tips with arguments go through localized formatting. The strings are copied into
                // an object array because Format takes params objects.
                if (args.Count > 0)
                {
                    object[] formatArgs = new object[args.Count];
                    for( int i = 0; i < args.Count; i++)
                    {
                        formatArgs[i]=args[i];
                    }

                    UIHelper.PopTips(GARBEZO.Localization.LocalizationMgr.Format(tid, formatArgs));
                }
                else
                {
                    UIHelper.PopTips(tid);    
                }
            }
            catch (Exception e)
            {
                // Any failure is logged with the tip id and its joined arguments rather than
                // thrown out of the message handler.
                GARBEZO.D.I?.ErrorFormat("OnPopTipsNtf error: {0} {1} {2}", e, ntf.tid, string.Join(",", ntf.args));
            }
        }

        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnWeekUpdateNtf(alteria.WeekUpdateNtf ntf)
        {
            Data.lastWeekUpdateUtcTs = ntf.updateTs;
            Player.OnWeekUpdate();
            EventMgr.I.FireEvent(TEventType.WeekUpdate);
        }

        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnMonthUpdateNtf(alteria.MonthUpdateNtf ntf)
        {
            // Unlike day and week updates, the month update calls no Player hook.
            Data.lastMonthUpdateUtcTs = ntf.updateTs;
            EventMgr.I.FireEvent(TEventType.MonthUpdate);
        }

        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnUpdatePvpKilledNumsNtf(alteria.UpdatePvpKilledNumsNtf ntf)
        {
            Data.pvpKilledNums = ntf.pvpKilledNums;
            EventMgr.I.FireEvent(TEventType.PvpKilledNumsChanged);
        }

        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnUpdateOriginSeaAreaInfoNtf(alteria.UpdateOriginSeaAreaInfoNtf ntf)
        {
            // Entries are merged into the existing remap; keys absent from the notice keep their
            // old mapping.
            foreach (var originSeaArea in ntf.originSeaAreaInfos)
            {
                Data.originSeaAreaIndexNewArea[originSeaArea.Key] = originSeaArea.Value;
            }
            // The current area is rebuilt from the original area through the remap. For example,
            // origin 3 with {3: 7} gives 7, and with no entry for 3 it stays 3.
            SeaAreaFlag currentSeaArea = (SeaAreaFlag)Data.originSeaAreaIndexNewArea.GetValueOrDefault((int)Data.originSeaArea, (int)Data.originSeaArea);
            
            // Preview activities are rebuilt and SeaAreaChanged is fired only on a real change, so
            // repeated notices with the same map do nothing.
            if (currentSeaArea != Data.seaArea)
            {
                Data.seaArea = currentSeaArea;
                this.GetMeta<ActivityMeta>().HandleAllPreviewActivity();
                EventMgr.I.FireEvent(TEventType.SeaAreaChanged);

            }
        }

        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnLoginDaysChangedNtf(alteria.LoginDaysChangedNtf ntf)
        {
            Data.consecLoginDays = ntf.consecLoginDays;
            EventMgr.I.FireEvent(TEventType.LoginDaysChanged);
        }

        public override void OnDestroy()
        {
            // Teardown runs in reverse order of OnInit, and the heartbeat is stopped before the
            // base meta is destroyed.
            GARBEZO.Localization.LocalizationMgr.OnLanguageChanged -= OnLanguageChanged;
            
            mClientHeartBeat?.Destroy();
            mClientHeartBeat = null;
            
            base.OnDestroy();
        }

        public void ReceiveBindRewardReq()
        {
            // An already bound account only shows the success tip and sends no request.
            if (Data.bindAccount)
            {
                UIHelper.PopTips("Text_Bind_Account_Success");
                return;
            }
            SendGameMsg(new ReceiveBindRewardReq());
        }
        
        public void SetHBEnabled(bool enabled)
        {
            if (enabled)
            {
                 // The IsWork check keeps an already running heartbeat from being started a second
                 // time.
                 if (!mClientHeartBeat.IsWork)
                 {
                     mClientHeartBeat.StartHeartbeat();
                 }   
            }
            else
            {
                mClientHeartBeat.StopHeartbeat();
            }
        }
        
        private void SendHeartbeat()
        {
            // The ack echoes clientTS back, and OnC2GameHeartBeatAck turns it into a ping value.
            mHBReq.clientTS = Singleton<THelper.PingHelper>.Instance.GetPingTimeStamp();
            SendGameMsg(mHBReq);
        }
        
        private void OnLanguageChanged(string lang)
        {
            var msg = new ChangeLangReq
            {
                lang = lang
            };
            SendGameMsg(msg);
        }
        
        /// <summary>
        /// Fires cached reset events on login when a reset happened shortly before. With a gap
        /// under 3000 in GameTime.Time units, for example a now of 10000 and a last day update at
        /// 8500, DayUpdateWithCache fires; the three checks are independent.
        /// </summary>
        private void HandleDailyUpdate()
        {
            long nowTs = GameTime.Time;
            int firstLoginUpdateInSecond = 3000;
            if (nowTs - Data.lastDayUpdateUtcTs < firstLoginUpdateInSecond)
            {
                EventMgr.I.FireEvent(TEventType.DayUpdateWithCache);
            }
            
            if (nowTs - Data.lastWeekUpdateUtcTs < firstLoginUpdateInSecond)
            {
                EventMgr.I.FireEvent(TEventType.WeekUpdate);
            }
            
            if (nowTs - Data.lastMonthUpdateUtcTs < firstLoginUpdateInSecond)
            {
                EventMgr.I.FireEvent(TEventType.MonthUpdate);
            }
        }
        
        private void HeartbeatTimeOut()
        {

        }
        
        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnC2GameHeartBeatAck(C2GameHeartBeatAck msg)
        {
            // The round-trip ping is measured from the clientTS this client stamped in
            // SendHeartbeat.
            int ping = Singleton<THelper.PingHelper>.Instance.GetPingTimeStampDiff(msg.clientTS);
            Singleton<THelper.PingHelper>.Instance.AddByTag("game_ping", ping);
            
            mClientHeartBeat?.OnHeartbeatAck();
            // The server time is applied together with the measured ping; OnUpdateServerTimeNtf
            // passes 0 because it has no round trip.
            GameTime.UpdateTime(msg.serverTS, ping);
        }

        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnUpdateServerTimeNtf(UpdateServerTimeNtf ntf)
        {
            GameTime.UpdateTime(ntf.serverTs, 0L);
        }

        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnReceiveBindRewardAck(ReceiveBindRewardAck ack)
        {
            // A failed ack leaves bindAccount false, so ReceiveBindRewardReq will send again.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            Data.bindAccount = true;
            UIHelper.PopTips("Text_Bind_Account_Success");
        }
        
        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnSetLogEnableNtf(SetLogEnableNtf ntf)
        {
            try
            {
                GARBEZO.D.SetEnable(ntf.enable, ntf.logLevel);
                if (ntf.enable)
                {
                    // The dispatcher is only created when logging is turned on; turning it off
                    // goes through SetEnable and the helper alone.
                    GARBEZO.LogDispatcher.TryCreate();
                }
                Singleton<GARBEZO.TgsHelper>.Instance.OnLogEnabledChanged(ntf.enable, ntf.logLevel);
            }
            catch (Exception e)
            {
                GARBEZO.D.I?.Error($"SetLogEnableNtf error: {e}");
            }
        }

        public void SendGmCmd(string cmdName, string rawCmd, int uid, bool isPlayerGM = true)
        {
            // A null or all-whitespace command is logged and dropped before anything is sent.
            rawCmd = rawCmd?.Trim();
            if (string.IsNullOrWhiteSpace(rawCmd))
            {
                GARBEZO.D.I?.Error("GM指令不能为空");
                return;
            }

            // Names are lowercased and given a "gm" prefix when it is missing. "AddItem" becomes
            // "gmadditem", while "GMReset" becomes "gmreset" with no second prefix.
            cmdName = cmdName.ToLower();
            if (!cmdName.StartsWith("gm", StringComparison.Ordinal))
            {
                cmdName = "gm" + cmdName;
            }
            
            // A uid of 0 targets this player's own UID.
            uid = uid == 0 ? UID : uid;
            
            GmCmdReq req = new GmCmdReq
            {
                cmd = rawCmd,
                playerID = Player.ID,
                uid = uid,
                isPlayerGM = isPlayerGM,
                cmdName = cmdName
            };
            
            SendGameMsg(req);
        }
        
        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnGmCmdAck(alteria.GmCmdAck ack)
        {
            GARBEZO.D.I?.Info($"GMACK {ack.cmdName}: errCode: {ack.errCode}, ackData: {ack.ackData}");
            // Any nonzero error code ends handling after the log line.
            if (ack.errCode != 0)
            {
                return;
            }
            
            // 需要先登出账号，再重启APP
            if (ack.cmdName == "gmdeleteapprovedudid" || ack.cmdName == "gmtgsapprovedudid")
            {
                Singleton<NetManager>.Instance.Disconnect("TgsApprovedUdid");
                Singleton<GARBEZO.TgsHelper>.Instance.Logout(null);
                GameApp.I.StartupAsync().Forget();
            }
        }
        
        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnRemoteGmCmdNtf(alteria.RemoteGmCmdNtf ntf)
        {
            // Commands pushed by the server are run through the local GM dispatcher, with the flag
            // set to true for remote commands.
            Singleton<GMDebug.GMDebug>.Instance.DispatchGM(ntf.cmd, true);
        }

        public bool ChangeNameIsFree()
        {
            // Only the first rename is free; OnChangeNameAck increments the count on each
            // successful rename.
            return Data.changeNameCount == 0;
        }

        public long LastChangeNameTs => Data.lastChangeNameTs;
        public int UsedFrameCfgId => Data.usedFrameCfgId;
        public int PlayerHeadCfgId => Data.headCfgId;
        public string CustomHeadUrl => Data.customHeadUrl;

        /// <summary>
        /// A skin counts as permanent only if it is owned and its expiry is -1; any other expiry
        /// returns false.
        /// </summary>
        public bool IsHavePermanentSkin(int skinId)
        {
            if (!Data.IsHaveSkin(skinId))
            {
                return false;
            }
            return Data.GetExpiredTime(skinId) == -1L;
        }
        
        public bool IsUnlockFrame(int frameCfgId)
        {
            return Data.IsUnlockFrame(frameCfgId);
        }
        
        public long GetPlayerFrameExpireTime(int frameCfgId)
        {
            // A frame with no entry gives 0.
            return Data.unlockFrameTimes.GetValueOrDefault(frameCfgId);
        }
        
        public bool IsGameScoreSubmitted => Data.gameScore > 0;

        /// <summary>
        /// The checks run asynchronously because the last one filters the nickname through the SDK.
        /// The name sent is the caller's original string; the space-stripped copy exists only
        /// inside CheckCanChangeName.
        /// </summary>
        public async UniTask<ErrorCode> ReqChangeName(string name)
        {
            var ret = await CheckCanChangeName(name);
            if (!ret)
            {
                return ret;
            }
            
            var msg = new ChangeNameReq
            {
                name = name
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// A head is either a configured avatar id or a custom URL, never both; a null or empty URL
        /// is sent as "".
        /// </summary>
        public ErrorCode ReqChangePlayerHead(int headCfgId, string customHeadUrl)
        {
            ErrorCode ret = CheckCanChangePlayerHead(headCfgId, customHeadUrl);
            if (!ret)
            {
                return ret;
            }
            var msg = new ChangePlayerHeadReq
            {
                headCfgId = headCfgId,
                customHeadUrl = string.IsNullOrEmpty(customHeadUrl) ? "" : customHeadUrl
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqUsePlayerHeadFrame(int frameCfgId)
        {
            ErrorCode ret = CheckCanUsePlayerHeadFrame(frameCfgId);
            if (!ret)
            {
                return ret;
            }
            var msg = new UsePlayerHeadFrameReq
            {
                frameCfgId = frameCfgId
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        public ErrorCode ReqChangeDisplayHero(int heroCfgID)
        {
            // The checks run in order: hero config exists, hero is owned, and hero is not already
            // displayed. The last one compares against the hero's DressID, which is also the value
            // the ack stores.
            if (CHero.I(heroCfgID) == null)
            {
                return ErrCode.ErrCodeHeroConfigNotFound;
            }

            var hero = this.GetMeta<HeroMeta>().GetHeroWithCfgID(heroCfgID);
            if (hero == null)
            {
                return ErrCode.ErrCodeHeroNotGain;
            }
            if (Data.playerHeroDisplay == hero.DressID)
            {
                return ErrCode.ErrCodeHeroIsDisplaying;
            }

            var msg = new ChangeDisplayHeroReq { heroCfgId = heroCfgID };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 发送游戏分数至服务器
        /// </summary>
        /// <param name="score">发送的分数</param>
        public ErrorCode ReqGameScore(int score, int openWay, bool bySubmit)
        {
            // Only one score can be submitted. The score is stored locally before the send, so a
            // second call returns ErrCodeGameScoreAlreadyRequested even before the ack arrives.
            if (Data.gameScore > 0)
            {
                return ErrCode.ErrCodeGameScoreAlreadyRequested;
            }
            if (score <= 0)
            {
                return ErrCode.ErrCodeGameScoreInvalid;
            }

            // OnGameScoreAck later overwrites this with the score the server returns.
            Data.gameScore = score;
            var msg = new GameScoreReq { score = score, openWay = openWay, bySubmit = bySubmit };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        public void ChangeDisplayHero(int cfgID)
        {
            // An unchanged id fires no event.
            if (Data.playerHeroDisplay == cfgID)
            {
                return;
            }
            Data.playerHeroDisplay = cfgID;
            
            EventMgr.I.FireEvent(TEventType.PlayerDisaplayHeroChanged, cfgID);
        }

        private async UniTask<ErrorCode> CheckCanChangeName(string name)
        {
            // Spaces are stripped before every check. For example, "Player 1" becomes "Player1",
            // which fails the case-insensitive "player" prefix test.
            name = name.Replace(" ", "");
            if(string.IsNullOrEmpty(name))
            {
                return ErrCode.ErrCodeInvalidName;    
            }
            if (name == Data.name)
            {
                return ErrCode.ErrCodeUnChangeName;
            }
            if (name.ToLower().StartsWith("player"))
            {
                return ErrCode.ErrCodeInvalidName;    
            }
            // The gem cost is only checked after the free rename is used; the resource error is
            // returned as is.
            if (!ChangeNameIsFree())
            {
                var ret = this.GetMeta<ResMeta>().IsResEnough(GameCommon.Const.ResID.GEM, CConstCfg.Instance.ChangeNameGems);
                if (!ret)
                {
                    return ret;
                }
            }

            if (GameTime.Time - LastChangeNameTs < CConstCfg.Instance.ChangeNameCD)
            {
                return ErrCode.ErrCodeChangeNameTooOften;
            }

            var banExpTime = Data.nameBanExpireTime;
            // An active ban shows a tip with its expiry before the error is returned; the SDK
            // filter is reached only when every local check passes.
            if (banExpTime > GameTime.Time)
            {
                UIHelper.PopTips(GARBEZO.Localization.LocalizationMgr.Format("Text_Name_Violation_Tips", UIHelper.FormatDateTime(banExpTime)));
                return ErrCode.ErrCodeNameBan;
            }

            return await Singleton<GARBEZO.TgsHelper>.Instance.FilterNickName(name);
        }

        private ErrorCode CheckCanChangePlayerHead(int headCfgId, string customHeadUrl)
        {
            // Both arguments empty is rejected. An unknown avatar id is rejected before the
            // both-set check, so (unknown id, URL) returns ErrCodeInvalidHeadImage.
            if (headCfgId == 0 && String.IsNullOrEmpty(customHeadUrl))
            {
                return ErrCode.ErrCodeHeadImageInvalidParam;
            }
            if (headCfgId != 0 && !CPersonalizeAvatarCfg.ContainsKey(headCfgId))
            {
                return ErrCode.ErrCodeInvalidHeadImage;    
            }
            //同时含有 customHeadUrl 和 headCfgId > 0 则参数错误
            if (!string.IsNullOrEmpty(customHeadUrl) && headCfgId != 0)
            {
                return ErrCode.ErrCodeHeadImageInvalidParam;
            }
            // The head image ban only blocks custom URLs; configured avatars skip it.
            if (!string.IsNullOrEmpty(customHeadUrl))
            {
                var banExpTime = Data.headBanExpireTime;
                if (banExpTime > GameTime.Time)
                {
                    UIHelper.PopTips(GARBEZO.Localization.LocalizationMgr.Format("Text_Avatar_Violation_Tips", UIHelper.FormatDateTime(banExpTime)));
                    return ErrCode.ErrCodeHeadImageBan;
                }
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        private ErrorCode CheckCanUsePlayerHeadFrame(int frameCfgId)
        {
            return Data.CheckCanUseHeadFrame(frameCfgId);
        }

        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnChangeNameAck(ChangeNameAck ack)
        {
            // A success ack with an empty name is ignored, so neither the name nor the rename
            // count changes.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess || string.IsNullOrEmpty(ack.name))
            {
                return ;
            }
            
            Data.name = ack.name;
            Data.changeNameCount++;
            
            EventMgr.I.FireEvent(TEventType.PlayerNameChanged);
        }

        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnUpdateBanNameNtf(UpdateBanNameNtf ntf)
        {
            // The server's name replaces the local one directly, and no PlayerNameChanged event is
            // fired.
            Data.nameBanExpireTime = ntf.nameBanExpireTime;
            Data.name = ntf.name;
        }

        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnUpdateHeadInfoNtf(alteria.UpdateHeadInfoNtf ntf)
        {
            // The head fields are overwritten directly with no event, unlike
            // OnChangePlayerHeadAck.
            Data.customHeadUrl = ntf.customHeadUrl;
            Data.headCfgId = ntf.headCfgId;
            Data.headBanExpireTime = ntf.headBanExpireTime;
        }

        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnChangePlayerHeadAck(alteria.ChangePlayerHeadAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return ;
            }
            Data.headCfgId = ack.headCfgId;
            // The old URL is read before it is overwritten so its cached icon data can be
            // released.
            var lastHeadUrl = Data.customHeadUrl;
            Data.customHeadUrl = ack.customHeadUrl;
            //之前是自定义头像，清除之前使用的头像数据存储
            if (!string.IsNullOrEmpty(lastHeadUrl))
            {
                Singleton<HeadIconManage>.Instance.RemoveHeadIconData(lastHeadUrl);
            }
            
            EventMgr.I.FireEvent(TEventType.PlayerHeadChanged);
        }

        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnUsePlayerHeadFrameAck(alteria.UsePlayerHeadFrameAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return ;
            }
            Data.usedFrameCfgId = ack.frameCfgId;
            // Expired frames are pruned after each frame change.
            Data.ClearExpireHeadFrame();
            
            EventMgr.I.FireEvent(TEventType.PlayerHeadFrameChanged);
        }

        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnUnlockHeadFrameNtf(alteria.UnlockHeadFrameNtf ntf)
        {
            //更新界面
            foreach (var item in ntf.unlockFrameCfgIds)
            {
                // Each unlocked frame records its time and opens the skin-get window once, so a
                // notice with three frames opens three windows.
                Data.unlockFrameTimes[item.Key] = item.Value;
                // 弹UIGetSkin界面
                UIGetSkin.Open(0L, item.Key, UIGetSkinData.SkinType.AvatarFrame);
            }
            //更新使用的头像框
            Data.usedFrameCfgId = ntf.frameCfgId;
            Data.ClearExpireHeadFrame();
            
            EventMgr.I.FireEvent(TEventType.PlayerHeadFrameChanged);
            EventMgr.I.FireEvent(TEventType.OnPersonalizeHeadFrameUnlock, ntf.unlockFrameCfgIds);
        }

        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnChangeDisplayHeroAck(alteria.ChangeDisplayHeroAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return ;
            }
            var hero = this.GetMeta<HeroMeta>().GetHeroWithCfgID(ack.heroCfgId);
            // The display is stored as the owned hero's DressID; if the hero is not found, the raw
            // config id from the ack is used instead.
            int heroCfgID = hero?.DressID ?? ack.heroCfgId;

            ChangeDisplayHero(heroCfgID);
        }
        
        [MsgHandler(MsgScopeType.PLAYER)]
        private void OnGameScoreAck(alteria.GameScoreAck ack)
        {
            // The server's score replaces the one stored by ReqGameScore; a value of 0 makes
            // IsGameScoreSubmitted false again.
            Data.gameScore = ack.score;
        }
    }
}
