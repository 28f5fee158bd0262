/*
 * Builds the red point hierarchy as a table from each red point to the parent links that lead into
 * it, and converts between function types and red points. The constructor records every link
 * through Add, whose last argument is both the child and the key, so a child with several parents
 * ends up with several paths. A final pass gives every remaining enum value a one-element path, so
 * PathDic has an entry for each value. FunctionToRedType is a fixed switch, while
 * RedTypeToFunction reads a RedPointFunction attribute from the enum field by reflection, and
 * nothing here keeps the two directions consistent.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Const = GameCommon.Const;

namespace Red
{
    /// <summary>
    /// Compares red points by value and hashes them by their integer value. The read condition's
    /// dictionaries are built with the shared Instance.
    /// </summary>
    public class RedPointTypeEqualityComparer : IEqualityComparer<RedPointType>
    {
        /// <summary>
        /// A single shared comparer; it holds no state, so one instance serves every dictionary.
        /// </summary>
        public static RedPointTypeEqualityComparer Instance { get; } = new RedPointTypeEqualityComparer();

        public bool Equals(RedPointType x, RedPointType y)
        {
            return x == y;
        }

        public int GetHashCode(RedPointType obj)
        {
            return (int)obj;
        }
    }

    public class RedPointConfig
    {
        public class RelationShipConfig
        {
            /// <summary>
            /// Each array is one path whose last element is the red point this config is stored
            /// under. The constructor only adds two-element paths (parent, child), or the
            /// one-element path from the fill pass.
            /// </summary>
            public List<RedPointType[]> TipsPath = new List<RedPointType[]>();
        }

        /// <summary>
        /// Keyed by the child red point. Example: after Add(Character, Memory) and Add(Memory,
        /// MemoryPhoto), PathDic[MemoryPhoto] holds [Memory, MemoryPhoto] and PathDic[Memory] holds
        /// [Character, Memory]. A full chain up to Character is found by looking up each path's
        /// first element in turn.
        /// </summary>
        public readonly Dictionary<RedPointType, RelationShipConfig> PathDic = new Dictionary<RedPointType, RelationShipConfig>();

        public RedPointConfig()
        {
            PathDic = new Dictionary<RedPointType, RelationShipConfig>();
            // Each call registers the pair under its second argument. A parent needs no entry of
            // its own at this point; roots such as Design receive one only in the fill pass below.
            Add(RedPointType.Design, RedPointType.Furniture);
            Add(RedPointType.Design, RedPointType.Expand);

            Add(RedPointType.Character, RedPointType.HeroFusion);
            Add(RedPointType.Character, RedPointType.HeroStar);
            Add(RedPointType.Character, RedPointType.HeroUpgradeCharacter);
            Add(RedPointType.Character, RedPointType.HeroGiftCharacter);
            Add(RedPointType.Character, RedPointType.HeroUpgradeSkillCharacter);
            Add(RedPointType.Character, RedPointType.HeroGachaCharacter);
            Add(RedPointType.Character, RedPointType.Memory);
            Add(RedPointType.Character, RedPointType.HeroEquip);
            Add(RedPointType.Character, RedPointType.HeroCommonLevelUpgrade);
            Add(RedPointType.Character, RedPointType.HeroStickers);
            // HeroStickers is both a child of Character and a parent here, so it keeps its path
            // from Character and does not get a one-element path later.
            Add(RedPointType.HeroStickers, RedPointType.HeroStickerUnlock);
            Add(RedPointType.HeroStickers, RedPointType.HeroStickerPoints);
            Add(RedPointType.Memory, RedPointType.MemoryPhoto);
            Add(RedPointType.Memory, RedPointType.MemorialCard);
            Add(RedPointType.MemoryPhoto, RedPointType.DateMemory);
            Add(RedPointType.MemoryPhoto, RedPointType.MemoryUpgrade);
            Add(RedPointType.MemoryPhoto, RedPointType.MemoryGroup);
            Add(RedPointType.MemorialCard, RedPointType.MemorialNewCard);
            Add(RedPointType.MemorialCard, RedPointType.MemorialCanUpgrade);
            // MemorialNewCard and MemorialCanUpgrade now have two paths each, one under
            // MemorialCard and one under MemorialCardPop.
            Add(RedPointType.MemorialCardPop, RedPointType.MemorialNewCard);
            Add(RedPointType.MemorialCardPop, RedPointType.MemorialCanUpgrade);

            Add(RedPointType.Union, RedPointType.UnionInviteGuild);
            Add(RedPointType.Union, RedPointType.UnionApplyGuild);
            Add(RedPointType.Union, RedPointType.UnionHelp);
            Add(RedPointType.Union, RedPointType.UnionTotalGift);
            Add(RedPointType.Union, RedPointType.UnionTrap);
            Add(RedPointType.Union, RedPointType.UnionTrapReward);
            Add(RedPointType.Union, RedPointType.UnionDonate);
            Add(RedPointType.Union, RedPointType.UnionShip);
            Add(RedPointType.Union, RedPointType.Pirate);
            Add(RedPointType.Union, RedPointType.UnionWarehouse);
            Add(RedPointType.UnionTotalGift, RedPointType.UnionGift);
            Add(RedPointType.UnionTotalGift, RedPointType.UnionGiftChest);
            Add(RedPointType.UnionShip, RedPointType.UnionShipCreate);
            Add(RedPointType.UnionShip, RedPointType.UnionShipUpgrade);
            Add(RedPointType.UnionWarehouse, RedPointType.UnionWarehouseDonate);
            Add(RedPointType.UnionWarehouse, RedPointType.UnionMpBoxReward);

            Add(RedPointType.Pirate, RedPointType.PirateOpen);
            Add(RedPointType.Pirate, RedPointType.PirateReward);
            Add(RedPointType.PirateReward, RedPointType.PirateRewardLevelReward);
            Add(RedPointType.PirateReward, RedPointType.PirateRewardTaskReward);

            Add(RedPointType.Mail, RedPointType.MailPersonal);
            Add(RedPointType.Mail, RedPointType.MailSent);
            Add(RedPointType.Mail, RedPointType.MailUnion);
            Add(RedPointType.Mail, RedPointType.MailSystem);

            Add(RedPointType.Ledger, RedPointType.MailReport);
            Add(RedPointType.Ledger, RedPointType.MailWar);
            Add(RedPointType.Ledger, RedPointType.MailShip);

            // Adventure and Intelligence are also linked under WorldBtn further down, giving each
            // of them two paths.
            Add(RedPointType.CommandRoom, RedPointType.Adventure);
            Add(RedPointType.CommandRoom, RedPointType.Intelligence);
            Add(RedPointType.CommandRoom, RedPointType.ActivityUnderpants);

            Add(RedPointType.Activity, RedPointType.ActivityGuideReward);
            Add(RedPointType.Activity, RedPointType.ActivityRomance);
            Add(RedPointType.Activity, RedPointType.ActivityProgressPackFinalReward);
            Add(RedPointType.Activity, RedPointType.ActivityDonateNeedDay);
            Add(RedPointType.Activity, RedPointType.ActivityDonateRequest);
            Add(RedPointType.Activity, RedPointType.ActivityBountyUnionReward);
            Add(RedPointType.Activity, RedPointType.ActivityHeroSecret);
            Add(RedPointType.Activity, RedPointType.ActivityHeroSecretQuestion);
            Add(RedPointType.Activity, RedPointType.ActivityTransportShip);
            Add(RedPointType.Activity, RedPointType.ActivityUnionMergeVote);

            Add(RedPointType.Activity, RedPointType.ActivityGvGLottery);
            Add(RedPointType.ActivityGvGLottery, RedPointType.ActivityGvGLotteryTicket);
            Add(RedPointType.ActivityGvGLottery, RedPointType.ActivityGvGLotteryTicketMulti);

            Add(RedPointType.WorldBtn, RedPointType.Adventure);
            Add(RedPointType.WorldBtn, RedPointType.Intelligence);
            
            Add(RedPointType.Chat, RedPointType.PrivateChat);

            Add(RedPointType.Recharge, RedPointType.RechargeGrowthFund);
            Add(RedPointType.Recharge, RedPointType.RechargeWeeklyCard);
            Add(RedPointType.Recharge, RedPointType.RechargeDaily);
            Add(RedPointType.Recharge, RedPointType.RechargeWeekPreference);
            Add(RedPointType.Recharge, RedPointType.Pack);
    
            // RedPointCollectConfig holds a check marked for Menu that receives a child red point
            // and can return false for it when the mapped furniture has a count of zero.
            Add(RedPointType.Menu, RedPointType.GloryRankThumbsUp);
            Add(RedPointType.Menu, RedPointType.Ledger);
            Add(RedPointType.Menu, RedPointType.WorldTrend);
            Add(RedPointType.Menu, RedPointType.VisitedThumbsUp);
            Add(RedPointType.Menu, RedPointType.BlackMarket);
            Add(RedPointType.Menu, RedPointType.Fishing);
            Add(RedPointType.Menu, RedPointType.Setting);

            Add(RedPointType.Menu, RedPointType.SoldierEnhance);
            Add(RedPointType.Menu, RedPointType.Route);

            Add(RedPointType.WorldTrend, RedPointType.DailyNews);

            Add(RedPointType.Fishing, RedPointType.FishingReward);
            Add(RedPointType.Fishing, RedPointType.FishingWeaponList);
            Add(RedPointType.Fishing, RedPointType.FishingGoalReward);
            Add(RedPointType.Fishing, RedPointType.FishingHeroReward);

            Add(RedPointType.FishingWeaponList, RedPointType.FishingWeapon);
            Add(RedPointType.FishingWeaponList, RedPointType.FishingWeaponUpgrade);

            // FishingWeaponUpgrade is shared: it sits under FishingWeaponList above and under
            // ActivityFishingWeaponList here.
            Add(RedPointType.ActivityFishingWeaponList, RedPointType.ActivityFishingWeapon);
            Add(RedPointType.ActivityFishingWeaponList, RedPointType.FishingWeaponUpgrade);

            Add(RedPointType.Town, RedPointType.Building);
            Add(RedPointType.Town, RedPointType.Tech);

            Add(RedPointType.Building, RedPointType.Soldier);

            Add(RedPointType.Soldier, RedPointType.SoldierEquip);

            Add(RedPointType.Soldier, RedPointType.SoldierGift);

            Add(RedPointType.Setting, RedPointType.BindAccount);
            Add(RedPointType.Setting, RedPointType.CustomerService);

            Add(RedPointType.TaskEntrance, RedPointType.NewbieTask);
            Add(RedPointType.TaskEntrance, RedPointType.DailyTask);

            Add(RedPointType.Arena, RedPointType.ArenaChallenge);

            Add(RedPointType.BlackMarket, RedPointType.BlackMarketBoxRound);
            Add(RedPointType.BlackMarket, RedPointType.BlackMarketTaskReward);
            Add(RedPointType.BlackMarket, RedPointType.BlackMarketDay);
            Add(RedPointType.BlackMarket, RedPointType.BlackMarketTimedRank);

            Add(RedPointType.Ship, RedPointType.ShipUpgradeView);
            Add(RedPointType.Ship, RedPointType.ShipPartWearView);
            Add(RedPointType.Ship, RedPointType.ShipEquipTask);
            Add(RedPointType.Ship, RedPointType.ShipPack);
            Add(RedPointType.Ship, RedPointType.ShipStarLevelUpgrade);
            Add(RedPointType.Ship, RedPointType.ShipSkillUpgrade);
            Add(RedPointType.ActivityRevive, RedPointType.ActivityReviveRate);
            Add(RedPointType.ActivityRevive, RedPointType.ActivityReviveHelp);
            Add(RedPointType.PlayerSkin, RedPointType.Skin);
            Add(RedPointType.PlayerSkin, RedPointType.PlayerTitle);

            Add(RedPointType.Intelligence, RedPointType.IntelligenceAutocompleteRewards);
            /*********补全所有节点********/
            foreach (RedPointType per in Enum.GetValues(typeof(RedPointType)))
            {
                if (!PathDic.ContainsKey(per))
                {
                    Add(per);
                }
            }
        }

        /// <summary>
        /// Stores one path under its last element, creating the config on first use. Repeated calls
        /// for the same child append further paths rather than replacing earlier ones.
        /// </summary>
        private void Add(params RedPointType[] pathArray)
        {
            // A null or empty array has no last element to key on, so it is ignored.
            if (pathArray == null || pathArray.Length <= 0)
            {
                return;
            }

            var key = pathArray[pathArray.Length - 1];
            if (!PathDic.TryGetValue(key, out RelationShipConfig relationShipConfig))
            {
                relationShipConfig = new RelationShipConfig();
                PathDic[key] = relationShipConfig;
            }
            relationShipConfig.TipsPath.Add(pathArray);
        }

        /// <summary>
        /// Maps a function type to the red point shown for it. Several cases target a red point
        /// with a different name, such as Idle to Fishing, Like to VisitedThumbsUp and ActiveSkill
        /// to FreeHeroSkillCount.
        /// </summary>
        public static RedPointType FunctionToRedType(Const.FunctionType functionType)
        {
            switch(functionType)
            {
                //帕奇鼠 名册
                case Const.FunctionType.Ledger:
                    return RedPointType.Ledger;
                //四海传闻
                case Const.FunctionType.WorldTrend:
                    return RedPointType.WorldTrend;
                //海之宴
                case Const.FunctionType.Like:
                    return RedPointType.VisitedThumbsUp;
                //声望榜
                case Const.FunctionType.GloryRank:
                    return RedPointType.GloryRankThumbsUp;
                //黑市
                case Const.FunctionType.BlackMarket:
                    return RedPointType.BlackMarket;
                case Const.FunctionType.Mail:
                    return RedPointType.Mail;
                //追加采购包
                case Const.FunctionType.Recharge:
                    return RedPointType.Recharge;
                case Const.FunctionType.Ship:
                    return RedPointType.Ship;
                //钓鱼
                case Const.FunctionType.Idle:
                    return RedPointType.Fishing;
                //软件竞技场
                case Const.FunctionType.Arena:
                    return RedPointType.Arena;
                //军备强化
                case Const.FunctionType.SoldierEnhance:
                    return RedPointType.SoldierEnhance;
                //半自动探险
                case Const.FunctionType.ActiveSkill:
                    return RedPointType.FreeHeroSkillCount;
                case Const.FunctionType.Route:
                    return RedPointType.Route;
                case Const.FunctionType.GemsShop:
                    return RedPointType.GemsShop;
                case Const.FunctionType.MemorialCard:
                    return RedPointType.MemorialCard;
                case Const.FunctionType.MemorialCardPop:
                    return RedPointType.MemorialCardPop;
            }

            // Any function not listed, including None, yields RedPointType.None.
            return RedPointType.None;
        }
        
        /// <summary>
        /// Finds the function type declared on a red point's enum field through the
        /// RedPointFunction attribute, and returns only the first function listed.
        /// </summary>
        public static Const.FunctionType RedTypeToFunction(RedPointType redPointType)
        {
            // The field is found by the value's name. A value that is not a named member formats
            // as a number, GetField then returns null, and the result is None. If two names share
            // a value, ToString yields only one of them, and only that field's attribute is read.
            var fieldInfo = typeof(RedPointType).GetField(redPointType.ToString());
            if (fieldInfo != null)
            {
                var customAttributeData = fieldInfo.GetCustomAttribute<RedPointFunctionAttribute>();
                // An attribute with an empty FunctionType array counts the same as no attribute.
                if (customAttributeData != null && customAttributeData.FunctionType.Length > 0)
                {
                    return customAttributeData.FunctionType[0];
                }
            }

            return Const.FunctionType.None;
        }
    }
}
