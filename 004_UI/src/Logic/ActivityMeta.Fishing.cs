/*
 * Idle ("fishing") activity logic for ActivityMeta. Config lookups through CActvIdle are keyed by
 * the activity's ContentID and give level groups, reward levels, usable heroes, bonus heroes and
 * the gain multiplier. Weapon-hero slots live in fishingData.weaponHeros as a map from weapon id
 * to hero id, and heroes are matched by hero group id, not raw config id. Every Req method runs
 * its CheckCan step and sends a message only on success. The matching ack handlers overwrite the
 * local maps or levels with server data and then fire UI events.
 */
using GameCommon;
using DataModel;
using UI;
using GameEvent;
using GameCommon.Cfg;
using GameCommon.Hero;
using Entity.Player;
using System.Collections.Generic;
using System.Linq;
using Const = GameCommon.Const;
using alteria;

namespace Logic { 

    public sealed partial class ActivityMeta : PlayerMetaBase<ActivityData>
    {
        /// <summary>
        /// 出战物品中没有的英雄
        /// </summary>
        public string GetActivityFishingBattleErrorWeaponHero( long activityId )
        {
            // Builds one string by appending the localized names of required heroes that sit in no
            // weapon slot. Heroes without a config are skipped, and an empty string means every
            // required hero is placed.
            var VarRet = "";
            var VarHeros = GetActivityFishingNeedHeroIDs( activityId );
            foreach ( var VarHero in VarHeros )
            {
                if (FindActivityFishingHeroInWeapon(activityId, VarHero) == 0 )
                {
                    var VarHeroCfg = CHero.I( VarHero );
                    if ( VarHeroCfg != null )
                    {
                        VarRet += GARBEZO.Localization.LocalizationMgr.Format(VarHeroCfg.Name );
                    }
                }
            }

            return VarRet;
        }

        /// <summary>
        /// 出战物品中将领是否已满
        /// </summary>
        public bool CheckActivityFishingWeaponHeroIsFull(long activityId )
        {
            // The slots count as full once the number of filled weapons reaches the configured
            // HeroNum. A missing config gives 0, so the slots are then always full.
            return GetActivityFishingWeaponHeroNum(activityId) >= GetActivityFishingHeroNum(activityId);
        }

        /// <summary>
        /// 活动挂机英雄是否在出战物品里
        /// </summary>
        public int FindActivityFishingHeroInWeapon(long activityId, int heroID )
        {
            // Creates an empty fishingData when none exists, so calling this lookup can change the
            // stored activity data.
            var VarActivity = GetActivityData(activityId);
            if (VarActivity.fishingData == null)
            {
                VarActivity.fishingData = new alteria.ActivityFishingData();
            }

            foreach (var VarPair in VarActivity.fishingData.weaponHeros)
            {
                // Matching on group id means any variant of the same hero counts as already
                // placed.
                if ( VarPair.Value.GetHeroGroupIDByCfgID() == heroID.GetHeroGroupIDByCfgID())
                {
                    // Returns the weapon id holding the hero, or 0 when the hero is in no slot.
                    return VarPair.Key;
                }
            }

            return 0;
        }

        /// <summary>
        /// 检查是否可以装备挂机英雄
        /// </summary>
        public int CheckActivityFishingCanSetWeaponHero(long activityID, int weaponID )
        {
            if ( CheckIsActivityOpen(activityID) != ErrCodeCommon.ErrCodeSuccess )
            {
                return 0;
            }

            ActivityMeta VarActivityMeta = G.Player.GetMeta<ActivityMeta>();
            var varData = VarActivityMeta.GetActivityData(activityID);
            if (varData == null)
            {
                return 0;
            }

            if (varData.fishingData == null )
            {
                varData.fishingData = new alteria.ActivityFishingData();
            }

            bool VarNotFindFree = false;

            //是否有可以用的将领
            var VarHeroMeta = this.GetMeta<HeroMeta>();
            // Stops at the first owned hero that is not yet in any weapon slot.
            foreach (var VarHeroID in VarHeroMeta.EnumerateHeroIDs())
            {
                var VarHeroData = VarHeroMeta.GetHeroWithID(VarHeroID);
                if (VarHeroData != null)
                {
                    if (FindActivityFishingHeroInWeapon(activityID, VarHeroData.cfgID) <= 0)
                    {
                        VarNotFindFree = true;
                        break;
                    }
                }
            }
            // A weapon that already holds a hero never yields 1, even when free heroes remain.
            if ( !(varData.fishingData?.weaponHeros?.ContainsKey(weaponID) ?? false) )
            {
                //已经有武器并且没有继续装备位置要判断1
                if ( !VarActivityMeta.CheckActivityFishingWeaponHeroIsFull(activityID) )
                {
                    if (VarNotFindFree)
                    {
                        return 1;
                    }
                }
            }
            return 0;
        }



        //当前关卡，下一个完成的关卡
        public void GetActivityFishingInfo(long activityId, out int curLevel,out int finishLevel,out int groupId,out int maxLevel,out int minLevel,out int curCfgId )
        {
            // Positive ids read the level range from the activity's group in CIdleLevel and take
            // progress from fishingData, with the current level one past the finished level.
            // Finished level 4 gives current level 5.
            if ( activityId > 0 )
            {
                groupId = GetActivityGroupLevel( activityId );
                minLevel = CIdleLevel.Instance.GroupMinLevel[groupId];
                maxLevel = CIdleLevel.Instance.GroupMaxLevel[groupId] ;
                var VarActivityData = GetActivityData( activityId );
                finishLevel = VarActivityData?.fishingData?.finishLevel ?? 0;
                curLevel = finishLevel + 1;
            }
            else
            {
                // Ids of 0 or less use the main-line constants and FishingMeta's own finished and
                // current levels.
                groupId = 0;//主线永远是0
                minLevel = Const.FishingConst.MinLevel;
                maxLevel = Const.FishingConst.MaxLevel  ;
                finishLevel = this.GetMeta<FishingMeta>().FinishLevel;
                curLevel = this.GetMeta<FishingMeta>().CurLevel;
            }
            // The level config id is built from the group and the current level in both branches.
            curCfgId =   Const.FishingConst.NewCfgID(groupId, curLevel);
        }

        //获得活动分组
        public int GetActivityGroupLevel(long activityId )
        {
            // Returns 0 when no idle config exists for the activity's content.
            return CActvIdle.I( GetContentId( activityId ))?.GroupLevel ?? 0;
        }

        /// <summary>
        /// 获取此活动一组的发放奖励关卡
        /// GroupLevels = [III]，表示此活动配置组必须通过的第XX关，才可以在当前分组中发放挂机服务器奖励
        /// 表格：idlelevel.xlsx
        /// </summary>
        public IReadOnlyList<int> GetActivityFishingServerRewardLevels(long activityId )
        {
            var actvCfg = CActvIdle.I( GetContentId( activityId ));//因为CActvIdle是以ContentID为Key
            var groupId = actvCfg.GroupLevel;
            // Returns an empty array when the group has no server-reward level list.
            return CIdleLevel.Instance.GroupServerRewardLevels.GetValueOrDefault(groupId)?.Vals ?? new int[0];
        }

        /// <summary>
        /// 获取活动挂机在进度上可领取奖励的关卡
        /// 
        /// 表格:CActvIdleLvReward
        /// 组ID<->关卡ID<->奖励包ID<->奖励是否弹窗
        /// </summary>
        public IReadOnlyList<int> GetActivityFishingProgressRewardLevels(long activityId )
        {
            // The reward group comes from the idle config, falling back to 0 when the config is
            // missing. Without group info the result is empty.
            if ( !CActvIdleLvReward.Instance.GroupInfos.TryGetValue( CActvIdle.I( GetContentId( activityId ) )?.RewardGroup ?? 0, out var VarGroupInfo ) )
            {
                return new int[0];
            }

            // The result holds the levels that have a progress reward in the group's
            // level-to-reward map.
            return  VarGroupInfo.Level2Reward.Keys.ToList();
        }

        /// <summary>
        /// For each bonus hero in HeroGain, returns the owned hero's DressID. If the player does
        /// not own that hero, the configured id is returned unchanged.
        /// </summary>
        public IReadOnlyList<int> GetActivityFishingBuffHeroIDs(long activityId )
        {
            var retHeroIDs = new List<int>();
            var actvCfg = CActvIdle.I( GetContentId( activityId ) );
            if ( actvCfg != null )
            {
                var hero_ids = actvCfg.HeroGain;
                var heroMeta = this.GetMeta<HeroMeta>();
                foreach( var VarHeroID in hero_ids )
                {
                    var hero = heroMeta.GetHeroWithCfgID( VarHeroID ) ;
                    retHeroIDs.Add( hero?.DressID  ?? VarHeroID );
                }
            }
            return retHeroIDs;
        }

        /// <summary>
        /// 检查是否是buff英雄
        /// </summary>
        public bool CheckActivityFishingBuffHeroIDs(long activityId, int heroId )
        {
            // The hero's group id is compared with HeroGain, so any variant of a bonus hero
            // qualifies. A missing config gives false.
            var VarHeroGroupId = heroId.GetHeroGroupIDByCfgID();

            // Compares the hero's group ID with the configured bonus hero IDs.
            if ( !( CActvIdle.I( GetContentId( activityId ) )?.HeroGain.Contains( VarHeroGroupId ) ?? false ) )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 英雄使用配置
        /// </summary>
        public IReadOnlyList<int> GetActivityFishingNeedHeroIDs(long activityId )
        {
            // Returns an empty list when no idle config exists.
            return CActvIdle.I( GetContentId( activityId ) )?.HeroUse ?? new List<int>();
        }

        /// <summary>
        /// 是否可使用此活动特殊英雄
        /// </summary>
        public bool CheckActivityFishingNeedHeroIDs(long activityId, int heroId )
        {
            // Uses group-id matching, the same as the bonus-hero check.
            var VarHeroGroupId = heroId.GetHeroGroupIDByCfgID();

            if ( !GetActivityFishingNeedHeroIDs( activityId ).Contains( VarHeroGroupId ) )
            {
                return false;
            }

            return true;
        }      

        /// <summary>
        /// 英雄使用配置
        /// </summary>
        public int GetActivityFishingHeroNum(long activityId )
        {
            var ret = CActvIdle.I( GetContentId( activityId ) );
            return ret?.HeroNum ?? 0;
        }

        /// <summary>
        /// 效率基础值
        /// </summary>
        public int GetActivityFishingGainValue(long activityId )
        {
            var ret = CActvIdle.I( GetContentId( activityId ) );
            // GainValue is scaled by 10000 and divided as an integer: 20000 gives 2, 15000 gives
            // 1. A missing config uses 10000, which gives 1.
            return (ret?.GainValue ?? 10000 ) / 10000  ;
        }
        /// <summary>
        /// 在活动装备列表内，获得对应类型的特有加成
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="heroId"></param>
        /// <returns></returns>
        public int GetActivityGainValue(long activityId, int heroId )
        {
            // Bonus heroes get the configured multiplier. Every other hero gets 1.
            if ( CheckActivityFishingBuffHeroIDs( activityId, heroId ) )
            {
                var ret = CActvIdle.I( GetContentId( activityId ) );
                return (ret?.GainValue ?? 10000 ) / 10000  ;
            }
            else
            {
                return 1;
            }
        }


        /// <summary>
        /// 获取开启中的挂机活动
        /// </summary>
        public  List<long> GetOpenActivityFishing()
        {
            var varActivityIds = new List<long>();
            foreach ( var VarActivityId in  GetActivityIdsByType((int)ActivityType.Fishing))
            {
                // Keeps each Fishing-type activity whose open-check result converts to true.
                if ( (bool)CheckIsActivityOpen( VarActivityId ) )
                {
                    varActivityIds.Add( VarActivityId );
                }
            }

            return varActivityIds;
        }

        /// <summary>
        /// 挂机进度条处理
        /// </summary>
        public long SeaAreaActivityFishingMaxLevel( long activityId )
        {
            // Returns the progressScore field, which the finish-level-players ack fills with the
            // server's finish level. Returns 0 when there is no data.
            return GetActivityData( activityId)?.progressScore ?? 0;
        }

        /// <summary>
        /// 计算进度条绑定的Id
        /// </summary>
        public int GetActivityFishingProgressId( long activityId, int levelId )
        {
            // Combines the activity's reward group with the level id into one reward config id. A
            // missing config uses group 0.
            return Const.FishingConst.NewRewardCfgID(CActvIdle.I( G.Player.GetMeta<ActivityMeta>( ).GetContentId(activityId) )?.RewardGroup ?? 0, levelId);
        }

        /// <summary>
        /// 挂机服务器奖励
        /// </summary>
        public long SeaAreaActivityFishingFinishLevelPlayer( long activityId,int levelId )
        {
            var fishData = GetActivityData( activityId)?.fishingData;
            // Returns the value stored for the level in finishLevelPlayers, or 0 when the level,
            // the map or the data is absent.
            return fishData?.finishLevelPlayers?.GetValueOrDefault( levelId ) ?? 0;
        }

        public int GetActivityFishingWeaponHeroID( long activityId, int weaponID )
        {
            var data = GetActivityData( activityId );
            if ( data == null || data.fishingData == null )
            {
                return 0;
            }

            // Returns the id stored for the weapon, or 0 when the slot is empty or there is no
            // data.
            if ( data.fishingData.weaponHeros.TryGetValue( weaponID, out var heroGroupId ) )
            {
                return heroGroupId;
            }

            return 0;
        }

        public int GetActivityFishingWeaponHeroNum(long activityId )
        {
            var VarData = GetActivityData( activityId );

            return VarData?.fishingData?.weaponHeros?.Count ?? 0;
        }

        public ErrorCode ReqSetActivityFishingWeaponHero( long activityId, int weaponId, int heroCfgId )
        {
            // Checks the slot limit before the request is sent. The local map changes only when
            // the ack arrives.
            var VarCheckRet = CheckCanSetActivityFishingWeaponHero( activityId, weaponId, heroCfgId );
            if ( VarCheckRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return VarCheckRet;
            }

            var VarMsg = new alteria.SetActivityFishingWeaponHeroReq { activityID = activityId, weaponID = weaponId, heroID = heroCfgId };
            SendGameMsg( VarMsg );
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求卸下挂机英雄
        /// </summary>
        public ErrorCode ReqUnSetActivityFishingWeaponHero( long activityId, int weaponId )
        {
            // Rejected locally when the weapon holds no hero.
            var VarCheckRet = CheckCanUnSetActivityFishingWeaponHero( activityId, weaponId );
            if ( VarCheckRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return VarCheckRet;
            }

            var VarMsg = new alteria.UnSetActivityFishingWeaponHeroReq { activityID = activityId, weaponID = weaponId };
            SendGameMsg( VarMsg );
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqPullActivityFishingFinishLevelPlayers( long activityId )
        {
            var VarCheckRet = CheckCanPullActivityFishingFinishLevelPlayers( activityId );
            if ( VarCheckRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return VarCheckRet;
            }

            var VarMsg = new alteria.PullActivityFishingFinishLevelPlayersReq { activityId = activityId };
            SendGameMsg( VarMsg );
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqCompleteActivityFishingLevel( long activityId )
        {
            // The requested level is always one past the finished level, so 0 finished gives a
            // request for level 1.
            var level = GetActivityData( activityId)?.fishingData?.finishLevel ?? 0;
            level++;
            var VarCheckRet = CheckCanCompleteActivityFishingLevel( activityId ,level);
            if ( VarCheckRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return VarCheckRet;
            }

            var VarMsg = new alteria.CompleteActivityFishingLevelReq { activityId = activityId ,level = level};
            SendGameMsg( VarMsg );
            return ErrCodeCommon.ErrCodeSuccess;
        }

        ErrorCode CheckCanSetActivityFishingWeaponHero( long activityId, int weaponId, int heroCfgId )
        {
            var VarCheckRet = CheckActivityIsValid( activityId, (int)ActivityType.Fishing, false );
            if ( VarCheckRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return VarCheckRet;
            }

            var VarData = GetActivityData( activityId );
            if ( VarData.fishingData == null )
            {
                VarData.fishingData = new alteria.ActivityFishingData();
            }

            // Reads the current hero in the target slot (0 if empty) and the slot, if any, that
            // already holds this hero's group.
            var VarOldHeroId = VarData.fishingData.weaponHeros.GetValueOrDefault( weaponId );
            var VarInHeroId = FindActivityFishingHeroInWeapon( activityId, heroCfgId );

            if ( VarData.fishingData == null )
            {
                VarData.fishingData = new alteria.ActivityFishingData();
            }

            //装备物品中额外指定要装备多出来的
            var TempCurNum = VarData.fishingData.weaponHeros.Count + ( VarInHeroId != 0 || VarOldHeroId != 0 ? 0 : 1  );
            if( TempCurNum > GetActivityFishingHeroNum( activityId ) )
            {
                return ErrCode.ErrCodeActivityFishingTooManyHeroNum;
            }
            return ErrCodeCommon.ErrCodeSuccess;

        }

        ErrorCode CheckCanUnSetActivityFishingWeaponHero( long activityId, int weaponId )
        {
            var varCheckRet = CheckActivityIsValid( activityId, (int)ActivityType.Fishing, false );
            if ( varCheckRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return varCheckRet;
            }

            var varData = GetActivityData( activityId );

            if ( varData.fishingData == null )
            {
                varData.fishingData = new alteria.ActivityFishingData();
            }

            if ( !varData.fishingData.weaponHeros.ContainsKey( weaponId ) )
            {
                return ErrCode.ErrCodeActivityFishingWeaponIDNoHero;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        ErrorCode CheckCanPullActivityFishingFinishLevelPlayers( long activityId )
        {
            var checkRet = CheckActivityIsValid( activityId, (int)ActivityType.Fishing, false );
            if ( checkRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return checkRet;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        ErrorCode CheckCanCompleteActivityFishingLevel( long activityId, int level )
        {
            var checkRet = CheckActivityIsValid( activityId, (int)ActivityType.Fishing, false );
            if ( checkRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return checkRet;
            }

            // Levels at or below the finished level are rejected, so the same level cannot be
            // completed twice.
            var finishLevel = GetActivityData( activityId ).fishingData?.finishLevel ?? 0;
            if ( level <= finishLevel )
            {
                return ErrCode.ErrCodeFishingInvalidLevel;
            }

            // The level config id comes from the activity's idle group and the requested level. An
            // unknown id is rejected as an invalid level.
            var varLevelCfgId = Const.FishingConst.NewCfgID( CActvIdle.I( GetActivityCfg( activityId ).ContentID ).GroupLevel,  level );
            var varLevelCfg = CIdleLevel.I( varLevelCfgId );
            if ( varLevelCfg == null )
            {
                return ErrCode.ErrCodeFishingInvalidLevel;
            }

            // The level's boss HP must not exceed the highest damage FishingMeta allows for this
            // level and activity. If it does, the request is logged and refused.
            var legalDamage = this.GetMeta<FishingMeta>().GetLegalMaxDamage( varLevelCfgId, activityId );

            if ( varLevelCfg.BossHp > legalDamage )
            {
                GARBEZO.D.I?.Error($"CompleteLevel: level:{varLevelCfgId} boss hp:{varLevelCfg.BossHp} > legal max damage:{legalDamage}");

                return ErrCode.ErrCodeFishingDamageIllegal;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler()]
        void OnSetActivityFishingWeaponHeroAck( alteria.SetActivityFishingWeaponHeroAck ack )
        {
            if ( ( ErrorCode ) ack.errCode != ErrCodeCommon.ErrCodeSuccess )
            {
                return;
            }

            var Data = GetActivityData( ack.activityID );
            if ( Data == null )
            {
                return;
            }

            if ( Data.fishingData == null )
            {
                Data.fishingData = new alteria.ActivityFishingData();
            }
            // The local slot map is cleared and refilled from the server's full map, so slots the
            // server no longer reports are removed.
            Data.fishingData.weaponHeros.Clear();

            foreach(var kv in ack.weaponHeros)
            {
                Data.fishingData.weaponHeros[kv.Key] = kv.Value;
            }
            // Listeners get the weapon and hero ids from the ack, then the fishing-weapon red
            // point is refreshed.
            EventMgr.I.FireEvent<int, int>( TEventType.FishingWeaponHeroChanged, ack.weaponID, ack.heroID );
            //红点
            EventMgr.I.FireEvent( TEventType.RefreshRedPoint, Red.RedPointType.ActivityFishingWeapon );
        }

        [MsgHandler()]
        void OnUnSetActivityFishingWeaponHeroAck( alteria.UnSetActivityFishingWeaponHeroAck ack )
        {
            if ( ( ErrorCode ) ack.errCode != ErrCodeCommon.ErrCodeSuccess )
            {
                return;
            }

            var Data = GetActivityData( ack.activityID );
            if ( Data == null )
            {
                return;
            }

            if ( Data.fishingData == null )
            {
                Data.fishingData = new alteria.ActivityFishingData();
            }
            // Same full replacement as the set ack, so the local map matches the server after
            // unequipping.
            Data.fishingData.weaponHeros.Clear();

            foreach ( var kv in ack.weaponHeros )
            {
                Data.fishingData.weaponHeros[kv.Key] = kv.Value;
            }
            EventMgr.I.FireEvent<int>( TEventType.FishingWeaponHeroUnSet, ack.weaponID );
            //红点
            EventMgr.I.FireEvent( TEventType.RefreshRedPoint, Red.RedPointType.ActivityFishingWeapon );
        }

        [MsgHandler()]
        void OnPullActivityFishingFinishLevelPlayersAck( alteria.PullActivityFishingFinishLevelPlayersAck ack )
        {
            if ( ( ErrorCode ) ack.errCode != ErrCodeCommon.ErrCodeSuccess )
            {
                return;
            }

            var activityData = GetActivityData( ack.activityId );

            if ( activityData == null )
            {
                return;
            }

            // The server's finish level becomes progressScore, which the progress-bar getter
            // reads.
            activityData.progressScore = ack.finishLevel;
            if ( activityData.fishingData == null )
            {
                activityData.fishingData = new alteria.ActivityFishingData();
            }
            // Player entries per level are cleared and replaced, so levels absent from the ack are
            // dropped.
            activityData.fishingData.finishLevelPlayers.Clear();

            foreach ( var kv in ack.finishLevelPlayers )
            {
                activityData.fishingData.finishLevelPlayers[kv.Key] = kv.Value;
            }
            EventMgr.I.FireEvent(TEventType.ActivityFishingFinishLevelPlayers, ack.activityId );
        }

        [MsgHandler()]
        void OnCompleteActivityFishingLevelAck( alteria.CompleteActivityFishingLevelAck ack )
        {
            if ( ( ErrorCode ) ack.errCode != ErrCodeCommon.ErrCodeSuccess )
            {
                return;
            }

            var activityData = GetActivityData( ack.activityId );

            if ( activityData == null )
            {
                return;
            }

            if ( activityData.fishingData == null )
            {
                activityData.fishingData = new alteria.ActivityFishingData();
            }
            // Stores the server's level, not the requested one, so later requests build on the
            // confirmed progress.
            activityData.fishingData.finishLevel = ack.level;

            EventMgr.I.FireEvent( TEventType.FishingLevelChanged);
            EventMgr.I.FireEvent( TEventType.ActivityFishingCompleteLevel, ack.activityId );
        }
    }
}
