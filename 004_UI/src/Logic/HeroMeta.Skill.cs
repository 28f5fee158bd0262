/*
 * Covers hero skills on the client. That includes auto-use settings, trigger and cooldown data in
 * Data.SkillTriggerInfos, upgrade checks and requests, and skill slot unlocking. It also covers
 * the active (sweetheart) skill with its daily free uses and resource cost, special skills and
 * their trigger effects, the hero-hurt selection skill, and the reciprocal treaty buff with its
 * reward counters and NPC. Requests follow a check-then-send pattern and return an ErrorCode. Acks
 * and notifications update Data, recompute hero numerics when skill levels change, and fire events
 * for the UI and red points.
 */
namespace Logic
{
    using alteria;
    using GameCommon;
    using GameCommon.Cfg;
    using GameCommon.Const;
    using GameCommon.Hero;
    using GameCommon.Pool;
    using System.Collections.Generic;
    using System.Linq;
    using UI;
    using GameEvent;
    using Red;

    public sealed partial class HeroMeta
    {
        /// <summary>
        /// Free active-skill uses left today; OnDayUpdate resets it and each accepted use
        /// decrements it.
        /// </summary>
        public int FreeSkillCount => Data.freeSkillCount;

        // 确认这个主动技能是否自动放
        public bool IsAutoUseSkill(int skillID)
        {
            // A skill with no stored entry reads as 0; only an entry equal to AutoUse counts.
            return Data.skillAutoUseTypes.GetValueOrDefault(skillID, 0) == (int)SkillAutoUseType.AutoUse;
        }

        //获取技能的是否自动使用
        public SkillAutoUseType GetSkillAutoUseType(int skillID)
        {
            return (SkillAutoUseType)Data.skillAutoUseTypes.GetValueOrDefault(skillID, 0);
        }

        //获取技能的触发信息
        public SkillTriggerData GetSkillTriggerData(int skillID)
        {
            return Data.SkillTriggerInfos.GetValueOrDefault(skillID);
        }

        public bool CheckSkillInCD(int skillId)
        {
            // A skill with no trigger info is never in cooldown.
            if (!Data.SkillTriggerInfos.TryGetValue(skillId, out var data))
                return false;

            var now = GameTime.Time;
            // Skills configured with more than one use stay usable while uses remain, whatever
            // cdEndTime says: with a max of 3 and 1 left, false is returned even before cdEndTime.
            // Single-use skills, or skills with no uses left, fall back to now < cdEndTime.
            var isInCD = now < data.cdEndTime;
            // 不需要自动处理的技能, 在次数用完之前.  可用次数为0和CD为0等价, 某些技能只能使用一次
            if (CHeroSkill.Instance.SkillId2MaxUseNum.GetValueOrDefault(skillId) > 1 && data.leftUseSkillCount > 0)
            {
                return false;
            }
            return isInCD;
        }

        public int GetSkillLeftUseCount(int skillId)
        {
            if (Data.SkillTriggerInfos.TryGetValue(skillId, out var data))
            {
                return data.leftUseSkillCount;
            }
            // Without trigger info, the count is the SkillUseNum of the config for the current
            // level ignoring extra levels, and only for skills with a configured max use count of
            // at least 1; otherwise 0.
            if (CHeroSkill.Instance.SkillId2MaxUseNum.GetValueOrDefault(skillId) >= 1)
            {
                int useCount = GetSkillLevel(skillId, true);
                int skillLevelCfgId = HeroUtils.GenHeroSkillID(skillId, useCount);
                if (CHeroSkill.I(skillLevelCfgId) is CHeroSkillCfg skillLevelCfg)
                    return skillLevelCfg.SkillUseNum;
            }
            return 0;
        }

        public long GetSkillCDEndTime(int skillId)
        {
            if (Data.SkillTriggerInfos.TryGetValue(skillId, out var data))
            {
                return data.cdEndTime;
            }
            return 0;
        }
        #region 英雄技能升级
        //检查英雄是否可以升级技能
        public bool CheckHeroSkillUpWithCfgID(int heroCfgID, bool showObtain = false)
        {
            var heroData = Data.GetHeroWithCfgID(heroCfgID);
            if (heroData == null)
                return false;

            return CheckHeroSkillUp(heroData.id, showObtain);
        }

        //检查英雄是否可以升级技能
        public bool CheckHeroSkillUp(long heroID, bool showObtain = false)
        {
            var heroData = Data.GetHeroWithID(heroID);
            if (heroData == null)
                return false;

            var skillIDs = new List<int>();

            //收集英雄配置中的技能信息
            foreach (int heroSkinCfgId in GetCanUseHeroSkin(heroData.cfgID))
            {
                var heroSkinCfg = CHeroSkin.I(heroSkinCfgId);
                if (null == heroSkinCfg)
                    continue;

                skillIDs.AddRange(heroSkinCfg.SkillList);
            }

            foreach (var skillID in skillIDs)
            {
                /// 找到可升级技能就返回
                if (CheckHeroSkillUpWithSkillID(heroData.id, skillID, showObtain))
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckHeroHaveSkill(int heroCfgID, int skillID)
        {
            HeroData heroData = GetHeroWithCfgID(heroCfgID);
            if (heroData == null)
            {
                return false;
            }

            // Having a skill means a level above 0 for it on the hero.
            if (HeroUtils.GetHeroSkillLevelBySkillID(skillID, heroData) <= 0)
                return false;

            return true;
        }

        //检查英雄是否可以升级技能
        public bool CheckHeroSkillUpWithSkillID(long heroID, int skillID, bool showObtain = false)
        {
            var heroData = Data.GetHeroWithID(heroID);
            if (heroData == null)
                return false;

            var heroCfg = CHero.I(heroData.cfgID);
            // The error codes returned in this bool method go through ErrorCode's implicit bool
            // conversion, which produces the method's true or false.
            if (heroCfg == null)
                return ErrCode.ErrCodeHeroConfigNotFound;

            //不存在对应技能的最大限制，错误
            int maxLevel = CHeroSkill.Instance.MaxSkillLevels[skillID];

            //读取当前技能等级，判断是否已经升级到最大等级
            int curLevel = HeroUtils.GetHeroSkillLevelBySkillID(skillID, heroData);
            // At level 3 of a max of 5, the config built by GenHeroSkillID for level 4 supplies
            // the star requirement and the Item and Num cost.
            if (curLevel >= maxLevel)
                return ErrCode.ErrCodeHeroSkillLevelMax;

            int nextLevel = curLevel + 1;

            int nextLocalSkillID = HeroUtils.GenHeroSkillID(skillID, nextLevel);
            //获取下一个技能等级的配置
            var nextSkillCfg = CHeroSkill.I(nextLocalSkillID);
            if (nextSkillCfg == null)
                return ErrCode.ErrCodeHeroSkillLevelCfgNotFound;

            //检查升级所需星级
            if (!HeroUtils.IsEnoughStar(nextSkillCfg.NeedsStar, heroData.starLevel, heroData.starStep))
                return ErrCode.ErrCodeHeroSkillStarNotEnough;

            //升级材料不足
            var errCode = this.GetMeta<StorageMeta>().CheckItemEnough(nextSkillCfg.Item, nextSkillCfg.Num, showObtain: showObtain);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }
            return true;
        }

        //获取当前区域可以主动释放技能的将领配置ID列表
        public List<int> GetActiveSkillHeroCfgIDs()
        {
            List<int> heroCfgIDs = new List<int>();
            foreach (var kv in Data.heroes)
            {
                var heroData = kv.Value;
                // Collects hero group ids, not hero cfg ids, for owned heroes whose main skill has
                // a level above 0 and is marked IsSweetheartBoost.
                int skillLevel = HeroUtils.GetHeroMainSkillLevel(heroData);
                if (skillLevel <= 0)
                    continue;

                var heroCfg = CHero.I(heroData.cfgID);
                if (heroCfg == null)
                    continue;

                if (!CHeroSkin.Instance.HeroGroup2MainSkillID.TryGetValue(heroCfg.HeroGroup, out var mainSkillID))
                    continue;

                if (IsSweetheartSkill(mainSkillID))
                {
                    heroCfgIDs.Add(heroCfg.HeroGroup);
                }
            }
            return heroCfgIDs;
        }

        #endregion


        #region 英雄技能自动使用设置

        public ErrorCode ReqSetSkillAutoUse(int skillId, SkillAutoUseType useType)
        {
            var errCode = CheckCanSetSkillAutoUse(skillId, useType);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;

            var msg = new SetSkillAutoUseReq { skillID = skillId, autoUseType = useType };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanSetSkillAutoUse(int skillID, SkillAutoUseType useType)
        {
            var skillInfoCfg = CHeroSkillInfo.I(skillID);
            if (skillInfoCfg == null)
                return ErrCode.ErrCodeHeroSkillCfgNotFound;

            if (!skillInfoCfg.NeedAutoUse)
                return ErrCode.ErrCodeHeroSkillNotSupportAutoUse;

            // Setting the value already stored is rejected; a missing entry reads as 0, so asking
            // for the type whose value is 0 on a skill with no entry is rejected as well.
            if (Data.skillAutoUseTypes.GetValueOrDefault(skillID, 0) == (int)useType)
                return ErrCode.ErrCodeHeroSkillAlreadyAutoUse;

            return ErrCodeCommon.ErrCodeSuccess;
        }



        //设置技能是否自动使用回应
        [MsgHandler(MsgScopeType.Player)]
        void OnSetSkillAutoUseAck(SetSkillAutoUseAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            // TipsUse is the default state, so its entry is removed rather than stored.
            if (ack.autoUseType == SkillAutoUseType.TipsUse)
            {
                Data.skillAutoUseTypes.Remove(ack.skillID);
            }
            else
            {
                Data.skillAutoUseTypes[ack.skillID] = (int)ack.autoUseType;
            }
            Event.FireEvent(TEventType.SetSkillAutoUse, ack.skillID, ack.autoUseType);
        }

        #endregion

        #region 技能展示
        // 获取将领需要展示的技能ID列表, 主技能排在最前
        public List<int> GetShowSkillIDs(int heroCfgID, HeroData heroData = null, bool ignoreOtherSkill = true)
        {
            List<int> skillIDs = new List<int>();
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
                return skillIDs;

            // The group's main skill, if it has one, always comes first; other skills are added
            // only when ignoreOtherSkill is false.
            if (CHeroSkin.Instance.HeroGroup2MainSkillID.TryGetValue(heroCfg.HeroGroup, out var mainSkillID))
                skillIDs.Add(mainSkillID);

            if (!ignoreOtherSkill)
            {
                heroData = heroData ?? GetHeroWithCfgID(heroCfgID);
                if (heroData != null)
                {
                    if (!CHeroSkin.Instance.HeroAllSkills.TryGetValue(heroCfg.HeroGroup, out var allSkillList))
                        return skillIDs;

                    // Other skills must be in the group's full skill list, have a level above 0 on
                    // the hero and not be the main skill; their order follows
                    // heroData.skillLevels.
                    foreach (var kv in heroData.skillLevels)
                    {
                        int skillID = kv.Key;
                        if (allSkillList.Vals.Contains(skillID) && kv.Value > 0 && skillID != mainSkillID)
                            skillIDs.Add(skillID);
                    }
                }
            }
            return skillIDs;
        }

        // 是否拥有推荐场景的技能
        public bool IsContainRecommendSceneSkill(int heroCfgId, int recommendScene, HeroData heroData = null)
        {
            return GetRecommendSceneSkillLevelId(heroCfgId, recommendScene, heroData) > 0;
        }

        // 获取推荐场景技能的等级配置ID
        public int GetRecommendSceneSkillLevelId(int heroCfgId, int recommendScene, HeroData heroData = null)
        {
            // A scene of 0 or below means no recommendation and returns 0.
            if (recommendScene <= 0)
                return 0;

            if (heroData == null)
                heroData = GetHeroWithCfgID(heroCfgId);

            // Returns the level config id of the first shown skill whose info config has this
            // RecommendScene, built by GenHeroSkillID from the skill id and the hero's current
            // level.
            foreach (var skillID in GetShowSkillIDs(heroCfgId, heroData, false))
            {
                var skillInfoCfg = CHeroSkillInfo.I(skillID);
                if (skillInfoCfg != null && skillInfoCfg.RecommendScene == recommendScene)
                {
                    int level = HeroUtils.GetHeroSkillLevelBySkillID(skillID, heroData);
                    return HeroUtils.GenHeroSkillID(skillID, level);
                }
            }
            return 0;
        }

        // 是否是可主动释放的技能
        public bool IsSweetheartSkill(int skillID)
        {
            // Unknown skill ids count as not active.
            return CHeroSkillInfo.I(skillID)?.IsSweetheartBoost ?? false;
        }
        #endregion

        #region 技能槽位
        public bool CheckSkillSlotUnlock(int heroCfgID, int slot)
        {
            HeroData heroData = GetHeroWithCfgID(heroCfgID);
            return CheckSkillSlotUnlock(heroData, slot);
        }

        // 技能槽位是否已解锁, 由品质决定槽位上限, 由星级决定解锁数量
        public bool CheckSkillSlotUnlock(HeroData heroData, int slot)
        {
            if (heroData == null)
                return false;

            var heroCfg = CHero.I(heroData.cfgID);
            if (heroCfg == null)
                return false;

            // Two limits apply. The hero quality picks an index into SkillSlotNum, which caps how
            // many slots exist, and the number of SkillSlotUnlock star values the hero's starLevel
            // reaches caps how many are open. With SkillSlotNum[index] of 3 and SkillSlotUnlock
            // [1, 3, 5], starLevel 4 opens two slots: slot 2 is unlocked, slot 3 is not. A quality
            // without an index, or an index outside SkillSlotNum, gives false.
            if (HeroConst.HeroQuality2SkillSlotIndex.TryGetValue((ItemQualityType)heroCfg.Quality, out var slotIndex)
                && slotIndex >= 0 && slotIndex < CConstCfg.Instance.SkillSlotNum.Count
                && CConstCfg.Instance.SkillSlotNum[slotIndex] >= slot)
            {
                int unlockCount = CConstCfg.Instance.SkillSlotUnlock.Count(star => heroData.starLevel >= star);
                return slot <= unlockCount;
            }
            return false;
        }

        // 获取解锁槽位需要的星级
        public int GetSkillSlotUnlockStar(int slot)
        {
            // Returns the slot-th value of SkillSlotUnlock counting from 1: with [1, 3, 5], slot 2
            // returns 3. Slot 0 or less returns 0, and a slot past the end returns the last value.
            int index = 0;
            int needStar = 0;
            foreach (var star in CConstCfg.Instance.SkillSlotUnlock)
            {
                if (index >= slot)
                    return needStar;
                needStar = star;
                index++;
            }
            return needStar;
        }
        #endregion

        #region 将领技能升级

        //点击升级按钮
        public ErrorCode UpgradeHeroSkill(int heroCfgID, int skillID)
        {
            var heroData = GetHeroWithCfgID(heroCfgID);
            if (heroData == null)
                return ErrCode.ErrCodeHeroCfgNotFound;

            var heroCfg = CHero.I(heroData.cfgID);
            if (heroCfg == null)
                return ErrCode.ErrCodeHeroConfigNotFound;

            // Unlike CheckHeroSkillUpWithSkillID this also needs the skill to be in the hero
            // group's full skill list, and checks materials with the obtain prompt enabled.
            if (!CHeroSkin.Instance.HeroAllSkills.TryGetValue(heroCfg.HeroGroup, out var allSkillList))
                return ErrCode.ErrCodeHeroSkillTypeInvalid;
            if (!allSkillList.Vals.Contains(skillID))
                return ErrCode.ErrCodeHeroSkillTypeInvalid;

            //不存在对应技能的最大限制，错误
            int maxLevel = CHeroSkill.Instance.MaxSkillLevels[skillID];

            //读取当前技能等级，判断是否已经升级到最大等级
            int curLevel = HeroUtils.GetHeroSkillLevelBySkillID(skillID, heroData);
            if (curLevel >= maxLevel)
                return ErrCode.ErrCodeHeroSkillLevelMax;

            int nextLevel = curLevel + 1;

            int nextLocalSkillID = HeroUtils.GenHeroSkillID(skillID, nextLevel);
            //获取下一个技能等级的配置
            var nextSkillCfg = CHeroSkill.I(nextLocalSkillID);
            if (nextSkillCfg == null)
                return ErrCode.ErrCodeHeroSkillLevelCfgNotFound;

            //检查升级所需星级
            if (!HeroUtils.IsEnoughStar(nextSkillCfg.NeedsStar, heroData.starLevel, heroData.starStep))
                return ErrCode.ErrCodeHeroSkillStarNotEnough;

            //升级材料不足
            var errCode = this.GetMeta<StorageMeta>().CheckItemEnough(nextSkillCfg.Item, nextSkillCfg.Num);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;

            var msg = new HeroSkillLevelUpReq { heroID = heroData.id, skillID = skillID };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        //技能升级回应
        [MsgHandler(MsgScopeType.Player)]
        void OnHeroSkillLevelUpAck(HeroSkillLevelUpAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            var heroData = GetHeroWithID(ack.heroID);
            if (heroData == null)
                return;

            var heroCfg = CHero.I(heroData.cfgID);
            if (heroCfg == null)
                return;

            // The ack's level overwrites the stored level before linked skills are raised and
            // numerics recomputed.
            heroData.skillLevels[ack.skillID] = ack.level;

            var skillInfoCfg = CHeroSkillInfo.I(ack.skillID);

            //有些技能会带动配置的其他技能一起升级
            //比如1032徽章技能有配置额外的技能
            if (skillInfoCfg.OtherSkill.Count > 0)
            {
                // OtherSkill is a flat list of skill id and required level pairs. With [5001, 3],
                // skill 5001 is set to the new level once the upgraded skill reaches level 3 or
                // more. Its level-up event fires before the event for the upgraded skill.
                for (int i = 0; i < skillInfoCfg.OtherSkill.Count; i += 2)
                {
                    int skillLevel = skillInfoCfg.OtherSkill[i + 1];
                    if (ack.level >= skillLevel)
                    {
                        int otherSkillID = skillInfoCfg.OtherSkill[i];
                        heroData.skillLevels[otherSkillID] = ack.level;

                        // 等级改变回调
                        EventMgr.I.FireEvent(TEventType.HeroSkillLevelUp, heroData.cfgID, otherSkillID);
                    }
                }
            }

            UpdateHeroNumeric(heroData);

            UIHelper.PopTips("Text_Hero_levelup_Succes");
            //技能等级改变
            EventMgr.I.FireEvent(TEventType.HeroSkillLevelUp, heroData.cfgID, ack.skillID);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroSkill);
        }
        public int GetSkillLevel(int skillID, bool ignoreExtra = false)
        {
            int level = 0;
            // The owning hero is found through the skill id's group; an unowned group gives level
            // 0, and ignoreExtra is passed through to HeroUtils.
            int groupID = HeroUtils.GetHeroGroupIDBySkillID(skillID);
            var heroData = GetHeroWithCfgID(groupID);
            if (heroData != null)
            {
                level = HeroUtils.GetHeroSkillLevelBySkillID(skillID, heroData, ignoreExtra);
            }

            return level;
        }
        #endregion

        #region 主动放随机技能
        // 请求使用主动技能
        public ErrorCode ReqUseSweetheartSkill(int cfgID)
        {
            // Checks run in order: function unlocked, hero config, main skill marked active,
            // cooldown, injury of the owned hero, then cost.
            if (!this.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.ActiveSkill))
                return ErrCode.ErrCodeActiveSkillFunctionUnlock;

            if (CHero.I(cfgID) == null)
                return ErrCode.ErrCodeHeroConfigNotFound;

            int skillID = HeroUtils.GetHeroMainSkillID(cfgID);
            if (!IsSweetheartSkill(skillID))
                return ErrCode.ErrCodeHeroSkillIsNotActive;

            if (!CHeroSkillInfo.I(skillID).IsSweetheartBoost)
                return ErrCode.ErrCodeHeroSkillIsSweetNotActive;

            if (CheckSkillInCD(skillID))
                return ErrCode.ErrCodeHeroSkillInCD;

            var heroData = GetHeroWithCfgID(cfgID);
            if (heroData != null && IsInjured(heroData.id))
                return ErrCode.ErrCodeHeroInjureCannotUseSkill;

            // 免费次数用完后需要消耗资源
            if (FreeSkillCount <= 0)
            {
                // After free uses run out, the cost is resource 1003's max count scaled by
                // ActiveSkillCost in units of 1/10000: a max of 50000 with ActiveSkillCost 200
                // costs 1000. A computed cost of 0 sends without a resource check.
                ResMeta resMeta = this.GetMeta<ResMeta>();
                long cost = resMeta.GetResMaxCount(1003) * CConstCfg.Instance.ActiveSkillCost / 10000;
                if (cost > 0)
                {
                    var errCode = resMeta.IsResEnough(1003, cost, true);
                    if (!errCode)
                        return errCode;
                }
            }

            var msg = new UseSweetheartSkillReq { heroCfgID = cfgID, skillID = skillID };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 服务器回复主动技能使用成功主动进入CD
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        void OnUseSweetheartSkillAck(UseSweetheartSkillAck ack)
        {
            // A success without triggerData changes nothing.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess || ack.triggerData == null)
                return;

            //打开界面检查数量
            Data.freeSkillCount -= 1;
            // 直接进入冷却状态,即使再次收到服务器数据，最终结果都是一样的
            var triggerData = ack.triggerData;
            // The free count is decremented on every accepted use, including paid ones at 0, so it
            // can drop below zero; every reader tests <= 0. The ack's trigger data replaces any
            // stored entry for that skill.
            Data.SkillTriggerInfos[triggerData.skillID] = triggerData;
            //使用了主动技能提示
            int groupID = HeroUtils.GetHeroGroupIDBySkillID(triggerData.skillID);
            EventMgr.I.FireEvent(TEventType.UseActiveSkill, groupID);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.FreeHeroSkillCount);
        }

        //技能CD信息定时执行CD信息更新
        [MsgHandler(MsgScopeType.Player)]
        void OnUpdateSkillTriggerInfosNtf(UpdateSkillTriggerInfosNtf ntf)
        {
            //删除过期的
            long now = GameTime.Time;
            // Keys are copied with ToList so expired entries can be removed while looping; entries
            // whose cdEndTime is before now go first.
            foreach (int key in Data.SkillTriggerInfos.Keys.ToList())
            {
                if (Data.SkillTriggerInfos[key].cdEndTime < now)
                {
                    Data.SkillTriggerInfos.Remove(key);
                }
            }

            //添加或者更新
            foreach (var triggerInfo in ntf.infos)
            {
                // Incoming entries that have already expired are removed instead of stored, so the
                // map keeps only skills still cooling down at now.
                if (triggerInfo.cdEndTime < now)
                {
                    Data.SkillTriggerInfos.Remove(triggerInfo.skillID);
                }
                else
                {
                    Data.SkillTriggerInfos[triggerInfo.skillID] = triggerInfo;
                }
            }
            EventMgr.I.FireEvent(TEventType.UpdateHeroSkillTriggerInfos);
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnClearSkillTriggerInfosNtf(ClearSkillTriggerInfosNtf ntf)
        {
            // Drops all trigger data at once; every skill then reads as out of cooldown until new
            // data arrives.
            Data.SkillTriggerInfos.Clear();

            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroSkillReciprocalTreaty);
        }

        //随机选择击飞将领回应
        [MsgHandler(MsgScopeType.Player)]
        void OnRandomChooseHeroHurtsAck(RandomChooseHeroHurtsAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            Event.FireEvent(TEventType.RandomChooseHeroHurts, ack.playerID, ack.hurtHeroDatas);
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnConfirmChooseHeroHurtAck(ConfirmChooseHeroHurtAck ack)
        {
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopTips("Text_Heather_Special_Skill_Use_Success");
            };
        }
        #endregion

        //可以加速
        public ErrorCode CheckCanSpeedUpSkill(int skillID, int itemCfgID, int num)
        {
            var skillInfoCfg = CHeroSkillInfo.I(skillID);
            if (skillInfoCfg == null)
                return ErrCode.ErrCodeHeroSkillCfgNotFound;

            if (!skillInfoCfg.IsAllowColddown)
                return ErrCode.ErrCodeHeroSkillCannotSpeedUp;

            if (!Data.SkillTriggerInfos.TryGetValue(skillID, out var trigger))
                return ErrCode.ErrCodeNotHaveHeroSkillTriggerInfo;

            long now = GameTime.Time;
            if (trigger.cdEndTime <= now)
                return ErrCode.ErrCodeHeroSkillNotInCD;

            // leftItemCount is how many of itemCfgID cover the remaining cooldown, from HeroUtils;
            // num must be between 1 and that count, so asking for more is a parameter error.
            long leftItemCount = HeroUtils.GetSkillCDLeftNeedItemCount(trigger.cdEndTime - now, itemCfgID);

            if (num <= 0 || num > leftItemCount)
                return ErrCodeCommon.ErrCodeParamError;

            return ErrCodeCommon.ErrCodeSuccess;
        }

        // 请求随机选择击飞将领
        public ErrorCode ReqRandomChooseHeroHurts(int serverId, long playerID, long unionID, long activityId = 0)
        {
            var errCode = CheckCanRandomChooseHeroHurts(serverId, playerID, unionID, activityId);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;

            var msg = new RandomChooseHeroHurtsReq { serverID = serverId, playerID = playerID, unionID = unionID, activityID = activityId };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        // 请求确认击飞将领
        public ErrorCode ReqConfirmChooseHeroHurt(int serverId, long playerID, long unionID, long heroID, long activityId = 0)
        {
            var errCode = CheckCanConfirmChooseHeroHurt(serverId, playerID, unionID, heroID, activityId);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;

            var msg = new ConfirmChooseHeroHurtReq { serverID = serverId, playerID = playerID, unionID = unionID, heroID = heroID, activityID = activityId };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode CheckCanRandomChooseHeroHurts(int serverID, long playerID, long unionID, long activityId = 0)
        {
            // Targeting oneself is always rejected.
            if (playerID == Player.ID)
            {
                return ErrCode.ErrCodeHeroInjureSkillSelfNotAllow;
            }

            // An open activity (activityId above 0) waives owning the skill
            // HeroSkillHeatherPoisoning on the hero HeroSkillHeatherID and that hero's injury
            // check; the cooldown check below applies either way.
            if (!(activityId > 0 && this.GetMeta<ActivityMeta>().CheckIsActivityOpen(activityId)))
            {
                if (!CheckHeroHaveSkill(CConstCfg.Instance.HeroSkillHeatherID, CConstCfg.Instance.HeroSkillHeatherPoisoning))
                {
                    return ErrCode.ErrCodeHeroSkillHeatherPoisoningNotHave;
                }

                HeroData heroData = GetHeroWithCfgID(CConstCfg.Instance.HeroSkillHeatherID);
                if (heroData != null && IsInjured(heroData.id))
                {
                    return ErrCode.ErrCodeHeroInjureCannotUseSkill;
                }
            }

            if (CheckSkillInCD(CConstCfg.Instance.HeroSkillHeatherPoisoning))
            {
                return ErrCode.ErrCodeHeroSkillInCD;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanConfirmChooseHeroHurt(int serverID, long playerID, long unionID, long heroID, long activityId)
        {
            // Confirming repeats the random-choice checks and also needs a non-zero heroID.
            ErrorCode randomErrCode = CheckCanRandomChooseHeroHurts(serverID, playerID, unionID, activityId);
            if (randomErrCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return randomErrCode;
            }

            if (heroID == 0)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        #region 主动技能处理


        // 检查英雄是否可以使用主动释放技能
        public ErrorCode CheckCanUseSpecialSkill(int heroCfgID, int skillID, SpecialSkillExtraData extraData, long activityId = 0)
        {
            CHeroSkillCfg skillCfg;
            // 如果设置主动技能,表示获得能力，这时候主动设置成 一级
            int level = 1;
            // With an open activity the level-1 config is used and no owned hero is needed.
            // Otherwise the hero must have the skill at level 1 or more and not be injured, and
            // that level's config is used.
            if (!(activityId <= 0 || !this.GetMeta<ActivityMeta>().CheckIsActivityOpen(activityId)))
            {
                skillCfg = CHeroSkill.I(HeroUtils.GenHeroSkillID(skillID, level));
            }
            else
            {
                // 如果是将领身上的技能，则获取原先的等级
                var heroData = GetHeroWithCfgID(heroCfgID);
                if (heroData == null)
                {
                    return ErrCode.ErrCodeHeroCfgNotFound;
                }

                level = HeroUtils.GetHeroSkillLevelBySkillID(skillID, heroData);
                if (level <= 0)
                {
                    return ErrCode.ErrCodeHeroSkillHeatherPoisoningNotHave;
                }

                // 受伤的将领
                if (IsInjured(heroData.id))
                {
                    return ErrCode.ErrCodeHeroInjureCannotUseSkill;
                }

                skillCfg = CHeroSkill.I(HeroUtils.GenHeroSkillID(skillID, level));
            }

            // Cooldown matters only when the config's SkillCD is above 0.
            if (skillCfg.SkillCD > 0)
            {
                if (CheckSkillInCD(skillID))
                    return ErrCode.ErrCodeHeroSkillInCD;
            }

            // Only three trigger effects pass; the default branch rejects the rest. BigGunTeleport
            // needs a teleport position. AddReciprocalTreaty needs a target player on the same
            // server, no existing buff with the skill id, and no crossing. ClearCDScheme needs
            // nothing more.
            switch (skillCfg.TriggerEffects)
            {
                //战灵传送
                case (int)HeroActiveSkillTrigger.BigGunTeleport:
                    {
                        if (extraData?.teleportPos == null)
                            return ErrCodeCommon.ErrCodeParamError;
                        break;
                    }
                case (int)HeroActiveSkillTrigger.AddReciprocalTreaty:
                    {
                        if (extraData?.targetPlayer == null)
                            return ErrCode.ErrCodeHeroSkillTargetPlayerParamError;

                        if (this.GetMeta<BuffMeta>().HasPlayerBuff(skillID))
                            return ErrCode.ErrCodeHeroSkillTradeCasterBuffAlreadyExisted;

                        if (this.GetMeta<SceneMeta>().IsCrossing)
                            return ErrCode.ErrCodeForbiddenWhenCrossing;

                        if (!Utils.M.IsSameServer(extraData.targetPlayer.serverId, Player.ServerID))
                            return ErrCode.ErrCodeForbiddenWhenCrossing;

                        break;
                    }
                default:
                    return ErrCode.ErrCodeHeroSkillTriggerEffectNotSupport;
                case (int)HeroActiveSkillTrigger.ClearCDScheme:
                    break;
            }

            //是否超大活动将领技能需要消耗道具
            if (skillCfg.UseItem > 0)
            {
                // Only a negative activityId re-reads the level with the third argument false and
                // switches to that level's config when it differs.
                if (activityId < 0)
                {
                    int newLevel = HeroUtils.GetHeroSkillLevelBySkillID(skillID, GetHeroWithCfgID(heroCfgID), false);
                    if (level != newLevel)
                        skillCfg = CHeroSkill.I(HeroUtils.GenHeroSkillID(skillID, newLevel));
                }
                // A positive UseItem makes the skill cost items: ItemCostNum of that item must be
                // in storage, and an ItemCostNum of 0 or less returns ErrCodeHeroSkillCostParam.
                if (skillCfg.ItemCostNum > 0)
                {
                    var result = this.GetMeta<StorageMeta>().CheckItemEnough(skillCfg.UseItem, skillCfg.ItemCostNum);
                    if (result != ErrCodeCommon.ErrCodeSuccess)
                        return result;
                }
                else
                    return ErrCode.ErrCodeHeroSkillCostParam;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        //发送消息给服务器使用技能,使用主动技能
        public ErrorCode ReqUseSpecialSkill(int heroCfgID, int skillID, SpecialSkillExtraData extraData)
        {
            // activityId keeps its default of 0, so the owned-hero branch of the check is always
            // taken here.
            var canUse = CheckCanUseSpecialSkill(heroCfgID, skillID, extraData);
            if (canUse != ErrCodeCommon.ErrCodeSuccess)
                return canUse;

            var msg = new UseSpecialSkillReq { heroCfgID = heroCfgID, skillID = skillID, extraData = extraData };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 开始释放技能
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        void OnUseSpecialSkillAck(UseSpecialSkillAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            var skillCfg = CHeroSkill.I(ack.skillID);
            if (skillCfg == null)
                return;
            // Only the reciprocal treaty skill shows a success tip; for other skills the ack only
            // confirms the config exists.
            if (ack.skillID == CConstCfg.Instance.SkillReciprocalTreatyID)
            {
                UIHelper.PopTips("Text_Skill_Treaty_Use_Success_tip");
            }
        }
        #endregion

        #region 转让路书相关

        public ErrorCode ReqGetAddSkillTradeResReward()
        {
            var errCode = CheckCanGetAddSkillTradeResReward();
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;

            var msg = new GetAddSkillTradeResRewardReq();
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqReceiveAddSkillTradeReward()
        {
            var errCode = CheckCanReceiveAddSkillTradeReward();
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;

            var msg = new ReceiveAddSkillTradeRewardReq();
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Both counters are keyed by player id and read 0 for unknown players.
        /// </summary>
        public long GetTotalAddSkillTradeResNums(long playerId)
        {
            return Data.totalAddSkillTradeResNums.GetValueOrDefault(playerId);
        }

        public long GetCanReceivedAddSkillTradeResNums(long playerId)
        {
            return Data.canReceivedAddSkillTradeResNums.GetValueOrDefault(playerId);
        }

        /// <summary>
        /// Buff handlers registered in OnPostInit; only the treaty buff id causes an NPC refresh.
        /// </summary>
        void OnRemoveBuff(long buffId)
        {
            if (buffId == CConstCfg.Instance.SkillReciprocalTreatyID)
            {
                RefreshReciprocalTreatyNPC();
            }
        }

        void AddClientBuff(long obj)
        {
            if (obj == CConstCfg.Instance.SkillReciprocalTreatyID)
            {
                RefreshReciprocalTreatyNPC();
            }
        }

        private void RefreshReciprocalTreatyNPC()
        {
            var funcMeta = this.GetMeta<FunctionUnlockMeta>();
            // Nothing happens until the Character function is unlocked; then the treaty NPC is
            // created when the player has the buff and deleted when not.
            if (!funcMeta.IsUnlock(FunctionType.Character))
                return;

            if (!this.GetMeta<BuffMeta>().HasPlayerBuff(CConstCfg.Instance.SkillReciprocalTreatyID))
            {
                this.GetMeta<NPCMeta>().DeleteReciprocalTreatyNPC();
            }
            else
            {
                this.GetMeta<NPCMeta>().CreateReciprocalTreatyNPC();
            }
        }

        private ErrorCode CheckCanGetAddSkillTradeResReward()
        {
            var buffMeta = this.GetMeta<BuffMeta>();
            // Both reward requests need the treaty buff to be a BuffNumericInfo whose extraData
            // names a player.
            if (buffMeta.GetBuff(CConstCfg.Instance.SkillReciprocalTreatyID) is not BuffNumericInfo addSkillTradeResBuff)
                return ErrCode.ErrCodeHeroNoSkillTradeBuff;

            if (addSkillTradeResBuff.extraData?.player == null)
                return ErrCode.ErrCodeHeroNoSkillTradeBuff;

            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanReceiveAddSkillTradeReward()
        {
            var buffMeta = this.GetMeta<BuffMeta>();
            if (buffMeta.GetBuff(CConstCfg.Instance.SkillReciprocalTreatyID) is not BuffNumericInfo addSkillTradeResBuff)
                return ErrCode.ErrCodeHeroNoSkillTradeBuff;

            if (addSkillTradeResBuff.extraData?.player == null)
                return ErrCode.ErrCodeHeroNoSkillTradeBuff;

            return ErrCodeCommon.ErrCodeSuccess;
        }

        //获取技能奖励积攒量ack
        [MsgHandler(MsgScopeType.Player)]
        void OnGetAddSkillTradeResRewardAck(GetAddSkillTradeResRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            // The ack and the notifications share one path: both counters go to
            // Data.UpdateSkillTradeResNums, then the red point and data events fire.
            Data.UpdateSkillTradeResNums(ack.canReceivedAddSkillTradeResNums, ack.totalAddSkillTradeResNums);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroSkillReciprocalTreaty);
            EventMgr.I.FireEvent(TEventType.UpdateReciprocalTreatyData);
        }

        //路书数量更新
        [MsgHandler(MsgScopeType.Player)]
        void OnUpdateAddSkillTradeResNumsNtf(UpdateAddSkillTradeResNumsNtf ntf)
        {
            Data.UpdateSkillTradeResNums(ntf.canReceivedAddSkillTradeResNums, ntf.totalAddSkillTradeResNums);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroSkillReciprocalTreaty);
            EventMgr.I.FireEvent(TEventType.UpdateReciprocalTreatyData);
        }

        //领取赠送路书回应ack
        [MsgHandler(MsgScopeType.Player)]
        void OnReceiveAddSkillTradeRewardAck(ReceiveAddSkillTradeRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            Data.UpdateSkillTradeResNums(ack.canReceivedAddSkillTradeResNums, ack.totalAddSkillTradeResNums);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroSkillReciprocalTreaty);
            EventMgr.I.FireEvent(TEventType.UpdateReciprocalTreatyData);
        }
        #endregion
    }
}
