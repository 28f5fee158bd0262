/*
 * Keeps hero skin state in step with the server: ownership and expiry queries, the usable skins of
 * a hero's group, and notifications that unlock skins, set worn skins or confirm a dress change.
 * The last two also switch the player's displayed hero when it matches the changed hero.
 */
namespace Logic
{
    using alteria;
    using GameCommon;
    using GameCommon.Cfg;
    using GameCommon.Hero;
    using System.Collections.Generic;
    using UI;
    using System.Linq;
    using GameCommon.Pool;
    using GameEvent;
    using Red;

    public sealed partial class HeroMeta
    {
        #region 数据层
        public bool IsHaveSkin(int skinCfgId)
        {
            // An expire time of -1 marks a permanent skin; timed skins return their expiry
            // instead.
            return Data.GetSkinExpireTime(skinCfgId) == -1;
        }

        public long GetSkinExpireTime(int skinCfgId)
        {
            return Data.GetSkinExpireTime(skinCfgId);
        }

        public List<int> GetCanUseHeroSkin(int heroCfgID)
        {
            var list = new List<int>();
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
                return list;

            CListInt32InnerMessage allSkins;
            if (CHeroSkin.Instance.GroupInfos.TryGetValue(heroCfg.HeroGroup, out allSkins))
            {
                // Keeps the group's skins that Data.IsSkinCanUse accepts, in config order; an
                // unknown hero or group gives an empty list.
                list.AddRange(allSkins.Vals.Where(skinId => Data.IsSkinCanUse(skinId)));
            }
            return list;
        }
        #endregion

        #region 返回值处理
        [MsgHandler(MsgScopeType.Player)]
        private void OnUnlockHeroSkinNtf(UnlockHeroSkinNtf ntf)
        {
            var heroCfgID = G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            foreach (var kv in ntf.unlockSkins)
            {
                Data.unlockSkins[kv.Key] = kv.Value;
                var skinCfg = CHeroSkin.I(kv.Key);
                if (skinCfg == null)
                    continue;
                // The show window is pushed only for skins whose ID differs from their group ID.
                if (skinCfg.Group != skinCfg.ID)
                    WndMgr.Push<UIGetHeroShow>(new UIGetHeroData { SkinID = kv.Key });

                // A new skin can bring skills, so the owning hero's skill unlock pass and numerics
                // run again.
                var heroData = GetHeroWithCfgID(skinCfg.Group);
                if (heroData != null)
                {
                    // 解锁英雄技能
                    AutoUnlockSkill(heroData);
                    UpdateHeroNumeric(heroData);
                }
            }

            using (ListPool<int>.Get(out var expireSkins))
            {
                // Expired skins are cleared into a pooled list, which returns to its pool when the
                // using block ends.
                Data.ClearExpireSkins(expireSkins);
                EventMgr.I.FireEvent(TEventType.RefreshHeroSkinUI, ntf.unlockSkins);
                Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroStickerUnlock);
                Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroStickerHeroUnlock);
            }
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateHeroUsedSkinNtf(UpdateHeroUsedSkinNtf ntf)
        {
            BasicMeta bm = this.GetMeta<BasicMeta>();
            foreach (var kv in ntf.heroUsedSkins)
            {
                int heroCfgID = kv.Key;
                int skinCfgID = kv.Value;
                var heroData = GetHeroWithCfgID(heroCfgID);
                if (heroData != null)
                {
                    heroData.dressCfgID = skinCfgID;
                    // The displayed hero switches when the current display belongs to the same
                    // hero group as this hero.
                    if (HeroUtils.IsSameHeroGroupBySkinID(bm.PlayerHeroDisplay, heroCfgID))
                    { 
                        bm.ChangeDisplayHero(heroData.dressCfgID);
                    }
                }
            }
            Data.ClearExpireSkins();
            EventMgr.I.FireEvent(TEventType.UsedHeroSkin, ntf.heroUsedSkins);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnHeroChangeDressAck(HeroChangeDressAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            HeroData hero = Data.GetHeroWithID(msg.heroID);
            if (hero == null)
                return;

            hero.dressCfgID = msg.dressCfgID;
            BasicMeta bm = this.GetMeta<BasicMeta>();
            // The dress ack compares with IsSameHero rather than the group check used by the
            // worn-skin notification.
            if (HeroUtils.IsSameHero(bm.PlayerHeroDisplay, hero.dressCfgID))
            {
                bm.ChangeDisplayHero(hero.dressCfgID);
            }

            EventMgr.I.FireEvent(TEventType.HeroDressChanged, msg.heroID, msg.dressCfgID);
        }

        #endregion
    }
}
