/*
 * Drives the text, images and lists of wonder and world-trend screens. ShowWonderStatusTime and
 * ShowWorldTrendTimeInfo stop any countdown on their text, then pick a target time and start a new
 * one through StartTiming. The wonder countdown chains: each end callback re-enters with the next
 * state, from NotOpen through SignUp, WaitOpen, Battle and Protected, with Protected leading back
 * to SignUp. SortMessageBoardContentsAsync awaits the owning union's cached data before ordering
 * posts into a list the caller owns. The unlock-list methods turn world-trend stage configs into
 * tuples taken from the world-trend tables of the static-tables part.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Localization = GARBEZO.Localization;

namespace UI
{
    public static partial class UIHelper
    {
        /// <param name="signUpStartTime">报名开始时间</param>
        /// <param name="signUpEndTime">报名结束时间</param>
        /// <param name="battleStartTime">战斗开始时间</param>
        /// <param name="battleEndTime">战斗结束时间</param>
        /// <param name="protectEndTime">保护结束时间</param>
        /// <param name="signUpTimeCycle">报名时间周期id</param>
        public static void ShowWonderStatusTime(GARBEZO.UI.GARBEZOText timeText, int wonderTypeID, alteria.WonderState wonderState, long signUpStartTime, long signUpEndTime, long battleStartTime, long battleEndTime, long protectEndTime, int signUpTimeCycle, Action<alteria.WonderState> stateChangedCallback = null)
        {
            // Runs before the null check so that the countdown from an earlier call, or from the
            // previous step of the chain, is stopped before a new one is set up.
            UIHelper.StopTiming(timeText);
            if (timeText == null)
            {
                return;
            }

            // Every timestamp passed in is compared with this value, so they must use the same
            // unit as GameTime.Time.
            long serverTime = GameCommon.GameTime.Time;
            string timeFormat = "";
            long showTime = 0;
            alteria.WonderState nextState = alteria.WonderState.NotOpen;
            string battleStartTimeStr = "";
            // Only the NotOpen, SignUp and Protected cases read this config, to add its
            // BattleStartTime to a base time.
            var cfg = GameCommon.Cfg.CUnitConfigWonder.I(wonderTypeID);
            // Each state picks a format key, the time to count down to and the state that follows.
            // For NotOpen and SignUp the shown battle start is signUpEndTime plus the config's
            // BattleStartTime, e.g. 1,000 + 500 gives 1,500, which is then formatted as a date.
            switch (wonderState)
            {
                case alteria.WonderState.NotOpen:
                    timeFormat = "Text_Grid_wonder_State_Time_6";
                    showTime = signUpStartTime;
                    nextState = alteria.WonderState.SignUp;
                    {
                        long battleEndTimeEx = signUpEndTime + cfg.BattleStartTime;
                        battleStartTimeStr = GetFormatDateTime(battleEndTimeEx, true, "CustomFormat");
                    }
                    break;
                case alteria.WonderState.SignUp:
                    timeFormat = "Text_Grid_wonder_State_Time_7";
                    showTime = signUpEndTime;
                    nextState = alteria.WonderState.WaitOpen;
                    {
                        long battleEndTimeEx = signUpEndTime + cfg.BattleStartTime;
                        battleStartTimeStr = GetFormatDateTime(battleEndTimeEx, true, "CustomFormat");
                    }
                    break;
                case alteria.WonderState.WaitOpen:
                    timeFormat = "Text_Grid_wonder_State_Time_5";
                    showTime = battleStartTime;
                    nextState = alteria.WonderState.Battle;
                    break;
                case alteria.WonderState.Battle:
                    timeFormat = "Text_Grid_wonder_State_Time_3";
                    showTime = battleEndTime;
                    nextState = alteria.WonderState.Protected;
                    break;
                case alteria.WonderState.Protected:
                    timeFormat = "Text_Grid_wonder_State_Time_6";
                    showTime = protectEndTime;
                    nextState = alteria.WonderState.SignUp;
                    {
                        // Protected uses the next fire end time of the sign-up time cycle as the
                        // base instead of signUpEndTime.
                        long nextCd = Logic.G.Player.GetMeta<Logic.TimeCycleMeta>().GetNextFireEndTime(signUpTimeCycle);
                        long battleEndTimeEx = nextCd + cfg.BattleStartTime;
                        battleStartTimeStr = GetFormatDateTime(battleEndTimeEx, true, "CustomFormat");
                    }
                    break;
            }
            // A target already reached clears the text and starts no timer, so the chain ends
            // here. A state with no case leaves showTime at 0 and lands here too.
            if (serverTime >= showTime)
            {
                timeText.text = "";
                return;
            }

            // The end callback reports the next state and re-enters with the same five timestamps,
            // so each step counts down to one of the values the caller first passed; if the next
            // state's target is already past, the early return above clears the text.
            StartTiming(
                timeText,
                showTime,
                null,
                null,
                true,
                () =>
                {
                    stateChangedCallback?.Invoke(nextState);
                    ShowWonderStatusTime(timeText, wonderTypeID, nextState, signUpStartTime, signUpEndTime, battleStartTime, battleEndTime, protectEndTime, signUpTimeCycle, stateChangedCallback);
                },
                (p) =>
                {
                    // The three states that computed a battle-start string pass it as the first
                    // format argument and the remaining time as the second; WaitOpen and Battle
                    // pass only the remaining time.
                    if (wonderState == alteria.WonderState.NotOpen || wonderState == alteria.WonderState.SignUp || wonderState == alteria.WonderState.Protected)
                    {
                        return Localization.LocalizationMgr.Format(timeFormat, battleStartTimeStr, GetFormatTime(p, true, true, true));
                    }
                    return Localization.LocalizationMgr.Format(timeFormat, GetFormatTime(p, true, true, true));
                }
                );
        }

        public static void ShowWonderLevelAndName(GARBEZO.UI.GARBEZOText nameText, int typeId)
        {
            var cfg = GameCommon.Cfg.CUnitConfigWonder.I(typeId);

            // Formats the config's level together with its localized name through the map unit
            // name key; the config is used without a null check.
            nameText.text = Localization.LocalizationMgr.Format("Text_Map_Unit_Name", cfg.Lv, Localization.LocalizationMgr.Get(cfg.Name));
        }

        public static void ShowWonderHeroFullBody(int seasonNum, int typeId, Utils.EffectDisplay display, GARBEZO.UI.GARBEZOImage image, UIMapTroopHead head)
        {
            // The hero comes from the season number alone, and the spine image and the troop head
            // are bound to that same hero.
            int heroCfgId = GameCommon.Const.WonderConst.GetHeroId(seasonNum);
            ShowHeroSpine(heroCfgId, display, image);
            head.BindData(heroCfgId, 1f);
        }

        public static string GetWonderHeroFullBody(int seasonNum)
        {
            int heroCfgId = GameCommon.Const.WonderConst.GetHeroId(seasonNum);
            var heroCfg = GameCommon.Cfg.CHero.I(heroCfgId);
            // Returns an empty string when the hero config is missing or its full-body display key
            // is null.
            return heroCfg?.DKFullbody ?? "";
        }


        public static void ShowWonderReward(int seasonNum, int typeId, bool isCycleOccupy, ItemUnitView heroReward, ItemUnitView occupyReward, ItemUnitView killBossReward)
        {
            var cfg = GameCommon.Cfg.CUnitConfigWonder.I(typeId);
            int lv = cfg.Lv;
            // A cycle occupation gets the repeat capture reward and otherwise the first capture
            // reward, both chosen by season and the wonder's level.
            int captureReward = isCycleOccupy ? GameCommon.Const.WonderConst.GetCaptureReward(seasonNum, lv) : GameCommon.Const.WonderConst.GetFirstCaptureReward(seasonNum, lv);
            // Only the first NPC id is read, so the config needs at least one; the boss reward
            // comes from that monster's config.
            int npcid = cfg.NpcID[0];
            int bossReward = GameCommon.Cfg.CUnitConfigMonster.I(npcid).Reward;
            occupyReward.Refresh(captureReward);
            killBossReward.Refresh(bossReward);
        }

        public static void ShowWonderHeroRewardName(GARBEZO.UI.GARBEZOText name, int seasonNum, int typeId)
        {
            // A missing season config returns before the text is touched, so whatever it showed
            // before stays.
            if (GameCommon.Cfg.CWonderSeason.I(seasonNum) == null)
            {
                return;
            }

            int heroCfgId = GameCommon.Const.WonderConst.GetHeroId(seasonNum);
            string heroName = Localization.LocalizationMgr.Get(GameCommon.Cfg.CHero.I(heroCfgId).Name);
            var cfg = GameCommon.Cfg.CUnitConfigWonder.I(typeId);
            var lv = cfg.Lv;
            name.text = Localization.LocalizationMgr.Format("Text_Wonder_Rewad_name_1", heroName, lv);
        }

        public static void ShowWarningInfo(alteria.BeAttackWarningInfo data, GARBEZO.UI.GARBEZOText nameText, GARBEZO.UI.GARBEZOText timeText, string nameFormat, string timeFormat)
        {
            UIHelper.StopTiming(timeText);
            //行军者
            if (data.attackerUnitType == 0)
            {
                // Attacker unit type 0 is a marching player, named from the player cache through
                // the warning format key.
                ShowPlayerBasicCacheInfo(data.attackerOwnerId, nameText, null, null, null, "Text_Atk_Warning_From");
            }
            else//单位
            {
                // Union attackers are named from the union cache and outgoing units by their
                // config name; any other unit type leaves the name text as it was.
                switch (data.attackerUnitType)
                {
                    case (int)alteria.UnitType.Union:
                        ShowUnionBasicCacheInfo(data.attackerOwnerId, nameText, null, null, "Text_Atk_Warning_From");
                        break;
                    case (int)alteria.UnitType.UnitOut://出征
                        {
                            var unitCfg = GetUnitCfg(data.attackerUnitType, data.attackerTypeId);
                            nameText.text = Localization.LocalizationMgr.Format("Text_Atk_Warning_From", Localization.LocalizationMgr.Get(unitCfg.Name));//要求直接显示敌人类型
                        }
                        break;
                }
            }
            // An end time of 0 means no countdown: the text gets the rallying key string itself,
            // assigned directly rather than passed through LocalizationMgr.
            if (data.endTime == 0)
            {
                timeText.text = "Text_union_status_rallying";//集结中
            }
            else
            {
                StartTiming(
                timeText,
                data.endTime,
                timeFormat);
            }
        }

        public static void SetWonderImage(int typeID, GARBEZO.UI.GARBEZOImage image)
        {
            var cfg = GameCommon.Cfg.CUnitConfigWonder.I(typeID);
            string dk = cfg.DKHead;
            // The image is set from the config's head display key.
            SetImageWithDisplayKey(image, dk, false);
        }

        /// <summary>
        /// 显示界碑投票界面，界碑这里专用
        /// </summary>
        /// <returns>界碑数据过期就返回Fale</returns>
        public static bool ShowUIVote(Map.Unit unit)
        {
            // Returns false without opening anything when the unit is null or has no vote
            // component.
            if (unit == null)
                return false;

            var comp = unit.GetComponent<Map.VoteComp>();
            if (comp == null)
                return false;

            var data = new UIActvTimeVoteData
            {
                unitType = unit.UnitType,
                unitMailBox = unit.MailBox,
                ownerUnionID = comp.UnionID,
                battleStartUtcTime = comp.BattleStartUtc,
                voteEndTime = comp.VoteEndTime,
            };

            long selfUnionId = Logic.G.Player.GetMeta<Logic.UnionMeta>().UnionID;
            // Fills the vote hours of the player's own union into the window data by reference
            // before the window opens.
            comp.GetUnionVoteHours(selfUnionId, ref data.voteHours);

            WndMgr.Show<UIActvTimeVote>(data);

            return true;
        }

        public static async Cysharp.Threading.Tasks.UniTask<bool> SortMessageBoardContentsAsync(Map.MapUnitHandle unitHandle, IReadOnlyList<alteria.MessageBoardItem> source, List<alteria.MessageBoardItem> sorted, System.Threading.CancellationToken cancellationToken)
        {
            // Null or empty input returns false without touching the output list.
            if (source == null || source.Count <= 0)
            {
                return false;
            }

            long ownerUnionLeaderId = 0;
            Map.Unit unit = unitHandle.Unit;
            if (unit != null)
            {
                // Only wonders, expedition monuments and expedition thrones name an owning union;
                // any other unit type, or a null unit, leaves the leader id at 0 and skips the
                // cache lookup.
                long unionID = unit.UnitType switch
                {
                    (int)alteria.UnitType.Wonder => unit.GetComponent<Map.WonderComp>().OwnerUnionId,
                    (int)alteria.UnitType.ExpdMonument => unit.GetComponent<Map.ExpdMonumentComp>().UnionID,
                    (int)alteria.UnitType.ExpdThrone => unit.GetComponent<Map.ExpdThroneComp>().UnionID,
                    _ => 0L,
                };
                if (unionID != 0)
                {
                    // The union cache is awaited, and the cancellation token is passed through.
                    var unionCache = await Logic.G.Player.GetMeta<Logic.UnionMeta>().GetUnionCacheAsync(unionID, false, cancellationToken);
                    ownerUnionLeaderId = unionCache?.leaderId ?? 0;
                }
            }

            // 盟主留言置顶，其后为点赞数最多的两条，其余按倒序
            if (sorted.Capacity < source.Count)
            {
                sorted.Capacity = source.Count;
            }
            alteria.MessageBoardItem ownerContent = null;
            alteria.MessageBoardItem firstContent = null;
            alteria.MessageBoardItem secondContent = null;
            int firstZanCount = 0;
            int secondZanCount = 0;
            // Walks from the last index to the first. Because the vote comparisons are strict, a
            // tie goes to the item met first, i.e. the higher index. Counts [3, 5, 5, 2] by index:
            // index 3 becomes first with 2; index 2 takes first with 5 and pushes index 3 to
            // second; index 1, with 5, is not above first but beats 2 and becomes second; index 0,
            // with 3, beats neither.
            for (int i = source.Count - 1; i >= 0; --i)
            {
                var item = source[i];
                // Only the leader's post met first in this walk is pinned; any other post by the
                // leader falls through to the vote ranking.
                if (item.authorID == ownerUnionLeaderId && ownerContent == null)
                {
                    ownerContent = item;
                    continue;
                }
                int itemZanCount = item.upvotes.Count;
                // Posts with no votes are never ranked.
                if (itemZanCount == 0)
                {
                    continue;
                }
                else
                {
                    if (itemZanCount > firstZanCount)
                    {
                        // When nothing is ranked yet there is nothing to move down to second
                        // place.
                        if (firstZanCount > 0)
                        {
                            secondZanCount = firstZanCount;
                            secondContent = firstContent;
                        }
                        firstZanCount = itemZanCount;
                        firstContent = item;
                    }
                    else if (itemZanCount > secondZanCount)
                    {
                        secondZanCount = itemZanCount;
                        secondContent = item;
                    }
                }
            }
            // Output order is the pinned post, then the top two by votes, each only if found.
            if (ownerContent != null)
            {
                sorted.Add(ownerContent);
            }
            if (firstContent != null)
            {
                sorted.Add(firstContent);
            }
            if (secondContent != null)
            {
                sorted.Add(secondContent);
            }
            // Every remaining post follows in reverse index order, and the three already placed
            // are skipped by reference comparison.
            for (int i = source.Count - 1; i >= 0; --i)
            {
                var item = source[i];
                if (item != ownerContent && item != firstContent && item != secondContent)
                {
                    sorted.Add(item);
                }
            }
            // True only when a leader post was pinned; a non-empty board without one also returns
            // false.
            return ownerContent != null;
        }

        /// <summary>
        /// 启动 活动开始到活动结束剩余时间
        /// </summary>
        public static void ShowWorldTrendTimeInfo<T>(alteria.WorldTrendStageItem data, T timeText, Action onEnd = null) where T : MonoBehaviour, GARBEZO.UI.ITFWText
        {
            // Stops any earlier countdown on this text before picking a new one.
            UIHelper.StopTiming(timeText);

            long time = GameCommon.GameTime.Time;
            // Before the start it counts down to the start time; when that countdown ends it only
            // invokes onEnd and does not start the end countdown itself.
            if (time < data.startTime)
            {
                StartTiming(
                    timeText,
                    data.startTime,
                    "Text_WorldTrend_State_1",    //距离趋势开始还有:
                    null,
                    true,
                    () =>
                    {
                        onEnd?.Invoke();
                    });
            }
            else
            {
                // Inside the window it counts down to the end, then replaces the text with the
                // ended message and the end timestamp before invoking onEnd.
                if (time < data.endTime)
                {
                    StartTiming(
                        timeText,
                        data.endTime,
                        "Text_WorldTrend_State_2",    //距离趋势结束还有:
                        null,
                        true,
                        () =>
                        {
                            timeText.text = Localization.LocalizationMgr.Format("Text_WorldTrend_State_3", FormatTimestamp(data.endTime, "-", detail: 0));

                            onEnd?.Invoke();
                        });
                }
                else
                {
                    // After the end it shows the ended message at once, starts no timer and does
                    // not invoke onEnd.
                    timeText.text = Localization.LocalizationMgr.Format("Text_WorldTrend_State_3", FormatTimestamp(data.endTime, "-", detail: 0));
                }
            }
        }

        /// <summary>
        /// 获取趋势阶段任务描述
        /// </summary>
        public static string GetWorldTrendStageTaskDesc(int stageID)
        {
            var cfg = GameCommon.Cfg.CWorldTrend.I(stageID);
            if (cfg == null)
            {
                // A missing stage config gives an empty string.
                return "";
            }

            // Ranking stages format only the stage count, whatever their task type.
            if (cfg.RankID > 0)
            {
                //收集排行类型描述
                return Localization.LocalizationMgr.Format(cfg.TaskDesc, ThreeDigitsCommaSeparated(cfg.StageCount));
            }

            string targetName = "";
            const int cCollectItem = 410;               //收集道具
            const int cUpgradeSpec = 510;               //指定奇迹升级，任务目标增加参数one填CUnitConfigWonder的ID，任务目标名称取配置表 CUnitConfigWonder的Name
            switch (cfg.TaskType)
            {
                // Collect-item tasks take the stage count alone; wonder-upgrade tasks take the
                // localized wonder name from Parameter1, and a missing wonder config localizes an
                // empty name.
                case cCollectItem: 
                    return Localization.LocalizationMgr.Format(cfg.TaskDesc, ThreeDigitsCommaSeparated(cfg.StageCount));
                case cUpgradeSpec: 
                    targetName = Localization.LocalizationMgr.Get(GameCommon.Cfg.CUnitConfigWonder.I(cfg.Parameter1)?.Name ?? string.Empty); 
                    return Localization.LocalizationMgr.Format(cfg.TaskDesc, targetName);
            }

            // Every other task type gets the stage count plus a second number: Parameter1 when it
            // is non-zero, otherwise Count.
            if (cfg.Parameter1 != 0)
            {
                return Localization.LocalizationMgr.Format(cfg.TaskDesc, ThreeDigitsCommaSeparated(cfg.StageCount), ThreeDigitsCommaSeparated(cfg.Parameter1));
            }
            else
            {
                return Localization.LocalizationMgr.Format(cfg.TaskDesc, ThreeDigitsCommaSeparated(cfg.StageCount), ThreeDigitsCommaSeparated(cfg.Count));
            }
        }

        public static List<(string, string, string, int)> GetWorldTrendFunctionUnlockInfos(int stageID, int playerLvLimit)
        {
            // Always returns a new list, empty when the stage config is missing.
            List<(string, string, string, int)> result = new List<(string, string, string, int)>();
            var cfg = GameCommon.Cfg.CWorldTrend.I(stageID);
            if (cfg == null)
            {
                return result;
            }

            if (cfg.IsShow)
            {
                // Stages marked IsShow add a fixed entry whose level is the stage's own player
                // level limit.
                result.Add(("Text_WT_Function_Title_12", "DK_jiuguantubiao", "Text_WT_Function_Introduce_12", cfg.PlayerLvLimit));
            }

            // Each unlock category reads only the first id of its list, and an id not found in its
            // table makes the indexer throw.
            if (cfg.MonsterLv.Count > 0)
            {
                result.Add(sWorldTrendRallyMonsterInfos[cfg.MonsterLv[0]]);
            }
            if (cfg.WonderLv.Count > 0)
            {
                result.Add(sWorldTrendWonderInfos[cfg.WonderLv[0]]);
            }
            if (cfg.MapMergeID.Count > 0)
            {
                result.Add(sWorldTrendSeaInfos[cfg.MapMergeID[0]]);
            }
            return result;
        }

        public static List<(int, string, string, string, int)> GetAllPreviewWorldTrendFunctionUnlockInfos(int playerLvLimit)
        {
            List<(int, string, string, string, int)> result = new List<(int, string, string, string, int)>();
            List<int> stageIDs = new List<int>();
            // Preview stage ids are copied into a local list and handled in the order given.
            stageIDs.AddRange(Logic.G.Player.GetMeta<Logic.WorldTrendMeta>().GetPreviewWorldTrendStageIDs());

            // These sets make each unlock appear once, tagged with the first stage in preview
            // order that brings it; if stages A and B both list monster level 2, only A's id is
            // reported.
            HashSet<int> playerLvLimitRecord = new HashSet<int>();
            HashSet<int> monsterUnlockRecord = new HashSet<int>();
            HashSet<int> wonderUnlockRecord = new HashSet<int>();
            HashSet<int> seaUnlockRecord = new HashSet<int>();
            foreach (var record in stageIDs)
            {
                var cfg = GameCommon.Cfg.CWorldTrend.I(record);
                // A level-limit entry is added only for limits above the given player level, and
                // once per distinct limit.
                if (cfg.PlayerLvLimit > playerLvLimit && !playerLvLimitRecord.Contains(cfg.PlayerLvLimit))
                {
                    result.Add((record, "Text_WT_Function_Title_12", "DK_jiuguantubiao", "Text_WT_Function_Introduce_12", cfg.PlayerLvLimit));
                    playerLvLimitRecord.Add(cfg.PlayerLvLimit);
                }

                if (cfg.MonsterLv.Count > 0)
                {
                    int monsterRecord = cfg.MonsterLv[0];
                    if (!monsterUnlockRecord.Contains(monsterRecord))
                    {
                        var info = sWorldTrendRallyMonsterInfos[cfg.MonsterLv[0]];
                        // Each table tuple is widened with the stage id in front.
                        result.Add((record, info.Item1, info.Item2, info.Item3, info.Item4));
                        monsterUnlockRecord.Add(monsterRecord);
                    }
                }
                if (cfg.WonderLv.Count > 0)
                {
                    int wonderRecord = cfg.WonderLv[0];
                    if (!wonderUnlockRecord.Contains(wonderRecord))
                    {
                        var info = sWorldTrendWonderInfos[cfg.WonderLv[0]];
                        result.Add((record, info.Item1, info.Item2, info.Item3, info.Item4));
                        wonderUnlockRecord.Add(wonderRecord);
                    }
                }
                if (cfg.MapMergeID.Count > 0)
                {
                    int seaRecord = cfg.MapMergeID[0];
                    if (!seaUnlockRecord.Contains(seaRecord))
                    {
                        var info = sWorldTrendSeaInfos[cfg.MapMergeID[0]];
                        result.Add((record, info.Item1, info.Item2, info.Item3, info.Item4));
                        seaUnlockRecord.Add(seaRecord);
                    }
                }
            }
            return result;
        }
    }

}
