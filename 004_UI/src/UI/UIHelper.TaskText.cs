/*
 * Builds the player-facing text for task configs and formats numbers, amounts and coloured or
 * length-limited strings for UI widgets. GetTaskDesc picks a localized template from the task
 * type, then fills it with the count and with names looked up from the task's parameters.
 * CheckTaskJump and the two recommend methods read config tables and player metas to decide what
 * the main screen offers. The text helpers share one model: colour tags and emoji become tags that
 * are skipped or counted as fixed widths, and the remaining characters are measured by an
 * estimated width. The amount formatters all pick the last MonetaryConfigList entry whose min the
 * amount reaches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Task;
using Logic;
using GARBEZO.Localization;
using TGS;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using HttpUtility = System.Web.HttpUtility;


namespace UI
{
    public static partial class UIHelper
    {
        #region 任务描述

        /// <summary>
        /// Tries three sources in order: a non-empty custom text, a function-unlock special
        /// description, then the task type's template. Every config problem is logged and returned
        /// as a readable marker string such as "task_type:5_not_found" instead of throwing, so the
        /// UI still shows which config failed.
        /// </summary>
        public static string GetTaskDesc(ITaskCfg taskCfg)
        {
            if (taskCfg == null)
            {
                GARBEZO.D.I?.Error("task_cfg is null", true);
                return "task_cfg_is_null";
            }

            // Custom text is returned as it is, without localization or parameter filling.
            if (taskCfg is ITaskCustomText customText && !string.IsNullOrEmpty(customText.CustomTaskText))
            {
                return customText.CustomTaskText;
            }

            // An empty SpecialContentDesc falls through to the normal template path below.
            if (taskCfg is CFunctionUnlockTaskCfg functionUnlockCfg)
            {
                if (!string.IsNullOrEmpty(functionUnlockCfg.SpecialContentDesc))
                {
                    return LocalizationMgr.Get(functionUnlockCfg.SpecialContentDesc);
                }
            }

            var taskTypeCfg = CTaskType.I(taskCfg.TaskType);
            if (taskTypeCfg == null)
            {
                GARBEZO.D.I?.ErrorFormat("task_type:{0} not found", taskCfg.TaskType);
                return string.Format("task_type:{0}_not_found", taskCfg.TaskType);
            }

            string desc;
            // PreTrace chooses between the two templates of the task type: 0 uses EventTxt, 1 uses
            // EventTxt2, and any other value is reported as unsupported.
            switch (taskCfg.PreTrace)
            {
                case 0:
                    desc = taskTypeCfg.EventTxt;
                    break;
                case 1:
                    desc = taskTypeCfg.EventTxt2;
                    break;
                default:
                    GARBEZO.D.I?.ErrorFormat("task_pre_trace:{0} unsupported", taskCfg.PreTrace);
                    return string.Format("task_pre_trace:{0}_unsupported", taskCfg.PreTrace);
            }

            if (string.IsNullOrEmpty(desc))
            {
                GARBEZO.D.I?.ErrorFormat("task_type:{0} event_text is null", taskCfg.TaskType);
                return string.Format("task_type:{0}_event_text_is_null", taskCfg.TaskType);
            }

            // Uses the current culture's group separator, so a Count of 12345 becomes "12,345"
            // where the separator is a comma.
            var count = ThreeDigitsCommaSeparated(taskCfg.Count);
            // This marker is the result if the switch throws, or if the default branch meets a
            // ParamCount outside 0 to 3.
            var taskDesc = $"task_type_{taskTypeCfg.ID}_unsupported";

            // Several cases dereference lookups such as CItem.I(...).Name with no null check, so a
            // missing id throws, is logged in the catch, and leaves the unsupported marker as the
            // result.
            try
            {
                switch (taskTypeCfg.ID)
                {
                    case 302:
                    {
                        // 功能类型(1-42)
                        var functionType = taskCfg.Parameter1;
                        // The function type is passed as a raw number, not as a name.
                        taskDesc = LocalizationMgr.Format(desc, count, functionType);
                        break;
                    }
                    case 301:
                    {
                        // 道具品质
                        string quality = GetNameByQuality((ItemQualityType)taskCfg.Parameter1);
                        taskDesc = LocalizationMgr.Format(desc, count, quality);
                        break;
                    }
                    case 440:
                    {
                        // 道具
                        var itemName = LocalizationMgr.Get(CItem.I(taskCfg.Parameter1).Name);
                        taskDesc = LocalizationMgr.Format(desc, count, itemName);
                        break;
                    }
                    case 400:
                    {
                        // 情报中心情报
                        var name = IntelligenceUtils.GetTaskName(taskCfg.Parameter1) ?? string.Empty;
                        taskDesc = LocalizationMgr.Format(desc, name);
                        break;
                    }
                    case 100:
                    {
                        // 合成X个1级[ffa31a]道具:飘逸晶石裸装[-]与3级[1eff00]道具:飘逸晶石裸装[-]
                        var fromBp = CBlueprints.I(taskCfg.Parameter1);
                        var toBp = CBlueprints.I(taskCfg.Parameter2);
                        var from = CItem.I(fromBp.ItemLink);
                        var to = CItem.I(toBp.ItemLink);
                        var fromName = LocalizationMgr.Get(from.Name);
                        var toName = LocalizationMgr.Get(to.Name);
                        // When the furniture config is missing, an "invalid_furniture_id_N" key is
                        // localized instead, so the text shows the bad id rather than throwing.
                        // Many cases below use the same fallback pattern.
                        taskDesc = LocalizationMgr.Format(desc, count, fromName, toName);
                        break;
                    }
                    case 110:
                    {
                        // 合成X个[-]障子戒指[-]
                        var bp = CBlueprints.I(taskCfg.Parameter1);
                        var item = CItem.I(bp.ItemLink);
                        var name = LocalizationMgr.Get(item.Name);
                        taskDesc = LocalizationMgr.Format(desc, count, name);
                        break;
                    }
                    case 120:
                    {
                        // 家具
                        var itemName = LocalizationMgr.Get(
                            CFurnitureDecorate.I(taskCfg.Parameter1)?.Name ?? $"invalid_furniture_id_{taskCfg.Parameter1}");
                        taskDesc = LocalizationMgr.Format(desc, count, itemName);
                        break;
                    }
                    case 130:
                        // 每天[-]突击点[EB5A79]遗物[-]
                    {
                        var relicName = LocalizationMgr.Get(CItem.I(taskCfg.Parameter1).Name);
                        taskDesc = LocalizationMgr.Format(desc, count, relicName);
                        break;
                    }
                    case 1300:
                    case 1301:
                    {
                        // The arguments go in a different order here, with the gathering name
                        // before the count, so the template's placeholders must follow that order.
                        var researchName =
                            LocalizationMgr.Get(
                                Utils.TechUtils.GetResearchName(CResearch.I(taskCfg.Parameter1).ResearchID));
                        // The task type's template is not used here: a fixed key is formatted with
                        // only the research name, and the count is left out.
                        taskDesc = LocalizationMgr.Format(
                            "Text_Research_Task_Num",
                            researchName);
                        break;
                    }
                    case 140:
                    {
                        // 合成1次1级[ffa31a]道具:飘逸晶石裸装[-]
                        var gathing = CGathering.I(taskCfg.Parameter1);
                        var gathingName = LocalizationMgr.Get(gathing.Name);
                        taskDesc = LocalizationMgr.Format(desc, count, gathingName);
                        break;
                    }
                    case 150:
                        // 通过1级[ffa31a]道具:飘逸晶石裸装[-]合成[-]3级[1eff00]道具:飘逸晶石裸装[-]1次
                    {
                        var gathering = CGathering.I(taskCfg.Parameter1);
                        var resultItem = CItem.I(taskCfg.Parameter2);

                        var gatheringName = LocalizationMgr.Get(gathering.Name);
                        var resultItemName = LocalizationMgr.Get(resultItem.Name);

                        // Placeholder order is {0} gathering name, {1} count, {2} result item
                        // name.
                        taskDesc = LocalizationMgr.Format(desc, gatheringName, count, resultItemName);
                        break;
                    }
                    case 200:
                    {
                        // 升级所有[654321]标识的所有民建筑到[00ff43]2[-]级
                        var furnitureTypeName = GetFurnitureTypeName(taskCfg.Parameter1);
                        taskDesc = LocalizationMgr.Format(desc, count, furnitureTypeName);
                        break;
                    }
                    case 260:
                        // 完成一次X建筑铺设
                    {
                        var buildingName = LocalizationMgr.Get(
                            CBuilding.I(taskCfg.Parameter1)?.Name ??
                            $"invalid_building_id_{taskCfg.Parameter1}");
                        taskDesc = LocalizationMgr.Format(desc, buildingName);
                        break;
                    }
                    case 261:
                    {
                        var buildingName = LocalizationMgr.Get(
                            CBuilding.I(taskCfg.Parameter1)?.Name ??
                            $"invalid_building_id_{taskCfg.Parameter1}");

                        // Unlike type 260, the building name comes before the count.
                        taskDesc = LocalizationMgr.Format(desc, buildingName, count);
                        break;
                    }
                    case 280:
                    case 281: // 将X指定工位[-]玩家训练室英雄提升到[-]1级
                    {
                        var heroName = LocalizationMgr.Get(
                            CHero.I(taskCfg.Parameter1)?.Name ??
                            $"invalid_hero_id_{taskCfg.Parameter1}");
                        // Types 280, 281 and 291 put the hero name first and the count second.
                        taskDesc = LocalizationMgr.Format(desc, heroName, count);
                        break;
                    }
                    case 293:
                    {
                        var heroName = LocalizationMgr.Get(
                            CHero.I(taskCfg.Parameter1)?.Name ??
                            $"invalid_hero_id_{taskCfg.Parameter1}");

                        taskDesc = LocalizationMgr.Format(desc, count, heroName);
                        break;
                    }
                    case 300:
                    case 310:
                        // 合成[-]X次玩家训练室英雄等级
                    {
                        var bluePrintType = CBlueprintsType.I(taskCfg.Parameter1)?.Name ??
                                            $"invalid_blueprints_type_id_{taskCfg.Parameter1}";
                        var typeName = LocalizationMgr.Get(bluePrintType);
                        taskDesc = LocalizationMgr.Format(desc, count, typeName);
                        break;
                    }
                    case 444:
                    {
                        // 星踪值
                        string starName = GetNameByQuality((ItemQualityType)taskCfg.Parameter1);
                        taskDesc = LocalizationMgr.Format(desc, count, starName);
                        break;
                    }
                    case 291: // 将[-]X[-]英雄的末日战场飞行等级提升到[-]X[-]级
                    {
                        var heroName = LocalizationMgr.Get(
                            CHero.I(taskCfg.Parameter1)?.Name ??
                            $"invalid_hero_id_{taskCfg.Parameter1}");
                        taskDesc = LocalizationMgr.Format(desc, heroName, count);
                        break;
                    }
                    //切磋舰队 编队X上场 X天内完成
                    case 731:
                    {
                        var heroName = LocalizationMgr.Get(
                            CRoute.I(taskCfg.Parameter1)?.Name ??
                            $"invalid_route_id_{taskCfg.Parameter1}");

                        taskDesc = LocalizationMgr.Format(desc, count, heroName);
                        break;
                    }
                    case 622:
                    case 623:
                    {
                        var heroName = LocalizationMgr.Get(
                            CBlackMarketSeriesWelfare.I(taskCfg.Parameter1)?.Name ??
                            $"invalid_suit_id_{taskCfg.Parameter1}");
                        // Parameter2 is passed raw as a fourth argument after the localized suit
                        // name.
                        taskDesc = LocalizationMgr.Format(desc, count, heroName, taskCfg.Parameter2);
                        break;
                    }
                    case 901: // 领取补给站[-]X[-]补给品
                    {
                        // Parameter1 is turned into a string and treated as a product id for the
                        // price lookup.
                        var productName = GetProductFormattedPrice(taskCfg.Parameter1.ToString());

                        taskDesc = LocalizationMgr.Format(desc, count, productName);
                        break;
                    }
                    case 644:
                    case 654: // 完成情报中心-X情报-装备方案/研究船配件中学习X个X阶配件
                    {
                        var planName = LocalizationMgr.Get(
                            CShipEquipSuit.I(taskCfg.Parameter1)?.PlanName ??
                            $"invalid_suit_id_{taskCfg.Parameter1}");
                        taskDesc = LocalizationMgr.Format(desc, count, planName);
                        // Count packs a star level and a step as Count = (stars + 1) * 6 + steps,
                        // with step 6 stored as the next multiple of six. For example, Count 13
                        // shows star 1 step 1, and Count 18 shows star 1 step 6.
                        break;
                    }
                    case 634:
                    case 637:
                    case 640:
                    case 643: // 穿戴任意X类商品
                    {
                        var equipTypeName = LocalizationMgr.Get(
                            CShipEquipType.I(taskCfg.Parameter1)?.Name ??
                            $"invalid_equip_type_id_{taskCfg.Parameter1}");

                        taskDesc = LocalizationMgr.Format(desc, count, equipTypeName);
                        break;
                    }
                    case 633:
                    case 636:
                    case 639:
                    case 642: // 穿戴X阶X类商品
                    {
                        // Parameter1 is the tier, shown as a Roman numeral.
                        string tierText = ConvertToRoman(taskCfg.Parameter1);
                        taskDesc = LocalizationMgr.Format(desc, count, tierText);
                        break;
                    }
                    case 635:
                    case 638:
                    case 641: // 穿戴X阶X类商品
                    {
                        var equipTypeName = LocalizationMgr.Get(
                            CShipEquipType.I(taskCfg.Parameter2)?.Name ??
                            $"invalid_equip_type_id_{taskCfg.Parameter2}");
                        string tierText = ConvertToRoman(taskCfg.Parameter1);
                        // Here Parameter1 is the tier and Parameter2 the equipment type, the
                        // reverse of the types that only show an equipment type.
                        taskDesc = LocalizationMgr.Format(desc, count, tierText, equipTypeName);
                        break;
                    }
                    case 656:
                    {
                        var color = taskCfg.Parameter2;
                        // Parameter2 selects a colour key from the ShipConst map, with an
                        // "invalid_color_N" key as the fallback. Parameter1 is passed as a raw
                        // number.
                        var colorName = ShipConst.ShipEquipTermType2Tids.GetValueOrDefault(color,
                            $"invalid_color_{color}");
                        colorName = LocalizationMgr.Get(colorName);
                        taskDesc = LocalizationMgr.Format(desc, count, taskCfg.Parameter1, colorName);
                        break;
                    }
                    case 282: //将[-]X[-][-]英雄[-]的星灵等级提升到[-]X[-]
                    {
                        var heroName = LocalizationMgr.Get(
                            CHero.I(taskCfg.Parameter1)?.Name ??
                            $"invalid_hero_id_{taskCfg.Parameter1}");
                        // Count is split into stars and steps with a one-star offset, and a step
                        // remainder of 0 is read as step 6 of the star below. For example Count 13
                        // gives 2 and 1, then star 1 step 1. Count 18 gives 3 and 0, then step 6
                        // and star 1.
                        int stars = taskCfg.Count / 6;
                        int steps = taskCfg.Count % 6;
                        stars -= 1;
                        if (steps == 0)
                        {
                            steps = 6;
                            stars -= 1;
                        }

                        string strLv = LocalizationMgr.Format("Text_Hero_Star_Step", stars, steps);
                        taskDesc = LocalizationMgr.Format(desc, heroName, strLv);
                        break;
                    }
                    case 283:
                    {
                        var heroName = LocalizationMgr.Get(
                            CHero.I(taskCfg.Parameter1)?.Name ??
                            $"invalid_hero_id_{taskCfg.Parameter1}");
                        // No offset here: Count 13 shows star 2 step 1, and Count 18 shows star 3
                        // step 0.
                        int stars = taskCfg.Count / 6;
                        int steps = taskCfg.Count % 6;
                        string strLv = LocalizationMgr.Format("Text_Hero_Star_Step", stars, steps);
                        taskDesc = LocalizationMgr.Format(desc, heroName, strLv);
                        break;
                    }
                    case 2003: //指定难度的回声任务
                    case 2005: //完成X次回声中的X高难度领取任意次奖励
                    {
                        // The monster level's Level value is itself used as the localization key.
                        var heroName = LocalizationMgr.Get(
                            CKVKEchoMonsterLevel.I(taskCfg.Parameter1)?.Level ??
                            $"invalid_monster_level_{taskCfg.Parameter1}");
                        taskDesc = LocalizationMgr.Format(desc, count, heroName);
                        break;
                    }
                    case 1202: //在X局部地图中击杀X个敌舰
                    case 1203: //进入X局部地图X次
                    case 2015: //进入指定的不同局部地图 X 次
                    {
                        var sceneName = LocalizationMgr.Get(
                            CGameScenes.I(taskCfg.Parameter1)?.ShowName ??
                            $"invalid_scene_{taskCfg.Parameter1}");
                        taskDesc = LocalizationMgr.Format(desc, count, sceneName);
                        break;
                    }
                    case 1201: //在X局部地图中击杀X个X等级船
                    {
                        var sceneName = LocalizationMgr.Get(
                            CGameScenes.I(taskCfg.Parameter1)?.ShowName ??
                            $"invalid_scene_{taskCfg.Parameter1}");
                        var unitType = CUnitTypeInfo.I(taskCfg.Parameter2)?.UnitName ??
                                       $"invalid_unit_type_{taskCfg.Parameter2}";
                        taskDesc = LocalizationMgr.Format(desc, count, sceneName, LocalizationMgr.Get(unitType));
                        break;
                    }
                    case 1101:
                    {
                        // An unknown quality maps to an empty key before localization.
                        var nickName = LocalizationMgr.Get(CActvTransportShip.Instance.Quality2Name.GetValueOrDefault(
                            taskCfg.Parameter1,
                            ""));
                        taskDesc = LocalizationMgr.Format(desc, count, nickName);
                        break;
                    }
                    case 927: //000. 前往并完成X跨局部地图-机械远征
                    {
                        var scene = CGameScenes.I(taskCfg.Parameter1)?.ShowName ??
                                    $"invalid_scene_{taskCfg.Parameter1}";
                        taskDesc = LocalizationMgr.Format(desc, count, LocalizationMgr.Get(scene));
                        break;
                    }
                    case 1200: //在X跨局部地图-机械远征中击杀X级敌舰
                    {
                        var unitType = CUnitTypeInfo.I(taskCfg.Parameter1)?.UnitName ??
                                       $"invalid_unit_type_{taskCfg.Parameter1}";
                        taskDesc = LocalizationMgr.Format(desc, count, LocalizationMgr.Get(unitType));
                        break;
                    }
                    case 3003: //自动处决士兵X个（任意品质)
                    case 3004: //自动处决士兵X个（Y以上品质）
                    {
                        // Parameter1 gives a level info whose first item is a soldier type. That
                        // type's equipment info gives a level, and the level gives the type name.
                        // The name is placed before the count.
                        var sdType = SoldierConst.GetSoldierEquipLevelInfo(taskCfg.Parameter1).Item1;
                        var level = SoldierConst.GetSoldierEquipInfo(sdType).Item2;
                        taskDesc = LocalizationMgr.Format(desc,
                            LocalizationMgr.Get(SoldierConst.GetSoldierTypeName(level)), count);
                        break;
                    }
                    case 446: //获得X个X级兑换券
                    {
                        var item = CItem.I(taskCfg.Parameter1);
                        taskDesc = LocalizationMgr.Format(desc, count, LocalizationMgr.Get(item.Name));
                        break;
                    }
                    default:
                        // ParamCount sets how many values the template receives: the count first,
                        // then Parameter1 and Parameter2 as raw numbers. Any other ParamCount
                        // leaves the unsupported marker.
                        switch (taskTypeCfg.ParamCount)
                        {
                            case 0:
                                taskDesc = desc;
                                break;
                            case 1:
                                taskDesc = LocalizationMgr.Format(desc, count);
                                break;
                            case 2:
                                taskDesc = LocalizationMgr.Format(desc, count, taskCfg.Parameter1);
                                break;
                            case 3:
                                taskDesc = LocalizationMgr.Format(desc, count, taskCfg.Parameter1,
                                    taskCfg.Parameter2);
                                break;
                        }

                        break;
                }
            }
            catch (Exception e)
            {
                // The exception is only logged and not rethrown, so the caller still gets a
                // string.
                GARBEZO.D.I?.ErrorFormat("task_type:{0} error:{1}", taskTypeCfg.ID, e);
            }

            return taskDesc;
        }

        /// <summary>
        /// A task can jump when its type has an item-obtain entry that resolves to a config.
        /// Otherwise it depends on the jump type: None gives false, UseItem needs a valid item, and
        /// every other jump type gives true.
        /// </summary>
        public static bool CheckTaskJump(ITaskCfg cfg)
        {
            var taskTypeCfg = CTaskType.I(cfg.TaskType);
            if (taskTypeCfg == null)
                return false;

            // The item-obtain check comes first, so a valid obtain config allows the jump even
            // when JumpType is None.
            if (taskTypeCfg.ItemObtain != 0 && CItemObtain.I(taskTypeCfg.ItemObtain) != null)
            {
                return true;
            }

            var jumpType = (FunctionJumpType)taskTypeCfg.JumpType;

            if (jumpType == FunctionJumpType.None)
                return false;

            switch (jumpType)
            {
                case FunctionJumpType.UseItem:
                {
                    var item = CItem.I(cfg.Parameter1);
                    if (item == null)
                        return false;
                    try
                    {
                        // Only used as a check: if the item type has no storage mapping and the
                        // call throws, the jump is refused.
                        StorageConst.ItemType2StorageType(item.Type);
                    }
                    catch (Exception)
                    {
                        return false;
                    }

                    break;
                }
            }

            return true;
        }

        #endregion

        #region 主界面日常页签信息获取

        /// <summary>
        /// 添加主界面左侧每日系统数据的获取
        /// </summary>
        /// <param name="allBoxRewardClaimed">所有的既定数量的任务领取的情况</param>
        /// <param name="taskData">可领取的任务</param>
        /// <returns>日常任务系统是否解锁</returns>
        public static bool GetRecommendDailyTask( out bool allBoxRewardClaimed, out DailyTaskData taskData)
        {
            // When the daily task function is locked, both out values are set to defaults and
            // false is returned, meaning the system is not unlocked.
            var systemOpenMeta = Logic.G.Player.GetMeta<FunctionUnlockMeta>();
            if (!systemOpenMeta.IsUnlock(FunctionType.DailyTask))
            {
                allBoxRewardClaimed = false;
                taskData = null;
                return false;
            }

            var dailyTaskMeta = Logic.G.Player.GetMeta<DailyTaskMeta>();
            var dailyTaskRewardCfg = CDailyTaskReward.Instance;
            var sortedRewardCfg = dailyTaskRewardCfg.SortedIDs;
            // The last of SortedIDs is taken as the final box, so the list needs at least one
            // entry. Its claim state alone decides allBoxRewardClaimed.
            var maxBoxRewardCfgID = sortedRewardCfg[sortedRewardCfg.Count - 1];
            allBoxRewardClaimed = dailyTaskMeta.IsBoxRewardClaimed(maxBoxRewardCfgID);
            var dailyTaskDatas = dailyTaskMeta.TaskDatas;
            taskData = null;
            // The first claimable task wins at once. Otherwise the first in-progress task is kept.
            // For states [InProgress A, InProgress B, CanClaim C] the result is C, and for [Done,
            // InProgress B] it is B.
            foreach (var data in dailyTaskDatas)
            {
                if (data.state == DailyTaskState.CanClaim)
                {
                    taskData = data;
                    break;
                }

                if (taskData == null && data.state == DailyTaskState.InProgress)
                {
                    taskData = data;
                }
            }

            return true;
        }

        /// <summary>
        /// 添加主界面左侧新手任务系统数据的获取
        /// </summary>
        /// <param name="completeAll">是否完成所有解锁的新手任务</param>
        /// <param name="canClaimReward">是否可以领取当前章节新手任务的奖励</param>
        /// <param name="taskCfgID">接下来要完成的任务ID</param>
        /// <returns></returns>
        public static bool GetRecommendGuideTask( out bool completeAll, out bool canClaimReward, out int taskCfgID)
        {
            // Returns false when the newbie task function is locked. It returns true in every
            // other case, even when the current chapter has no tasks.
            var systemOpenMeta = Logic.G.Player.GetMeta<FunctionUnlockMeta>();
            if (!systemOpenMeta.IsUnlock(FunctionType.NewbieTask))
            {
                completeAll = false;
                canClaimReward = false;
                taskCfgID = 0;
                return false;
            }

            var guideTaskMeta = 
                Logic.G.Player.GetMeta<GuideTaskMeta>();
            var taskCfgIDs = guideTaskMeta.GetTaskCfgIDsOfCurChapter();
            // A chapter with no task ids is read as everything done: completeAll is true and
            // taskCfgID is 0.
            if (taskCfgIDs == null || taskCfgIDs.Count <= 0)
            {
                completeAll = true;
                canClaimReward = false;
                taskCfgID = 0;
                return true;
            }

            int? taskID = null;
            // Picks the first task id of the chapter, in list order, that is not completed.
            foreach (var id in taskCfgIDs)
            {
                if (guideTaskMeta.IsTaskCompleted(id))
                    continue;
                taskID = id;
                break;
            }

            completeAll = false;
            // When every task is completed there is no next task, so the chapter reward can be
            // claimed and taskCfgID falls back to the chapter's first id.
            canClaimReward = taskID == null;
            taskCfgID = taskID ?? taskCfgIDs[0];
            return true;
        }
        #endregion

        /// <summary>
        /// Shows a confirm box stating the return rate. Only the confirm callback cancels the
        /// research, and a failing error code is shown as a tip.
        /// </summary>
        public static void ShowCancelResearchTechBoxTips(int researchID)
        {
            var techMeta = G.Player.GetMeta<TechMeta>();
            // The configured rate is divided by 100 before it is put into the text.
            var rate = CConstCfg.Instance.ResearchCancelRetunRate / 100;
            var tips = LocalizationMgr.Format("Text_Tech_upgrade_cancel_desc", rate);
            UIHelper.ShowMsgBoxOptions(null, tips, () =>
            {
                var ret = techMeta.CancelResearchTech(researchID);
                if (ret != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(ret);
                }
            });
        }

        #region 文本格式化
        public static void SetIntText(this GARBEZO.UI.ITFWText text, int value)
        {
            // Uses the same culture-dependent grouping as ThreeDigitsCommaSeparated, so 1234567
            // shows as "1,234,567" where the separator is a comma.
            text.text = ThreeDigitsCommaSeparated(value);
        }

        public static void SetLongText(this GARBEZO.UI.ITFWText text, long value)
        {
            text.text = ThreeDigitsCommaSeparated(value);
        }

        /// <summary>
        /// The loop expects MonetaryConfigList sorted by ascending min. It keeps the last entry
        /// whose min the amount reaches and stops at the first larger min. An amount below the
        /// first min returns an empty string.
        /// </summary>
        public static string ExchangeValue(double amount, int precision = 1)
        {
            MonetaryConfig monetary = null;
            foreach (var m in MonetaryConfigList)
            {
                if (amount < m.min) break;
                monetary = m;
            }

            if (monetary == null)
                return string.Empty;

            var format = string.Format("N{0}", precision);

            if (!string.IsNullOrEmpty(monetary.wordKey))
            {
                // With a word key, the scaled value is rounded to the given number of decimals.
                // For example divisor 1000, amount 12345 and precision 1 give "12.3" inside the
                // localized text.
                return LocalizationMgr.Format(monetary.wordKey, (amount / monetary.divisor).ToString(format));
            }

            // Without a word key, precision is ignored and the scaled value is printed in full
            // with invariant formatting.
            return (amount / monetary.divisor).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same entry choice as the double overload, but the decimals come from integer arithmetic,
        /// so they are cut off rather than rounded.
        /// </summary>
        public static string ExchangeValue(this long amount, int precision = 1, bool needOmit = false)
        {
            MonetaryConfig monetary = null;
            foreach (var m in MonetaryConfigList)
            {
                if (amount < m.min) break;
                monetary = m;
            }

            if (monetary == null)
                return string.Empty;

            // Divisor 1000, amount 12345 and precision 2 give integer part 12 and remainder 345.
            // The loop then produces digit 3 with remainder 45, then digit 4, so the text is
            // "12.34".
            var integerPart = amount / monetary.divisor;
            var decimalPart = string.Empty;
            if (precision > 0)
            {
                var remainder = amount % monetary.divisor;
                // The pooled builder is given back when this block ends, which is why decimalPart
                // is copied out with ToString inside it.
                using var _ = GARBEZO.StringBuilderCache.Acquire(out var sb);
                if (remainder > 0)
                {
                    sb.Append('.');
                    var div = monetary.divisor;
                    for (int i = 0; i < precision; i++)
                    {
                        div /= 10;
                        // When precision has more digits than the divisor, div reaches 0 and the
                        // extra digits are written as zeros.
                        var digit = div > 0 ? remainder / div : 0;
                        sb.Append(digit);
                        if (div > 0)
                            remainder %= div;
                    }
                }
                else if (!needOmit)
                {
                    sb.Append('.');
                    sb.Append('0', precision);
                }

                decimalPart = sb.ToString();
            }

            var formattedInt = ThreeDigitsCommaSeparated(integerPart);
            if (!string.IsNullOrEmpty(monetary.wordKey))
            {
                return LocalizationMgr.Format(monetary.wordKey, formattedInt + decimalPart);
            }

            // Without a word key the decimal part is dropped and only the grouped integer is
            // returned.
            return formattedInt;
        }

        public static string ExchangeAnyValue(double amount, int precision = 1)
        {
            MonetaryConfig monetary = null;
            foreach (var m in MonetaryConfigList)
            {
                if (amount < m.min) break;
                monetary = m;
            }

            if (monetary == null)
                return string.Empty;

            var format = string.Format("N{0}", precision);
            if (string.IsNullOrEmpty(monetary.wordKey))
            {
                // Without a word key, trailing zeros and then a bare decimal separator are
                // trimmed: "12.30" becomes "12.3" and "100.0" becomes "100". The separator stops
                // the trim before it reaches the integer's zeros.
                var text = (amount / monetary.divisor).ToString(format);
                return precision > 0
                    ? text.TrimEnd('0').TrimEnd(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator.ToCharArray())
                    : text;
            }
            // With a word key there is no trimming, so precision 1 always shows one decimal.
            return LocalizationMgr.Format(monetary.wordKey, (amount / monetary.divisor).ToString(format));
        }


        public static string WrapHtmlColor(string content, Color color)
        {
            // Only RGB is converted, so the colour's alpha is dropped from the tag.
            var hexColor = ColorUtility.ToHtmlStringRGB(color);
            return WrapHtmlColor(content, "#" + hexColor);
        }

        public static string WrapHtmlColor(string content, string color)
        {
            // Produces "<color=" + color + ">" + content followed by the class's closing colour
            // string.
            using var _ = GARBEZO.StringBuilderCache.Acquire(out var sb);
            sb.Append("<color=")
                .Append(color)
                .Append(">")
                .Append(content)
                .Append(UIHelper.@COLOR_FORMAT_STR_END);
            return sb.ToString();
        }

        #endregion
        public static string ThreeDigitsCommaSeparated(this long num)
        {
            // "N0" uses the current culture's group separator and adds no decimals.
            return num.ToString("N0");
        }

        public static string ThreeDigitsCommaSeparated(this int num)
        {
            return num.ToString("N0");
        }

        //- max : 最大长度限制
        //- min:最小长度限制
        //- 限制utf8编码导致占用字节在min和max之间 
        //返回true 代表 处理失败。即超出范围 直接drop 
        public static bool ExceedByteLimitWithUTF8Encoding(string source, int max, int min = 0)
        {
            // Invalid arguments trigger an assert and return false, so the input is reported as
            // within limits.
            if (min < 0 || max < min || source == null)
            {
                GARBEZO.D.I?.Assert(false, "");
                return false; //直接返回false
            }
            
            // Counts UTF-8 bytes, so "中a" is 4 bytes: 3 for the CJK character and 1 for the ASCII
            // letter.
            var u8ByteCount = Encoding.UTF8.GetByteCount(source.ToCharArray());
            
            return u8ByteCount < min || u8ByteCount > max;
        }

        /// <summary>
        /// Returns true and a cut string when the estimated width goes over displayLen. Otherwise
        /// it returns false with the source unchanged. A bracketed "[...]" run such as "[ffa31a]"
        /// or "[-]" counts as 1.6 as a whole and is kept or cut as one unit.
        /// </summary>
        public static bool LimitStringWithDisplayLength(string source, int displayLen, out string limitedStr)
        {
            limitedStr = source;
            if (displayLen < 0 || source == null)
            {
                GARBEZO.D.I?.Assert(false, "");
                return false; //直接返回false
            }

            float currentDisplayLen = 0;
            int index = 0;
            // Last index that fitted. At -1, Substring(0, 0) yields an empty string when the very
            // first unit already goes over.
            int tmpFillToIndex = -1;

            while (index <= source.Length - 1)
            {
                if (source[index] == '[')
                {
                    //找到右侧的']'
                    bool find = false;
                    int endIndex = -1;
                    // Only the nearest ']' is searched, so brackets are never nested. A '[' with
                    // no closing ']' is measured as an ordinary character.
                    for (int i = index + 1; i <= source.Length - 1; i++)
                    {
                        if (source[i] == ']')
                        {
                            endIndex = i;
                            find = true;
                            break;
                        }
                    }

                    if (find)
                    {
                        currentDisplayLen += 1.6F;
                        if (endIndex != -1)
                        {
                            //跳过对应的中括号。 可以在for循环结尾的时候++
                            index = endIndex;
                        }
                    }
                    else
                    {
                        currentDisplayLen += GetDisplayLength(source[index]);
                    }
                }
                else
                {
                    currentDisplayLen += GetDisplayLength(source[index]);
                }

                // Example without preset entries and with displayLen 3: "ab中c" gives 1, 2, then
                // 3.6 at the CJK character, so the result is "ab".
                if (currentDisplayLen > displayLen)
                {
                    limitedStr = source.Substring(0, tmpFillToIndex + 1);
                    return true;
                }

                tmpFillToIndex = index;
                index++;
            }

            return false;
        }

        /// <summary>
        /// Width lookup order is preset table, then CJK range at 1.6, then the character's UTF-8
        /// byte count (1 for ASCII, 2 for 'é').
        /// </summary>
        private static float GetDisplayLength(char character)
        {
            if (PresetedDisplayLen.TryGetValue(character, out var length))
            {
                return length;
            }

            if (IsChineseLetter(character))
            {
                return 1.6F;
            }

            return Encoding.UTF8.GetByteCount(character.ToString());
        }

        /// <summary>
        /// Replaces each emoji (a character outside the basic plane, or one of the symbol and
        /// dingbat blocks U+2600 to U+27BF) with startTag, its code point in hex and endTag, so
        /// that "a\U0001F600" with "[0#" and "]" becomes "a[0#1F600]". Other text is kept.
        /// </summary>
        public static string ReplaceEmojiInStringWithTag(this string text, string startTag, string endTag)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            StringBuilder sb = null;
            for (var i = 0; i < text.Length; i++)
            {
                // A surrogate pair is combined into one code point. A lone surrogate keeps its own
                // value, is not counted as an emoji and is copied as it is.
                var codePoint = char.IsSurrogatePair(text, i) ? char.ConvertToUtf32(text, i) : text[i];
                var isEmoji = codePoint > 0xFFFF || (codePoint >= 0x2600 && codePoint <= 0x27BF);
                if (isEmoji)
                {
                    // The builder is created only at the first emoji, with the text before it
                    // copied in. Text without emoji is returned as the same instance and nothing
                    // is allocated.
                    sb ??= new StringBuilder(text, 0, i, text.Length + 16);
                    sb.Append(startTag).Append(codePoint.ToString("X")).Append(endTag);
                }
                else
                {
                    sb?.Append(text[i]);
                }

                // Skips the low surrogate that was already used in the combined code point.
                if (codePoint > 0xFFFF)
                {
                    i++;
                }
            }

            return sb?.ToString() ?? text;
        }

        private static bool IsChineseLetter(char testChar)
        {
            // 较简洁的写法，可依据情况考虑
            return testChar >= CHS_START && testChar <= CHS_END;
        }

        //移除掉配置里带的<color>标签包裹
        public static string ConvertToDisplayText(string rawText)
        {
            if (string.IsNullOrEmpty(rawText))
            {
                return rawText;
            }

            // Emoji are tagged before HTML entities are decoded, so an entity that decodes to an
            // emoji stays a plain character. The decoding turns entities such as "&lt;" into "<".
            return HttpUtility.HtmlDecode(rawText.ReplaceEmojiInStringWithTag(EMOJI_START_TAG, "]"));
        }

        /// <summary>
        /// Appends flat pairs of (match index, match length). The second value is a length, not an
        /// end position, and callers read the list two values at a time.
        /// </summary>
        private static void GetStartEndIndex(string txt, string pattern, List<int> indexs)
        {
            var mc = Regex.Matches(txt, pattern);
            for (int i = 0; i < mc.Count; i++)
            {
                indexs.Add(mc[i].Index);
                indexs.Add(mc[i].Length);
            }
        }

        /// <summary>
        /// 格式化字符串为矩形显示文本
        /// 移除掉配置里带的<color>标签包裹 并且按矩形框输出,IOS和安卓接口不一样 还要处理emoji
        /// </summary>
        public static string ConvertToDisplayShortText(string rawText, UnityEngine.UI.Text text,
            RectTransform rect = null)
        {
            float maxWidth = 0;
            if (rect != null)
            {
                maxWidth = rect.rect.width;
            }
            else
            {
                maxWidth = text.rectTransform.rect.width;
            }

            var fontSize = text.fontSize;
            // Four units per font-size step of width: width 300 and font size 20 give 15 * 4 = 60.
            var maxLength = (int)(maxWidth / fontSize) * 2 * 2;
            return ConvertToDisplayShortText(rawText, maxLength, null);
        }

        /// <summary>
        /// Cuts the text to about maxLength units. Colour tags cost nothing, an emoji tag costs 3
        /// and any other character costs its byte count in the default encoding plus 1. The result
        /// gets an ellipsis when cut and a closing colour tag when one was left open.
        /// </summary>
        public static string ConvertToDisplayShortText(string rawText, int maxLength, string emojiStr = null)
        {
            if (string.IsNullOrEmpty(rawText))
            {
                return rawText;
            }
            // Newlines are removed first so the result stays on one line.
            rawText = rawText.Replace("\n", "");

            // Room for the ellipsis is taken from the budget, at twice its byte length and never
            // below zero.
            maxLength = Mathf.Max(0, maxLength - System.Text.Encoding.Default.GetBytes(ELLIPSIS).Length * 2);
            // Emoji become tags before matching, so each one is measured and skipped as a single
            // unit.
            rawText = rawText.ReplaceEmojiInStringWithTag(EMOJI_START_TAG, "]");
            List<int> leftColorStartEndIndexs = new List<int>();
            List<int> rightColorStartEndIndexs = new List<int>();

            GetStartEndIndex(rawText, COLOR_FORMAT_STR_START, leftColorStartEndIndexs);
            GetStartEndIndex(rawText, COLOR_FORMAT_STR_END, rightColorStartEndIndexs);

            List<int> emojiStartEndIndexs = new List<int>();
            GetStartEndIndex(rawText, EMOJI_MATCH_REGEX, emojiStartEndIndexs);
            var allTxtLength = rawText.Length;
            int curIndex = 0;
            int curLength = 0;
            // The budget is checked before each character is added, so the last character may go
            // past maxLength by its own cost.
            while (curIndex < allTxtLength && curLength < maxLength)
            {
                if (leftColorStartEndIndexs.Count >= 2)
                {
                    int startIndex = leftColorStartEndIndexs[0];
                    int endIndex = leftColorStartEndIndexs[1];
                    // Matches are in order and consumed from the front, so only the next unused
                    // tag of each kind can match the current index.
                    if (curIndex == startIndex)
                    {
                        leftColorStartEndIndexs.RemoveRange(0, 2);
                        // The pair's second value is the match length, so this jumps over the
                        // whole tag.
                        curIndex += endIndex;
                        continue;
                    }
                }

                if (rightColorStartEndIndexs.Count >= 2)
                {
                    var startIndex = rightColorStartEndIndexs[0];
                    var endIndex = rightColorStartEndIndexs[1];
                    if (curIndex == startIndex)
                    {
                        rightColorStartEndIndexs.RemoveRange(0, 2);
                        curIndex += endIndex;
                        continue;
                    }
                }

                if (emojiStartEndIndexs.Count >= 2)
                {
                    var startIndex = emojiStartEndIndexs[0];
                    var endIndex = emojiStartEndIndexs[1];
                    if (curIndex == startIndex)
                    {
                        emojiStartEndIndexs.RemoveRange(0, 2);
                        curIndex += endIndex;
                        curLength += 3;//字符长度预估一个emoji按3个字符长度作为例子
                        continue;
                    }
                }

                var character = rawText[curIndex];
                curLength += System.Text.Encoding.Default.GetBytes(character.ToString()).Length + 1; //按图集算法按最宽估计 根据描边和字体问题 需要1像素的占用
                curIndex++;
            }

            var finalText = rawText.Substring(0, curIndex);
            // More closing tags left than opening tags means an opened colour was cut before its
            // close. For example "<color=#f00>abc</color>" cut after "ab" has no opening tags left
            // and one closing tag left, so "</color>" is appended.
            if (rightColorStartEndIndexs.Count > leftColorStartEndIndexs.Count)
                finalText += @"</color>";
            // The ellipsis is added only when characters were actually dropped.
            if (curIndex < allTxtLength)
            {
                finalText += ELLIPSIS;
            }

            if (emojiStr != null)
            {
                // Each remaining emoji tag in the result is replaced with emojiStr.
                finalText = Regex.Replace(finalText, EMOJI_MATCH_REGEX, emojiStr);
            }

            return finalText;
        }
    }
}
