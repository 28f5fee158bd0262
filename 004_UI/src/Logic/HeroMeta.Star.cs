/*
 * Handles hero star upgrades. CheckHeroStarUp reports whether every material for the next star is
 * stored. UpHeroStar validates, opens the obtain flow for the first missing item, and sends only
 * when nothing is short. The ack stores the new star level and step, runs AutoUnlockSkill and
 * recomputes numerics. AutoUnlockSkill is shared with skin unlocking and raises locked skills to
 * level 1 and unlocks trial-free talents once their star needs are met.
 */
namespace Logic
{
    using alteria;
    using System.Collections.Generic;
    using GameCommon;
    using GameCommon.Cfg;
    using GameCommon.Const;
    using GameCommon.Hero;
    using GameCommon.Pool;
    using UI;
    using GameEvent;
    using Red;

    public sealed partial class HeroMeta
    {
        // 封装下

        public bool CheckHeroStarUpWithCfgID(int heroCfgID, bool showObtain = false)
        {
            var heroData = Data.GetHeroWithCfgID(heroCfgID);
            if (heroData == null)
                return false;
            return CheckHeroStarUp(heroData.id, showObtain);
        }

        //检查英雄是否的升星消耗
        public bool CheckHeroStarUp(long heroID, bool showObtain = false)
        {
            var heroData = Data.GetHeroWithID(heroID);
            if (heroData == null)
                return false;

            // Max star or a missing material config returns false without checking storage.
            if (HeroUtils.IsMaxStar(heroData.starLevel, heroData.starStep))
                return false;

            using (DictionaryPool<int, int>.Get(out var materials))
            {
                if (!HeroUtils.GetHeroStarUpMaterials(heroData.cfgID, heroData.starLevel, heroData.starStep, materials))
                    return false;

                if(!this.GetMeta<StorageMeta>().CheckItemEnoughForDict(materials, showObtain: showObtain))
                    return false;
                return true;
            }
        }

        //将领升星
        public ErrorCode UpHeroStar(long heroID)
        {
            var heroData = Data.GetHeroWithID(heroID);
            if (heroData == null)
                return ErrCode.ErrCodeHeroCfgNotFound;

            if (HeroUtils.IsMaxStar(heroData.starLevel, heroData.starStep))
                return ErrCode.ErrCodeHeroMaxStar;

            using (DictionaryPool<int, int>.Get(out var materials))
            {
                if (!HeroUtils.GetHeroStarUpMaterials(heroData.cfgID, heroData.starLevel, heroData.starStep, materials))
                    return ErrCode.ErrCodeHeroStarCfgNotFound;

                ///检测资源是否够用，不够用就去购买 金额不能满足的情况下就弹框
                var sm = this.GetMeta<StorageMeta>();
                // Materials are checked one at a time; the first short one opens the obtain UI for
                // that item and amount and returns ErrCodeStorageNotEnoughNoShow, so nothing is
                // sent.
                foreach (var (itemCfgID, itemNum) in materials)
                {
                    if (!sm.CheckItemEnough(itemCfgID, itemNum))
                    {
                        bool forceUseIqp = false;
                        ///专属芯片
                        if (itemCfgID == HeroConst.HeroStarItemIqp)
                        {
                            forceUseIqp = true;
                        }

                        UIHelper.ShowItemObtain(itemCfgID, itemNum, heroData.cfgID, true, default, forceUseIqp);
                        return ErrCode.ErrCodeStorageNotEnoughNoShow;
                    }
                }
                HeroStarUpReq msg = new() { heroID = heroID };
                SendGameMsg(msg);
                return ErrCodeCommon.ErrCodeSuccess;
            }
        }

        //解锁新技能
        void AutoUnlockSkill(HeroData hero)
        {
            var heroCfg = CHero.I(hero.cfgID);
            if (heroCfg == null)
                return;

            ///解锁技能
            foreach (int heroSkinCfgId in GetCanUseHeroSkin(hero.cfgID))
            {
                var heroSkin = CHeroSkin.I(heroSkinCfgId);
                if (heroSkin != null)
                {
                    foreach (int skillID in heroSkin.SkillList)
                    {
                        ///没解锁判断
                        if (hero.skillLevels.GetValueOrDefault(skillID, 0) <= 0)
                        {
                            // A skill at level 0 or missing is set to its level-1 config's Level
                            // once starLevel reaches that config's NeedsStar; skills already above
                            // 0 are untouched.
                            var skillCfg = CHeroSkill.I(HeroUtils.GenHeroSkillID(skillID, 1));
                            if (skillCfg != null)
                            {
                                ///解锁
                                if (hero.starLevel >= skillCfg.NeedsStar)
                                {
                                    hero.skillLevels[skillID] = skillCfg.Level; //激活1技能
                                }
                            }
                        }
                    }
                }
            }

            ///解锁个性化将领
            int haveStar = HeroUtils.GetHaveStar(hero.starLevel, hero.starStep);
            // Talents compare NeedsStar with the combined value from GetHaveStar, not starLevel
            // alone. Only talents without a trial monster are added here; the others wait for the
            // trial finish notification.
            foreach (var talentID in heroCfg.HeroTalent)
            {
                var talentCfg = CHeroTalent.I(talentID);
                if (talentCfg != null)
                {
                    if (talentCfg.NeedsStar <= haveStar && !hero.unlockTalentIDs.Contains(talentID)) //台阶正常
                    {
                        if (talentCfg.TrialMonster == 0) //没有试炼
                            hero.unlockTalentIDs.Add(talentID);
                    }
                }
            }
        }

        //将领升星回应
        [MsgHandler(MsgScopeType.Player)]
        void OnHeroStarUpAck(HeroStarUpAck msg)
        {
            // Star ids are computed before the success check, so the HeroStarUp event carries them
            // even on failure.
            HeroUtils.StarLevelStep2ID(msg.fromStarLevel, msg.fromStarStep, out var beforeStar);
            HeroUtils.StarLevelStep2ID(msg.toStarLevel, msg.toStarStep, out var thenStar);
            if ((ErrorCode)msg.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                var heroData = Data.GetHeroWithID(msg.heroID);
                if(heroData != null)
                {
                    heroData.starLevel = msg.toStarLevel;
                    heroData.starStep = msg.toStarStep;
                    AutoUnlockSkill(heroData);
                    UpdateHeroNumeric(heroData);
                }
            }

            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroStickerUnlock);
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroStickerHeroUnlock);

            EventMgr.I.FireEvent(TEventType.HeroStarUp, msg.heroID, (ErrorCode)msg.errCode, beforeStar, thenStar);
        }
    }
}
