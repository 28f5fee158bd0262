/*
 * Tracks the trial battles that unlock a hero's talents. Data.heroTalentTrailIDs maps each
 * available trail's talent cfg id to a unit id and is filled by the update notification;
 * openHeroTalentTrailIDs holds trails already started. The finish notification removes the trail
 * from both, adds the talent to the hero's unlocked list and recomputes numerics. Starting goes
 * through CheckCanStartHeroTalentTrail, then the request, then the ack that marks the trail open.
 * A once-per-day red point per hero is kept in player prefs.
 */
namespace Logic
{
    using alteria;
    using GameCommon;
    using GameCommon.Cfg;
    using System.Collections.Generic;
    using UI;
    using GameCommon.Hero;
    using UnityEngine.Pool;
    using GameEvent;
    /// <summary>
    /// 英雄的个性化将领可开启的试炼副本逻辑处理
    /// </summary>
    public sealed partial class HeroMeta
    {
        /// <summary>
        /// 可进行的士兵实验配置ID列表
        /// </summary>
        public IReadOnlyCollection<int> HeroTalentTrailIDs => Data.heroTalentTrailIDs.Keys;

        // 上一次打开个人羁绊试炼UI的时间
        private const string HERO_TALENT_TRAIL_LAST_OPEN_TIME_KEY = "hero_talent_trail_last_open_time_key";

        // 所有出现的士兵实验怪物ID信息
        public long GetHeroTalentTrailUnitID(int cfgID)
        {
            // An unknown cfg id leaves id at its default, so 0 is returned.
            Data.heroTalentTrailIDs.TryGetValue(cfgID, out var id);
            return id;
        }

        // 是否已经开始 试炼
        public bool IsOpenHeroTalentTrail(int cfgID)
        {
            return Data.openHeroTalentTrailIDs.Contains(cfgID);
        }

        // 通过試煉ID获取 英雄ID
        public HeroData GetHeroDataByTalentTrailID(int talentTrailID)
        {
            // The trail id maps to a hero group id through CHero's index; 0 means no mapping and
            // gives null, otherwise the owned hero for that group is looked up.
            int heroGroupID = CHero.Instance.TalentTrailI2HeroGroup.GetValueOrDefault(talentTrailID);
            if (heroGroupID != 0)
                return Data.GetHeroWithCfgID(heroGroupID);
            return null;
        }

        #region 请求开始试炼 开启试炼
        // 启动某个副本试炼
        public ErrorCode ReqStartHeroTalentTrail(int talentTrailID)
        {
            ErrorCode errCode = CheckCanStartHeroTalentTrail(talentTrailID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;
            var req = new StartHeroTalentTrailReq
            {
                talentCfgID = talentTrailID,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        // 检查是否可以开启个性化将领试炼 （开始试炼)
        public ErrorCode CheckCanStartHeroTalentTrail(int talentTrailID)
        {
            CHeroTalentCfg talentCfg = CHeroTalent.I(talentTrailID);
            if (talentCfg == null)
                return ErrCode.ErrCodeHeroTalentCfgNotExist;

            // A talent with TrialMonster 0 has no trail; AutoUnlockSkill unlocks such talents
            // directly by stars.
            if (talentCfg.TrialMonster == 0)
                return ErrCode.ErrCodeHeroTalentTrailNotExist;

            HeroData hd = GetHeroDataByTalentTrailID(talentTrailID);
            if (hd == null)
                return ErrCode.ErrCodeHeroNotExist;

            if (hd.unlockTalentIDs.Contains(talentTrailID))
                return ErrCode.ErrCodeHeroTalentAlreadyUnlock;

            // GetHaveStar combines starLevel and starStep into one value that is compared with the
            // talent's NeedsStar.
            int haveStar = HeroUtils.GetHaveStar(hd.starLevel, hd.starStep);
            if (haveStar < talentCfg.NeedsStar)
            {
                return ErrCode.ErrCodeHeroTalentTrailNotUnlock;
            }

            // With more than one trail available, only the lowest id among this hero's talents
            // that are in the available map may start. If 1201 and 1203 are both available, asking
            // for 1203 returns ErrCodeHeroTalentTrailPreOne.
            if (Data.heroTalentTrailIDs.Count > 1)
            {
                var heroCfg = CHero.I(hd.cfgID);
                using (CollectionPool<List<int>, int>.Get(out var validTalentCfgIds))
                {
                    foreach (var talentCfgItem in heroCfg.HeroTalent)
                    {
                        if (Data.heroTalentTrailIDs.ContainsKey(talentCfgItem))
                        {
                            validTalentCfgIds.Add(talentCfgItem);
                        }
                    }
                    // 小的ID怪优先解锁
                    validTalentCfgIds.Sort();

                    if (talentTrailID != validTalentCfgIds[0])
                    {
                        return ErrCode.ErrCodeHeroTalentTrailPreOne;
                    }
                }
            }

            if (IsOpenHeroTalentTrail(talentTrailID))
            {
                return ErrCode.ErrCodeHeroTalentTrailAlreadyOpen;
            }

            if (talentCfg.TrialCost.Count > 0)
            {
                using (CollectionPool<Dictionary<int, int>, KeyValuePair<int, int>>.Get(out var materials))
                {
                    // TrialCost is a flat list of item id and count pairs, so it steps by two;
                    // repeated ids are summed, so [7, 2, 7, 3] asks for 5 of item 7.
                    for (int i = 0; i < talentCfg.TrialCost.Count; i += 2)
                    {
                        var itemCfgID = talentCfg.TrialCost[i];
                        var itemNum = talentCfg.TrialCost[i + 1];
                        materials[itemCfgID] = materials.GetValueOrDefault(itemCfgID) + itemNum;
                    }

                    ErrorCode result = this.GetMeta<StorageMeta>().CheckItemEnoughForDict(materials);
                    if (!result)
                    {
                        return result;
                    }
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        // 开始进度回应回调
        [MsgHandler(MsgScopeType.Player)]
        private void OnStartHeroTalentTrailAck(StartHeroTalentTrailAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            UIHelper.PopTips("Text_Talent_open_tip1");

            // Marking the trail open makes IsOpenHeroTalentTrail true, which blocks another start
            // request for it.
            Data.openHeroTalentTrailIDs.Add(ack.talentCfgID);

            // 刷新显示效果, 变成没有火焰的NPC, 点击后进入副本
            Event.FireEvent(TEventType.RefreshHeroTalentTrailNpc, ack.talentCfgID);
        }
        #endregion

        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateHeroTalentTrailIDNtf(UpdateHeroTalentTrailIDNtf ntf)
        {
            // Inserts or replaces the unit id for the trail; start checks and the NPC creation
            // event rely on this entry.
            Data.heroTalentTrailIDs[ntf.talentCfgID] = ntf.unitID;

            // 创建临时NPC,
            Event.FireEvent(TEventType.CreateHeroTalentTrailNpc, ntf.talentCfgID);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnFinishHeroTalentTrailNtf(FinishHeroTalentTrailNtf ntf)
        {
            int talentCfgID = ntf.talentCfgID;
            // Both maps drop the trail before the talent is unlocked on the hero, so the trail can
            // no longer be started.
            Data.heroTalentTrailIDs.Remove(talentCfgID);
            Data.openHeroTalentTrailIDs.Remove(talentCfgID);

            // 开放该将领的羁绊
            HeroData hd = GetHeroDataByTalentTrailID(talentCfgID);
            if (hd != null)
            {
                hd.unlockTalentIDs.Add(talentCfgID);
                UpdateHeroNumeric(hd);
            }

            Event.FireEvent(TEventType.RemoveHeroTalentTrailNpc, talentCfgID);
            // 刷新显示效果, 变成没有火焰的NPC, 点击后消息提示已经击败了
            Event.FireEvent(TEventType.RefreshHeroTalentTrailNpc, talentCfgID);
        }

        // 前往试炼
        public bool CheckCanShowHeroTalentTrailRedPoint(int heroCfgID)
        {
            CHeroCfg heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
                return false;
            HeroData hd = GetHeroWithCfgID(heroCfgID);
            if (hd == null)
                return false;

            // The red point shows for the first talent that is still locked, has a config, is
            // within the hero's star value, and whose stored timestamp for this hero is not from
            // the current day.
            foreach (var talentCfgID in heroCfg.HeroTalent)
            {
                if (hd.unlockTalentIDs.Contains(talentCfgID))
                    continue;

                CHeroTalentCfg talentCfg = CHeroTalent.I(talentCfgID);
                if (talentCfg == null)
                    continue;
                int heroCurStart = HeroUtils.GetHaveStar(hd.starLevel, hd.starStep);
                if (heroCurStart < talentCfg.NeedsStar)
                    continue;
                //上次打开
                long lastOpenTime = GamePlayerPrefs.GetLongByRole($"{HERO_TALENT_TRAIL_LAST_OPEN_TIME_KEY}_{heroCfgID}", 0);
                //当天
                if (GameTime.InSameDay(lastOpenTime))
                    continue;
                return true;
            }
            return false;
        }

        public void ReadHeroTalentTrailRedPoint(int heroCfgID)
        {
            // Stores the current time under a key joining the constant with the hero cfg id, which
            // hides the red point for the rest of that day.
            GamePlayerPrefs.SetLongByRole($"{HERO_TALENT_TRAIL_LAST_OPEN_TIME_KEY}_{heroCfgID}", GameTime.Time);
        }
    }
}
