/*
 * Holds a player's hero collection: heroes by ID, stories, favor reward flags, storage equipment,
 * skins with expiry, skill-trade resource counts and injury end times. heroCfgID2HeroID is an
 * unpersisted index from hero group to hero ID, filled by InitData, AddHero and SetHero and read
 * by GetHeroWithCfgID, so InitData must run after loading. OnInit refreshes each hero, sums favor
 * levels and calls UpdateData to set the reward flag. Skin expiry uses -1 for permanent and a
 * millisecond timestamp otherwise.
 */
using Bson;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;

using MongoDB.Bson.Serialization.Attributes;
using System.Collections.Generic;
using System.Linq;

namespace DataModel
{
    /// <summary>
    /// [BsonModel]
    /// </summary>
    [BsonModel]
    public sealed class HeroesData
    {
        public Dictionary<long, HeroData> heroes = new();
        public Dictionary<int, HeroStoryData> heroStoryInfos = new();
        public Dictionary<int, bool> totalFavorLevelRewards = new();
        public Dictionary<long, HeroEquipData> storageEquips = new(); //这个为仓库装备
        public Dictionary<int, SkillTriggerData> SkillTriggerInfos = new();

        /// <summary>
        /// Hero group to hero ID; one hero per group, and the last write wins.
        /// </summary>
        [BsonIgnore]
        public Dictionary<int, long> heroCfgID2HeroID = new();

        // 玩家选择皮肤刷新时间
        public Dictionary<int, long> unlockSkins = new(); //key: SkinCfgId value<0: 永久皮肤, value>0: 限时皮肤到期时间

        [BsonSerializationTargets(SerializationTargets.RemoteStorage)]
        public EntityMailBox casterAddSkillTradeResMailBox = new();

        [BsonSerializationTargets(SerializationTargets.RemoteStorage)]
        public int casterAddSkillTradeResSkillCfgId; // 加成技能书技能id，0：表示没有正在给自己其他英雄加成的技能

        [BsonSerializationTargets(SerializationTargets.RemoteStorage)]
        public string casterPlayerName; // 加成技能举办者名字
        public Dictionary<long, long> totalAddSkillTradeResNums = new(); // 存储 技能加成描述 和 data 相关总目标数量直出
        public Dictionary<long, long> canReceivedAddSkillTradeResNums = new(); // 存储 技能加成描述 和 data 相关目标数量直出，当前可以领取的资源数量
        public Dictionary<int, int> skillAutoUseTypes = new();

        public bool isUnlockCommonLevel; // 是否解锁副本之歌 且 已经完成任务 用于显示小红点和解锁动画

        public int commonLevel; // 副本之歌等级

        public Dictionary<int, long> heroTalentTrailIDs = new(); // Key:英雄的GroupID   Value:英雄天赋树TrailID  皮肤变了只能变大，变小不能触发变化
        public HashSet<int> openHeroTalentTrailIDs = new(); // 英雄天赋树界面开启过一次，整个界面就是OPEN

        public int freeSkillCount; // 天赋界面锁住的技能个数 不续费已解锁的技能 不需要处理
        [BsonSerializationTargets(SerializationTargets.RemoteStorage)]
        public bool isHandlePromotionSkin;
        public int receivedTotalFavorCfgLevel;

        /// <summary>
        /// Not persisted; OnInit recomputes it from the heroes.
        /// </summary>
        [BsonIgnore]
        public int totalFavorLevel;

        [BsonIgnore]
        public bool haveTotalFavorLevelReward;

        public Dictionary<long, long> injureHeroEndTimes = new(); // 统一容器，包括自己的，和别人的。key:heroCfgGroup, value:endTime.毫秒级UnixTime

        public HeroEquipData GetHeroEquipData(long id)
        {
            return storageEquips.GetValueOrDefault(id);
        }

        /// <summary>
        /// When a hero's config is missing, its cfgID is used as the group key.
        /// </summary>
        public void InitData() 
        {
            foreach (var heroInfo in heroes.Values)
            {
                var cfg = CHero.I(heroInfo.cfgID);
                var group = cfg?.HeroGroup ?? heroInfo.cfgID;
                heroCfgID2HeroID[group] = heroInfo.id;
            }
        }

        /// <summary>
        /// Only positive favor levels are summed, and UpdateData runs last because it reads the new
        /// total.
        /// </summary>
        public void OnInit() 
        {
            totalFavorLevel = 0;
            foreach (var heroInfo in heroes.Values)
            {
                heroInfo.UpdateData();
                if (heroInfo.favorLevel > 0)
                {
                    totalFavorLevel += heroInfo.favorLevel;
                }
            }
            UpdateData();
        }

        /// <summary>
        /// With a received level recorded, the flag depends only on whether the configured level
        /// for the total exceeds it. Otherwise configs are scanned from MinID up to but not
        /// including MaxID, stopping at the first threshold above the total; e.g. thresholds 10,
        /// 20, 30, total 25, reward 1 claimed: id 2 is unclaimed, so the flag is true.
        /// </summary>
        public void UpdateData()
        {
            haveTotalFavorLevelReward = false;
            if (receivedTotalFavorCfgLevel > 0)
            {
                if (HeroUtils.GetTotalCfgFavorLevel(totalFavorLevel) > receivedTotalFavorCfgLevel)
                {
                    haveTotalFavorLevelReward = true;
                }
                return;
            }
            var allCfg = CHeroFavorAll.Instance;
            for (var i = allCfg.MinID; i < allCfg.MaxID; ++i)
            {
                var cfg = CHeroFavorAll.I(i);
                if (cfg == null) continue;
                if (totalFavorLevel < cfg.AllFavorLevel) break;
                if (totalFavorLevelRewards.GetValueOrDefault(i)) continue;
                haveTotalFavorLevelReward = true;
                break;
            }
        }

        /// <summary>
        /// The ID comes from the IdGenerater singleton; dressCfgID and the group index are set only
        /// when the config exists, and Dictionary.Add throws if the ID is already present.
        /// </summary>
        public HeroData AddHero(int cfgID) 
        {
            var heroInfo = new HeroData()
            {
                id = Singleton<IdGenerater>.Instance.GenerateId(), cfgID = cfgID, level = 1,
                starLevel = 1, starStep = 0
            };
            var cHeroCfg = CHero.I(cfgID);
            if (cHeroCfg != null) {
                heroInfo.dressCfgID = cfgID;
                heroCfgID2HeroID[cHeroCfg.HeroGroup] = heroInfo.id; 
            }
            heroes.Add(heroInfo.id, heroInfo);
            return heroInfo;
        }

        /// <summary>
        /// Replaces any hero with the same ID and reindexes, falling back to cfgID as the group
        /// like InitData.
        /// </summary>
        public void SetHero(HeroData hero) 
        {
            heroes[hero.id] = hero;
            var cfg = CHero.I(hero.cfgID);
            var group = cfg?.HeroGroup ?? hero.cfgID;
            heroCfgID2HeroID[group] = hero.id;
        }

        public HeroData GetHeroWithID(long id) 
        {
            return heroes.GetValueOrDefault(id);
        }

        /// <summary>
        /// Resolved through the group, so any cfgID of the same group returns the owned hero.
        /// </summary>
        public HeroData GetHeroWithCfgID(int cfgID) 
        {
            var cfg = CHero.I(cfgID);
            if (cfg == null) return null;
            if (heroCfgID2HeroID.TryGetValue(cfg.HeroGroup, out var heroID))
            {
                return GetHeroWithID(heroID);
            }
            return null;
        }

        public IEnumerable<long> EnumerateHeroIDs() 
        {
            return heroes.Keys;
        }

        /// <summary>
        /// Creates and stores an empty story record on first request, so a read can add an entry.
        /// </summary>
        public HeroStoryData GetHeroStoryInfo(int cfgID)
        {
            if (heroStoryInfos.TryGetValue(cfgID, out var heroStory))
            {
                return heroStory;
            }
            heroStory = new HeroStoryData() { cfgID = cfgID };
            heroStoryInfos.Add(cfgID, heroStory);
            return heroStory;
        }

        /// <summary>
        /// Returns 0 when the skin was never unlocked, -1 when permanent, otherwise the expiry in
        /// milliseconds.
        /// </summary>
        public long GetSkinExpireTime(int skinCfgId)
        {
            // 0表示不存在
            return unlockSkins.GetValueOrDefault(skinCfgId);
        }

        /// <summary>
        /// addTime is in seconds; -1 on either side makes the skin permanent. Otherwise the time is
        /// converted to ms and added to a positive expiry, or to now; e.g. 3600 adds 3,600,000 ms.
        /// </summary>
        public long UnlockNewSkin(int skinCfgId, long addTime /** second **/)
        {
            var expireTime = unlockSkins.GetValueOrDefault(skinCfgId);
            if (addTime == -1 || expireTime == -1)
            {
                unlockSkins[skinCfgId] = -1;  // 功能设定上：永久有效皮肤->有效期用-1来表示
            }
            else
            {
                addTime *= 1000;
                unlockSkins[skinCfgId] = expireTime > 0 ? expireTime + addTime : GameTime.Time + addTime;
            }

            return unlockSkins[skinCfgId];
        }

        /// <summary>
        /// A present entry with expiry of 0 or below, or in the future, counts as usable.
        /// </summary>
        public bool IsSkinCanUse(int skinCfgId)
        {
            return unlockSkins.TryGetValue(skinCfgId, out var expireTime) && 
                   (expireTime <= 0 || expireTime > GameTime.Time);
        }

        /// <summary>
        /// Iterates a copy of the keys so entries can be removed inside the loop; permanent skins
        /// are kept, and removed IDs go to removeList when one is given.
        /// </summary>
        public void ClearExpireSkins(List<int> removeList = null) {
            var now = GameTime.Time;
            foreach (var item in unlockSkins.Keys.ToList())
            {
                var expireTime = unlockSkins[item];
                if (expireTime != -1 && expireTime <= now)
                {
                    unlockSkins.Remove(item);
                    removeList?.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns an empty info when the config or the owned hero is missing; otherwise lists the
        /// usable skins of the hero's group.
        /// </summary>
        public HeroExtraInfo GetHeroExtraInfo(int cfgID) {
            var heroExtraInfo = new HeroExtraInfo();
            var cfgHero = CHero.I(cfgID);
            if (cfgHero == null) {
                return heroExtraInfo;
            }

            var hero = GetHeroWithCfgID(cfgID);
            if (hero == null) {
                return heroExtraInfo;
            }
            
            var cfgHeroSkinGroup = CHeroSkin.Instance;
            if (cfgHeroSkinGroup.GroupInfos.TryGetValue(cfgHero.HeroGroup, out var result))
            {
                foreach (var skinId in result.Vals)
                {
                    var skinCfg = CHeroSkin.I(skinId);
                    if (skinCfg == null) {
                        continue;
                    }
                    
                    var isSkinCanUse = IsSkinCanUse(skinId);
                    if (isSkinCanUse) {
                        heroExtraInfo.unlockSkins.Add(skinId);
                    }
                }
            }
            
            return heroExtraInfo;
        }

        /// <summary>
        /// True only for the same group and a promotion at least the target's.
        /// </summary>
        public static bool IsContainsHero(int heroCfgID, int targetHeroCfgID) {
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null) { return false; }
            var targetHeroCfg = CHero.I(targetHeroCfgID);
            if (targetHeroCfg == null) { return false; }
            
            if (heroCfg.HeroGroup != targetHeroCfg.HeroGroup) {
                return false;
            }
            
            return heroCfg.HeroPromotion >= targetHeroCfg.HeroPromotion;
        }
        
        /// <summary>
        /// Clearing both tables keeps counts from the previous caster from carrying over.
        /// </summary>
        public void SetAddSkillTradeResMailbox(EntityMailBox caster, int skillCfgId, string playerName) {
            this.casterAddSkillTradeResSkillCfgId = skillCfgId;
            this.casterPlayerName = playerName;
            this.casterAddSkillTradeResMailBox = caster;
            // 置空
            this.canReceivedAddSkillTradeResNums.Clear();
            this.totalAddSkillTradeResNums.Clear();
        }
        
        /// <summary>
        /// Copies entries, so the caller's dictionaries are not kept; both tables are fully
        /// replaced.
        /// </summary>
        public void UpdateSkillTradeResNums(Dictionary<long, long> canReceivedResNums, Dictionary<long, long> totaResNums) {
            this.canReceivedAddSkillTradeResNums.Clear();
            foreach (var keyvaluePair in canReceivedResNums) {
                this.canReceivedAddSkillTradeResNums.Add(keyvaluePair.Key, keyvaluePair.Value);
            }
            
            this.totalAddSkillTradeResNums.Clear();
            foreach (var keyvaluePair in totaResNums) {
                this.totalAddSkillTradeResNums.Add(keyvaluePair.Key, keyvaluePair.Value);
            }
        }
    }
}
