/*
 * Holds the red point handlers: each static method is tagged with a RedPointEvent naming a
 * RedPointType, reads player state through G.Player.GetMeta<T>() or a config table, and returns an
 * int for the badge. Most handlers turn a single bool check into 1 or 0. Some return raw counts
 * instead, such as new blueprints, mails, unclaimed boxes, giftable items or free troop queues, so
 * those badges can exceed 1. A few return INTERRUPT_RED_POINT_RETURN, a value distinct from 0 and
 * from any count. Where a type has overloads, the parameterless one covers the whole feature and
 * the ones taking ids narrow it to one activity, hero, ship, slot or item. Several handlers call
 * each other, as in the mail box helper and the hero equip and ship star level chains. The class
 * keeps no state of its own, and two handlers also cause side effects: one fires a group refresh
 * event and one runs the union donate recovery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Logic;
using GameCommon;
using GameCommon.Const;
using Const = GameCommon.Const;
using Cfg = GameCommon.Cfg;
using Activity = GameCommon.Activity;
using Hero = GameCommon.Hero;
using alteria;
using Entity.Player;
using static GameCommon.ErrCodeCommon;

namespace Red{
	/// <summary>
	/// 红点配置，配置红点数量，若假则废弃
	/// </summary>
	public class RedPointEventConfig
	{
		// 不主动下发红点
		public const int INTERRUPT_RED_POINT_RETURN = int.MinValue;

		#region 活动相关红点
		/// <summary>
		/// Whole-activity total: asks ActivityMeta whether any activity has a reward to receive and
		/// maps that bool to 1 or 0, so the result is a flag and never a count.
		/// </summary>
		[RedPointEvent(RedPointType.Activity)] // 活动汇总红点 数量废弃
		private static int RedPointActivity()
		{
			var activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			if (!activityMeta.CheckAllActivityHasRewardCanReceive())
			{
				return 0;
			}

			return 1;
		}

		/// <summary>
		/// Per-activity variant. Before the check it also notifies the activity's group, so a group
		/// badge can be refreshed whenever one of its activities is evaluated.
		/// </summary>
		[RedPointEvent(RedPointType.Activity)] // 某个活动下活动红点 数量废弃
		private static int RedPointActivity(long activityId)
		{
			Logic.ActivityMeta activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			var activityCfg = activityMeta.GetActivityCfg(activityId);
			var activityItem = activityMeta.GetActivityData(activityId);
			// Null-conditional read: with no activity data the group id falls back to 0 and no
			// group event is fired.
			int groupId = activityItem?.RealGroupID ?? 0;
			if (groupId > 0)
			{
				// Fired before the visibility check below, so the group refresh happens even when
				// this activity ends up returning 0.
				GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPointGroupActivity, groupId);
			}
			if (!activityMeta.CheckCanShowRedPoint(activityId))
			{
				return 0;
			}
			return 1;
		}
		/// <summary>
		/// Narrows the Activity type to one sub-activity: 1 when CheckCanReceiveActivityReward
		/// passes for the pair.
		/// </summary>
		[RedPointEvent(RedPointType.Activity)] // 某个活动下单个活动红点 数量废弃
		private static int RedPointActivity(long activityId, int subActivityId)
		{
			var activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			if (!activityMeta.CheckCanReceiveActivityReward(activityId, subActivityId))
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Guild internal reward of a score activity, keyed by activity and sub-activity; the
		/// decision is made in ActivityMeta.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityScoreGuildInternalReward)] // 战令活动-公会奖励
		private static int RedPointActivityScoreGuildInternalReward(long activityId, int subActivityId)
		{
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			if (!activityMeta.CheckCanShowScoreGuildInternalRedPoint(activityId, subActivityId))
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Lucky wheel free spins. A positive free count is reduced to a flag: a count of 3 yields
		/// 1, a count of 0 or less yields 0.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityLuckyWheelFreeCount)] // 幸运转盘免费次数
		private static int RedPointActivityLuckyWheelFreeCount(long activityId)
		{
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			// CheckActivityIsValid returns an error code here; any result other than
			// ErrCodeSuccess stops the handler before activity data is read, and the second
			// argument is passed as it stands.
			var retErrorCode = activityMeta.CheckActivityIsValid(activityId, 10);
			if (retErrorCode != ErrCodeSuccess)
			{
				return 0;
			}
			// The free count comes from the activity's stored luckyWheelData combined with its
			// content id.
			var luckyWheelFreeCount = Activity.ActivityHotfixUtils.GetLuckWheelFreeCount(activityMeta.GetActivityData(activityId).luckyWheelData,
					activityMeta.GetContentId(activityId));
			if (luckyWheelFreeCount <= 0)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Crafting badge for one activity, decided wholly by CheckCanShowCraftingRedPoint.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityCrafting)] // 制作材料
		private static int RedPointActivityCrafting(long activityId)
		{
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			if (!activityMeta.CheckCanShowCraftingRedPoint(activityId))
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Lucky wheel rewards: unlike most handlers this returns a real count of receivable reward
		/// indexes, after the same validity gate used for the free count.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityLuckyWheel)] // 幸运转盘奖励
		private static int RedPointActivityLuckyWheel(long activityId)
		{
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			var retErrorCode = activityMeta.CheckActivityIsValid(activityId, 10);
			if (retErrorCode != ErrCodeSuccess)
			{
				return 0;
			}
			// Config chain: activity config ContentID picks the CActvLuckyWheel row, whose
			// RewardGroup picks the list of reward indexes.
			var activityCfg = activityMeta.GetActivityCfg(activityId);
			var wheelCfg = Cfg.CActvLuckyWheel.I(activityCfg.ContentID);
			// A reward group with no entry in ContentIndexIds gives 0 rather than an error.
			if (!Cfg.CActvLuckyWheelOtherReward.Instance.ContentIndexIds.TryGetValue(wheelCfg.RewardGroup, out var indexIds))
			{
				return 0;
			}
			var luckyWheelDailyFreeCount = 0;
			// Each index is counted once when its reward can be received; with indexes {1, 2, 3}
			// of which 1 and 3 pass, the result is 2.
			foreach (var index in indexIds.Vals)
			{
				if (activityMeta.CheckCanReceiveActivityReward(activityId, index))
				{
					luckyWheelDailyFreeCount++;
				}
			}
			return luckyWheelDailyFreeCount;
		}

		/// <summary>
		/// Per-index variant of the lucky wheel reward: 1 when that single sub-activity reward can
		/// be received.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityLuckyWheel)] // 幸运转盘奖励
		private static int RedPointActivityLuckyWheel(long activityId, int subActivityId)
		{
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			if (!activityMeta.CheckCanReceiveActivityReward(activityId, subActivityId))
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Whether the player holds enough of the wheel currency to spin count times; returns a
		/// flag, not the number of affordable spins.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityLuckyWheelTurnCount)] // 幸运转盘货币足够抽特定次数
		private static int RedPointActivityLuckyWheelTurnCount(long activityId, int count)
		{
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			var data = activityMeta.GetActivityData(activityId);
			// Missing activity data stops the handler before any config lookup.
			if (data == null)
			{
				return 0;
			}
			// The content id is reached through the stored data's cfgID and CActvOnline, not
			// through GetActivityCfg as in the reward handler above.
			var wheelCfg = Cfg.CActvLuckyWheel.I(Cfg.CActvOnline.I(data.cfgID).ContentID);
			// LuckyNeedItemNum gets the spin count together with the single and ten-spin costs
			// from the wheel config.
			var needItemNum = Activity.ActivityUtils.LuckyNeedItemNum(count, wheelCfg.ItemNum, wheelCfg.ItemNum10);
			// Only the White quality stack of the consume item is counted.
			var haveItemNum = G.Player.GetMeta<StorageMeta>().GetItemNum(wheelCfg.Consume, ItemQualityType.White);
			// Equal amounts pass: needing 10 and holding 10 returns 1, holding 9 returns 0.
			if (needItemNum > haveItemNum)
			{
				return 0;
			}
			return 1;
		}

		// 公会转盘红点
		[RedPointEvent(RedPointType.ActivityGvGLottery)]
		private static int RedPointActivityGvGLottery(long activityId)
		{
			// Three sources are checked in order: daily free reward, gift red point, then a
			// lottery ticket; the first that holds returns 1, and 0 results only when none does.
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			if (activityMeta.CheckCanReceiveActivityGvGDailyFreeReward(activityId))
			{
				return 1;
			}
			if (activityMeta.CheckCanShowGiftRedPoint(activityId))
			{
				return 1;
			}
			if (!activityMeta.CheckHaveActivityGvGLotteryTicket(activityId))
			{
				return 0;
			}
			return 1;
		}

		// 公会转盘抽奖券红点
		[RedPointEvent(RedPointType.ActivityGvGLotteryTicket)]
		private static int RedPointActivityGvGLotteryTicket(long activityId)
		{
			// Single lottery ticket badge: 1 when the player holds a ticket for this activity.
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			if (!activityMeta.CheckHaveActivityGvGLotteryTicket(activityId))
			{
				return 0;
			}
			return 1;
		}

		// 公会转盘多次抽奖券红点
		[RedPointEvent(RedPointType.ActivityGvGLotteryTicketMulti)]
		private static int RedPointActivityGvGLotteryTicketMulti(long activityId)
		{
			// Same ticket check as the single-ticket handler but with true as the second argument,
			// the only difference between the two.
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			if (!activityMeta.CheckHaveActivityGvGLotteryTicket(activityId, true))
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Stage reward badge: 1 when the given stage of the activity has a reward to receive.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityStage)] // 返回活动有没有阶段奖励可领
		private static int RedPointActivityStage(long activityId, int stageID)
		{
			Logic.ActivityMeta activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			if (!activityMeta.CheckHasStageRewardCanReceive(activityId, stageID))
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Progress pack badge, decided by CheckCanShowProgressPackRedPoint.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityProgressPackFinalReward)] // 累充礼包可领取一档红点
		private static int RedPointActivityProgressPackFinalReward(long activityId)
		{
			Logic.ActivityMeta activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			if (!activityMeta.CheckCanShowProgressPackRedPoint(activityId))
			{
				return 0;
			}
			return 1;
		}

		// 公会请求
		[RedPointEvent(RedPointType.ActivityDonateRequest)]
		private static int RedPointActivityDonateRequest(long activityId)
		{
			// Donate request badge for one activity.
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			if (!activityMeta.CheckCanShowDonateRequestRedPoint(activityId))
			{
				return 0;
			}
			return 1;
		}

		// 公会请求-需求
		[RedPointEvent(RedPointType.ActivityDonateNeedDay)]
		private static int RedPointActivityDonateNeedDay(long activityId, int donateItemCfgId)
		{
			// Narrows the donate badge to one donate item config id within the activity.
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			if (!activityMeta.CheckCanShowDonateItemRedPoint(activityId, donateItemCfgId))
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// KvK battle pass task badge over the whole activity.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityKvkBpTask)]    // KvK通行证任务红点
		private static int RedPointActivityKvkBpTask(long activityId)
		{
			var activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			if (!activityMeta.CheckHasUnReceiveActivityKvkBattlePassTask(activityId))
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Same task check limited to one group type.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityKvkBpTask)]    // KvK通行证任务红点
		private static int RedPointActivityKvkBpTask(long activityId, int groupType)
		{
			var activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			if (!activityMeta.CheckHasUnReceiveActivityKvkBattlePassTask(activityId, groupType))
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Returns the unclaimed free box count as it is, so the badge shows how many boxes wait
		/// rather than a flag.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityKvkBpFreeBox)] // KvK通行证免费宝箱红点
		private static int RedPointActivityKvkBpFreeBox(long activityId)
		{
			var activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			return activityMeta.GetUnclaimedActivityKvkBattlePassFreeBoxCount(activityId);
		}
		/// <summary>
		/// Paid box counterpart of the free box handler, also returning the raw unclaimed count.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityKvkBpPackBox)] // KvK通行证付费宝箱红点
		private static int RedPointActivityKvkBpPackBox(long activityId)
		{
			var activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			return activityMeta.GetUnclaimedActivityKvkBattlePassPackBoxCount(activityId);
		}

		/// <summary>
		/// KvK monument task badge: 1 when a task reward is still unreceived.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityKvkMonumentTask)] // KvK纪念碑任务红点
		private static int RedPointActivityKvkMonumentTask(long activityId)
		{
			var activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			if (!activityMeta.CheckHasUnReceiveKvkMonumentTaskReward(activityId))
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Bounty union reward: passes the meta's reward number straight through as the badge
		/// count.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityBountyUnionReward)] // 悬赏任务活动#公会奖励
		private static int RedPointActivityUnionReward(long activityId)
		{
			return Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetActivityBountyUnionRewardNum(activityId);
		}

		/// <summary>
		/// Visit pack stage: the result of CheckCanReceiveActivityReward is compared against error
		/// codes here.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityVisitPackStage)] // 巡访活动关卡消耗一次性道具
		private static int RedPointActivityVisitPackStage(long activityId, int subActivityId)
		{
			var activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			var ret = activityMeta.CheckCanReceiveActivityReward(activityId, subActivityId);
			// ActvGiftNotBuy and success both give 1; any other code gives 0. A result of
			// ActvGiftNotBuy therefore lights the badge.
			if (ret == ErrCode.ActvGiftNotBuy)
				return 1;
			else if (ret != ErrCodeCommon.ErrCodeSuccess)
				return 0;
			else
				return 1;
		}

		#endregion

		#region 探索相关红点

		/// <summary>
		/// Explore badge: the body returns 0 for every state, so this handler never lights the
		/// point itself.
		/// </summary>
		[RedPointEvent(RedPointType.Adventure)]//探索-主要用于定时器通知，后续难度树等可用
		private static int RedPointCountExplore()
		{
			return 0;
		}

		#endregion

		#region 建筑科技相关红点
		/// <summary>
		/// Total new blueprints, returned as a raw count from ManufactureMeta.
		/// </summary>
		[RedPointEvent(RedPointType.Blueprints)] // 图纸所有新图纸的数量
		private static int RedPointCountBlueprints()
		{
			return Logic.G.Player.GetMeta<Logic.ManufactureMeta>().NewBlueprintsCount;
		}

		/// <summary>
		/// Blueprint count for one class: each new blueprint id is mapped through CBlueprints.I and
		/// counted when its Class matches.
		/// </summary>
		[RedPointEvent(RedPointType.Blueprints)] // 某个类别下新图纸的类别
		private static int RedPointCountBlueprints(int blueprintsClass)
		{
			// With new blueprints of classes 1, 1 and 2 and blueprintsClass 1, the count is 2.
			return Logic.G.Player.GetMeta<Logic.ManufactureMeta>().NewBlueprints
				.Select(Cfg.CBlueprints.I)
				.Count(cfg => cfg.Class == blueprintsClass);
		}

		/// <summary>
		/// Like the class overload, but a blueprint is counted only when both Class and Type match.
		/// </summary>
		[RedPointEvent(RedPointType.Blueprints)] // 某个类别下新图纸的类别
		private static int RedPointCountBlueprints(int blueprintsClass, int idType)
		{
			return Logic.G.Player.GetMeta<Logic.ManufactureMeta>().NewBlueprints
				.Select( Cfg.CBlueprints.I)
				.Count(cfg => cfg.Class == blueprintsClass && cfg.Type == idType);
		}

		/// <summary>
		/// Newbie task chapter: 1 when every task of the current chapter is completed.
		/// </summary>
		[RedPointEvent(RedPointType.NewbieTask)] // 是否有已完成的 新手-活动-5.探索任务-大章节 min>0
		private static int RedPointNewbieTask()
		{
			var guideTaskMeta = Logic.G.Player.GetMeta<Logic.GuideTaskMeta>();
			// Once all guide tasks are complete the badge stays off.
			if (guideTaskMeta.IsCompleteAll)
			{
				return 0;
			}

			var taskCfgIDs = guideTaskMeta.GetTaskCfgIDsOfCurChapter();
			// No task list for the current chapter gives 0.
			if (taskCfgIDs == null)
			{
				return 0; // 这里不算是真的没领了
			}

			// Counts completed tasks and compares with the list size: 5 tasks with 4 complete
			// gives 0. An empty list gives 0 == 0 and so returns 1.
			if (taskCfgIDs.Count(taskCfgID => guideTaskMeta.IsTaskCompleted(taskCfgID)) != taskCfgIDs.Count)
			{
				return 0;
			}

			return 1;
		}
		#endregion

		#region

		/// <summary>
		/// Chain pack badge, reusing the activity gift red point check.
		/// </summary>
		[RedPointEvent(RedPointType.ChainPack)] // 累充活动礼包可领
		private static int RedPointChainPack(long activityId)
		{
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			if (!activityMeta.CheckCanShowGiftRedPoint(activityId))
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Group badge: takes the same kind of group id that the per-activity Activity handler
		/// sends in its refresh event.
		/// </summary>
		[RedPointEvent(RedPointType.GroupActivity)] // 返回活动有没有阶段奖励可领
		private static int RedPointGroupActivity(int groupId)
		{
			Logic.ActivityMeta activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			if (!activityMeta.CheckGroupActivityHasRewardCanReceive(groupId))
			{
				return 0;
			}
			return 1;
		}
		   
		#endregion

		#region 英雄机密
		/// <summary>
		/// Hero secret reward badge for one reward id of the activity.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityHeroSecret)] // 返回活动有没有阶段奖励可领
		private static int ActivityHeroSecret(long activityId, int rewardId)
		{
			Logic.ActivityMeta activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			if (!activityMeta.CheckHeroSecretReward(activityId, rewardId))
			{
				return 0;
			}
			return 1;
		}


		/// <summary>
		/// Hero secret question badge: 1 when the activity has a question available per
		/// CheckHasHeroSecretQuestion.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityHeroSecretQuestion)] // 是否可领某个活动的任意奖励
		private static int ActivityHeroSecretQuestion(long activityId)
		{
			Logic.ActivityMeta activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			if (!activityMeta.CheckHasHeroSecretQuestion(activityId))
			{
				return 0;
			}

			return 1;
		}
		#endregion

		#region 运输船
		/// <summary>
		/// Transport ship reward at one index: CheckCanGetEscortReward returns an error code, and
		/// only ErrCodeSuccess lights the badge.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityTransportShip)] // 运载活动是否可以领取
		private static int ActivityTransportShip(long activityId, int index)
		{
			Logic.ActivityMeta activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			var code = activityMeta.CheckCanGetEscortReward(activityId, index);
			if (code != GameCommon.ErrCodeCommon.ErrCodeSuccess)
			{
				return 0;
			}

			return 1;
		}

		/// <summary>
		/// Transport ship total, decided by CheckAllTransportRedPoint over all transport
		/// activities.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityTransportShip)] 
		private static int ActivityTransportShip()
		{
			Logic.ActivityMeta activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();

			if (!activityMeta.CheckAllTransportRedPoint())
			{
				return 0;
			}

			return 1;
		}
		#endregion

		#region 服务器合并投票
		/// <summary>
		/// Union merge vote total across all merge vote activities.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityUnionMergeVote)]
		private static int ActivityUnionMergeVote()
		{
			Logic.ActivityMeta activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();

			if (!activityMeta.CheckAllUnionMergeRedPoint())
			{
				return 0;
			}

			return 1;
		}

		/// <summary>
		/// Merge vote badge for one activity and index.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityUnionMergeVote)]
		private static int ActivityUnionMergeVote(long activityId,int index)
		{
			Logic.ActivityMeta activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();

			if (!activityMeta.CheckCanShowUnionMergeRedPoint(activityId,index))
			{
				return 0;
			}

			return 1;
		}
		#endregion

		#region 返回相关
		// 裤衩礼包
		[RedPointEvent(RedPointType.ActivityUnderpants)]
		private static int ActivityUnderpants()
		{
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			// Picks the first id of activity type 49 that passes CheckActivityIsValid; if none
			// passes, activityId stays 0 and the check below runs with 0.
			long activityId = 0;
			foreach (var id in activityMeta.GetActivityIdsByType(49))
			{
				if (activityMeta.CheckActivityIsValid(id, 49))
				{
					activityId = id;
					// Breaking keeps the first valid id in the order GetActivityIdsByType yields
					// them.
					break;
				}
			}
			if (!activityMeta.CheckCanShowUnderpantsRedPoint(activityId))
			{
				return 0;
			}
			return 1;
		}
		
		/// <summary>
		/// Direct variant for a known activity id, skipping the search above.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityUnderpants)]
		private static int ActivityUnderpants(long activityId)
		{
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			if (!activityMeta.CheckCanShowUnderpantsRedPoint(activityId))
			{
				return 0;
			}
			return 1;
		}
		#endregion

		#region 礼包相关红点
		/// <summary>
		/// Task gift badge: compares how many tasks are finished with how many have been received.
		/// </summary>
		[RedPointEvent(RedPointType.Pack)] // 礼包红点
		private static int RedPointPack(long giftId)
		{
			var giftInfo = Logic.G.Player.GetMeta<Logic.GiftMeta>().GetGiftInfoByID(giftId);
			// Any missing link in the gift data, or a purchaseNum of 0, gives 0, so the gift must
			// be bought and carry task info.
			if (giftInfo == null || giftInfo.purchaseNum == 0 || giftInfo.extraInfo == null ||
					giftInfo.extraInfo.taskInfo == null)
			{
				return 0;
			}

			var finishedIds = giftInfo.extraInfo.taskInfo.finishedIds.Count;
			// Compares counts only: 3 finished and 2 received gives 1; 3 and 3 gives 0. Which ids
			// were received is not checked here.
			if (giftInfo.extraInfo.taskInfo.receivedIds.Count >= finishedIds)
			{
				return 0;
			}

			return 1;
		}
		
		/// <summary>
		/// Single task of a task gift: after the same gating, 1 only when taskId is finished and
		/// not yet received.
		/// </summary>
		[RedPointEvent(RedPointType.TaskPack)] // 任务礼包单条红点
		private static int RedPointFirstPack(long giftId, int taskId)
		{
			var giftInfo = Logic.G.Player.GetMeta<Logic.GiftMeta>().GetGiftInfoByID(giftId);
			if (giftInfo == null || giftInfo.purchaseNum == 0 || giftInfo.extraInfo == null ||
					giftInfo.extraInfo.taskInfo == null)
			{
				return 0;
			}
			
			// A task that is not yet finished cannot be claimed, so it returns 0 before the
			// received check.
			if (!giftInfo.extraInfo.taskInfo.finishedIds.Contains(taskId))
			{
				return 0;
			}

			if (giftInfo.extraInfo.taskInfo.receivedIds.Contains(taskId))
			{
				return 0;
			}
			
			return 1;
		}
		#endregion
		#region 钓鱼船相关红点

		//钓鱼活动整体
		[RedPointEvent(RedPointType.ActivityFishingWeapon)] // 红点 是否有某个活动的某个军团鱼饵可使用
		private static int RedPointActivityFishingWeapon(long activityId, int weaponID)
		{
			// Returns the meta's int result for this activity's weapon as it is, so the value is
			// not limited to 0 or 1 by this code.
			return Logic.G.Player.GetMeta<Logic.ActivityMeta>().CheckActivityFishingCanSetWeaponHero(activityId, weaponID);
		}
		#endregion

		#region 活动子项是否可以领取
		/// <summary>
		/// Sub-activity badge over the whole activity.
		/// </summary>
		[RedPointEvent(RedPointType.ActivitySubItem)] // 红点 子活动红点
		private static int RedPointActivitySubActivityReceived(long activityId)
		{
			Logic.ActivityMeta activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			if (!activityMeta.CheckSubActivityCanReceived(activityId))
			{
				return 0;
			}

			return 1;
		}
		/// <summary>
		/// Sub-activity badge for one sub id.
		/// </summary>
		[RedPointEvent(RedPointType.ActivitySubItem)] // 红点 子活动红点
		private static int RedPointActivitySubActivityReceived(long activityId, int subId)
		{
			Logic.ActivityMeta activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
			if (!activityMeta.CheckSubActivityCanReceived(activityId, subId))
			{
				return 0;
			}

			return 1;
		}
		#endregion
		#region 活动进度相关

		/// <summary>
		/// Activity progress reward over the whole activity.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityProgress)] // 红点 是否有还没领取的活动进度
		private static int RedPointActivityFishingProgress(long activityId)
		{
			if (!Logic.G.Player.GetMeta<Logic.ActivityMeta>().CheckHasActivityProgressReward(activityId))
			{
				return 0;
			}

			return 1;
		}

		/// <summary>
		/// Progress reward badge for one progress id.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityProgress)] // 红点 该活动进度是否可以领取
		private static int RedPointActivityFishingProgress(long activityId, int progressId)
		{
			if (!Logic.G.Player.GetMeta<Logic.ActivityMeta>().CheckHasActivityProgressReward(activityId, progressId))
			{
				return 0;
			}

			return 1;
		}
		#endregion

		#region 活动攻略
		/// <summary>
		/// Guide reward: 1 at the first guide scroll index whose reward can be received.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityGuideReward)] // 活动任务未领完
		private static int ActivityGuideReward(long activityId)
		{
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			// The activity must be open before its guide rewards are considered.
			if (!activityMeta.CheckIsActivityOpen(activityId))
			{
				return 0;
			}

			var cfg = activityMeta.GetActivityCfg(activityId);
			// A GuideScroll of 0 or less means no scroll group is looked up and the result is 0.
			if (cfg.GuideScroll > 0)
			{
				var groupIndex = Cfg.CGuideScroll.Instance.Group2IdDict
					.GetValueOrDefault(cfg.GuideScroll);
				// Scans the keys of the scroll group in order and stops at the first receivable
				// reward.
				foreach (var index in groupIndex.Vals.Keys)
				{
					if (activityMeta.CheckCanReceiveActivityGuildReward(activityId, index))
					{
						return 1;
					}
				}
			}
			return 0;
		}
		#endregion

		#region 点赞相关红点

		// 荣耀榜
		[RedPointEvent(RedPointType.GloryRankThumbsUp)]
		private static int RedPointGloryRankThumbsUp()
		{
			// Glory rank total: tries each rank type of the current expedition season for the
			// player's own id.
			var thumbsUpMeta = Logic.G.Player.GetMeta<ThumbsUpMeta>();
			var playerId = Logic.G.PlayerID;
			var seasonID = Logic.G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID;
			// The season from ExpdMeta selects which rank types are checked; the final true
			// argument differs from the per-rank overload, which passes false.
			foreach (var rankType in Const.RankType.GetGloryRankList(seasonID))
			{
				if (thumbsUpMeta.CheckCanRankThumbsUp(rankType, playerId, 1, true))
				{
					return 1;
				}
			}
			return 0;
		}
		#endregion

		#region 商店累充
		[RedPointEvent(RedPointType.RechargeWeeklyCard)] // 巡航基金礼包是否存在可领取的奖励
		private static int RedPointRechargeWeeklyCard()
		{
			// Weekly card: gift ids come from pack type info 4; a missing config gives 0.
			var cfg = Cfg.CPackTypeInfo.I(4);
			if (cfg != null)
			{
				var giftMeta = Logic.G.Player.GetMeta<Logic.GiftMeta>();
				// Each gift in the pack's Content is checked, and the first with an all-receivable
				// special reward returns 1.
				foreach (var giftID in cfg.Content)
				{
					if (giftMeta.CheckCanReceiveAllSpecialGiftReward(giftID))
						return 1;
				}
			}
			return 0;
		}
		
		[RedPointEvent(RedPointType.RechargeDaily)] // 每日礼包
		private static int RedPointRechargeDaily()
		{
			var giftMeta = Logic.G.Player.GetMeta<Logic.GiftMeta>();
			if (!Logic.G.Player.GetMeta<Logic.FunctionUnlockMeta>().IsUnlock(Const.FunctionType.DailyPack))
			{
				return 0;
			}
			if (!giftMeta.ReceivedDailyReward)
			{
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Single weekly card gift: 1 when CheckCanReceiveAllSpecialGiftReward passes for giftID.
		/// </summary>
		[RedPointEvent(RedPointType.RechargeWeeklyCard)] // 巡航基金礼包是否存在可领取的奖励
		private static int RedPointRechargeWeeklyCard(long giftID)
		{
			if (!Logic.G.Player.GetMeta<Logic.GiftMeta>().CheckCanReceiveAllSpecialGiftReward(giftID))
				return 0;
			else
				return 1;
		}

		/// <summary>
		/// Growth fund: free rewards are checked first, then the special gift with the fixed id
		/// 40001.
		/// </summary>
		[RedPointEvent(RedPointType.RechargeGrowthFund)] // 成长基金礼包可领取及付费付款可领取
		private static int RedPointRechargeGrowthFund()
		{
			Logic.GiftMeta giftMeta = Logic.G.Player.GetMeta<Logic.GiftMeta>();
			if (giftMeta.CheckCanReceiveFreeGrowthFoundReward())
			{
				return 1;
			}

			if (giftMeta.CheckCanReceiveAllSpecialGiftReward(40001L))
			{
				return 1;
			}

			return 0;
		}

		/// <summary>
		/// Week preference badge, decided by CheckWeekGiftRedPoint.
		/// </summary>
		[RedPointEvent(RedPointType.RechargeWeekPreference)]
		private static int RedPointRechargeWeekPreference()
		{
			if (!Logic.G.Player.GetMeta<Logic.GiftMeta>().CheckWeekGiftRedPoint())
			{
				return 0;
			}
			return 1;
		}

		#endregion

		#region 威名峰会

		/// <summary>
		/// One rank type: same thumbs-up check as the total but with false as the last argument.
		/// </summary>
		[RedPointEvent(RedPointType.GloryRankThumbsUp)]
		private static int RedPointGloryRankThumbsUp(int rankType)
		{
			Logic.ThumbsUpMeta thumbsUpMeta = Logic.G.Player.GetMeta<Logic.ThumbsUpMeta>();
			long playerId = Logic.G.PlayerID;
			if (!thumbsUpMeta.CheckCanRankThumbsUp(rankType, playerId, 1, false))
			{
				return 0;
			}
			return 1;
		}

		#endregion

		#region 美梦剧场
		/// <summary>
		/// Romance stage: returns the number of tasks in the stage that are finished but not yet
		/// received.
		/// </summary>
		[RedPointEvent(RedPointType.ActivityRomance)]
		private static int RedPointActivityRomanceTask(long activityId, int stage) // min > 0
		{
			var stageMaxUnclaimedTaskCount = 0;
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			// Here CheckIsActivityOpen is compared against ErrCodeSuccess; a closed activity gives
			// 0.
			var retErrorCode = activityMeta.CheckIsActivityOpen(activityId);
			if (retErrorCode != ErrCodeSuccess)
			{
				return 0;
			}
			var contentId = activityMeta.GetContentId(activityId);
			// Missing stage info for the content id or a locked stage both return the counter,
			// still 0.
			if (!Cfg.CActvRomanceTask.Instance.StageInfos.TryGetValue(contentId, out var stageInfo))
			{
				return stageMaxUnclaimedTaskCount;
			}
			if (!activityMeta.IsUnlockStage(activityId, stage))
			{
				return stageMaxUnclaimedTaskCount;
			}
			// A stage with no task list falls through and returns 0.
			if (stageInfo.TaskIds.TryGetValue(stage, out var taskIds))
			{
				foreach (var taskId in taskIds.Vals)
				{
					// With 3 tasks in the stage, 2 finished and 1 of those already received, the
					// count is 1.
					if (activityMeta.CheckSubActivityFinished(activityId, taskId)
							&& !activityMeta.CheckSubActivityReceived(activityId, taskId))
					{
						stageMaxUnclaimedTaskCount += 1;
					}
				}
			}
			return stageMaxUnclaimedTaskCount;
		}
		#endregion

		#region 定时通知红点相关红点

		/// <summary>
		/// 建造界面红点
		/// </summary>
		[RedPointEvent(RedPointType.Building)]
		private static int RedPointBuilding()
		{
			// Building screen total: soldier checks come first and any hit returns 1 at once.
			var soldierMeta = Logic.G.Player.GetMeta<Logic.SoldierMeta>();
			var soldierEquipMeta = G.Player.GetMeta<SoldierEquipMeta>();
			var allPlayerSoldierTypes = GameCommon.Const.SoldierConst.SoldierType.AllPlayerSoldierTypes;

			foreach (int it in allPlayerSoldierTypes)
			{
				var soldierRecruitInfo = soldierMeta.GetSoldierRecruitInfo(it);
				// A null recruit info is skipped here; a finished recruit counts once its left
				// time is 0 or less.
				if (soldierRecruitInfo != null && soldierRecruitInfo.GetLeftTime() <= 0)
					return 1;

				// 兵种装备升级
				if (soldierEquipMeta.CheckCanUpgradeSoldierEquip(it))
					return 1;

				//兵种商店是否有优质次数 min>0
				if (soldierMeta.CheckShowGiftCanBuyRed(it))
					return 1;
			}

			// Then each building is tried for gold unlock, upgrade progress of at least 1, and a
			// resource-ready upgrade.
			foreach (int buildingID in Cfg.CBuilding.Instance.AllBuildings)
			{
				var buildingMeta = Logic.G.Player.GetMeta<Logic.BuildingMeta>();

				// 建筑可建造
				if (buildingMeta.IsBuildingGoldUnlockable(buildingID))
				{
					return 1;
				}

				//建筑进度>=1
				if (buildingMeta.GetBuildingUpgradeProgress(buildingID) >= 1)
				{
					return 1;
				}

				// 资源触发建筑红点
				var hasTodayFlag = Utils.FlagUtils.HasTodayFlag("BTN_BUILDING_UPGRADE");
				if (!hasTodayFlag)
				{
					//minResUpBuild
					var err = buildingMeta.IsBuildingGoldUpgradable(buildingID);
					//maxResUpBuild
					var qFull = buildingMeta.IsUpgradeQueueFull();
					// Item1 of the gold-upgradable result must be true and the upgrade queue must
					// not be full.
					if (err.Item1 && !qFull)
					{
						return 1;
					}
				}
			}
			return 0;
		}
		
		/// <summary>
		/// Public bool form of the resource-ready check alone: it ignores the today flag, unlocks
		/// and upgrade progress.
		/// </summary>
		public static bool RedPointBuildingGoldUpgradable()
		{
			foreach (int buildingID in Cfg.CBuilding.Instance.AllBuildings)
			{
				var buildingMeta = Logic.G.Player.GetMeta<Logic.BuildingMeta>();

				//minResUpBuild
				var err = buildingMeta.IsBuildingGoldUpgradable(buildingID);
				//maxResUpBuild
				var qFull = buildingMeta.IsUpgradeQueueFull();
				if (err.Item1 && !qFull)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 具体建筑红点
		/// </summary>
		[RedPointEvent(RedPointType.Building)]
		private static int RedPointBuilding(int buildingID)
		{
			// Single building: gold unlock wins first; otherwise an affordable upgrade with a free
			// queue, or progress of at least 1, lights it.
			var buildingMeta = Logic.G.Player.GetMeta<Logic.BuildingMeta>();
			// 建筑可建造
			if (buildingMeta.IsBuildingGoldUnlockable(buildingID))
			{
				return 1;
			}

			var err = buildingMeta.IsBuildingGoldUpgradable(buildingID);
			var qFull = buildingMeta.IsUpgradeQueueFull();
			var upgradeProgress = buildingMeta.GetBuildingUpgradeProgress(buildingID);
			// Progress of 1 or more counts even when the queue is full.
			if ((err.Item1 && !qFull) || upgradeProgress >= 1)
			{
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// 科技界面红点（自有科技红点）
		/// </summary>
		[RedPointEvent(RedPointType.Tech)]
		private static int RedPointTech()
		{
			// Tech screen badge, taken from TechMeta.CheckHaveRedPoint.
			bool haveRedPoint = Logic.G.Player.GetMeta<Logic.TechMeta>().CheckHaveRedPoint();
			if (haveRedPoint)
			{
				return 1;
			}
			return 0;
		}
		#endregion

		#region 兵种独有装备相关

		/// <summary>
		/// Upgrade badge for one equip type of one soldier type.
		/// </summary>
		[RedPointEvent(RedPointType.SoldierEquip)]
		private static int RedPointSoldierEquip(int soldierType, int soldierEquipType)// 某个兵种独有装备升级红点
		{
			var soldierEquipMeta = G.Player.GetMeta<SoldierEquipMeta>();
			if (!soldierEquipMeta.CheckCanUpgradeSoldierEquip(soldierType, soldierEquipType))
			{
				return 0;
			}

			return 1;
		}

		/// <summary>
		/// Good-deal gift badge; the argument is passed to CheckShowGiftCanBuyRed under the name it
		/// has here.
		/// </summary>
		[RedPointEvent(RedPointType.SoldierGift)]
		private static int RedPointSoldierGift(int soldierEquipType)// 某个兵种是否有优质次数
		{
			var soldierMeta = G.Player.GetMeta<SoldierMeta>();
			if (!soldierMeta.CheckShowGiftCanBuyRed(soldierEquipType))
			{
				return 0;
			}

			return 1;
		}

		/// <summary>
		/// Soldier total: 1 when either the gift is buyable or the soldier equip can be upgraded.
		/// </summary>
		[RedPointEvent(RedPointType.Soldier)] // 兵种装备升级总红点
		private static int RedPointSoldier(int soldierEquipType)
		{
			var soldierMeta = G.Player.GetMeta<SoldierMeta>();
			var soldierEquipMeta = G.Player.GetMeta<SoldierEquipMeta>();
			if (!soldierMeta.CheckShowGiftCanBuyRed(soldierEquipType)
					&& !soldierEquipMeta.CheckCanUpgradeSoldierEquip(soldierEquipType))
			{
				return 0;
			}

			return 1;
		}

		#endregion

		#region 日常任务
		/// <summary>
		/// Daily task badge: 1 when a score or a reward can be claimed.
		/// </summary>
		[RedPointEvent(RedPointType.DailyTask)] //是否有可领取的每日任务
		private static int RedPointDailyTask()
		{
			var meta = Logic.G.Player.GetMeta<Logic.DailyTaskMeta>();
			if (!meta.CanClaimScoreOrReward())
			{
				return 0;
			}

			return 1;
		}

		#endregion
		#region 家具相关

		// 家具界面总红点
		[RedPointEvent(RedPointType.Furniture)]
		private static int RedPointFurniture()
		{
			// Furniture total: newly unlocked furniture, returned as a raw count.
			return G.Player.GetMeta<Logic.FurnitureMeta>().GetNewUnlockedFurnitureCount();
		}
		// 家具分类界面总红点
		[RedPointEvent(RedPointType.Furniture)]
		private static int RedPointFurniture(int furnitureType)
		{
			// New furniture count within one furniture type.
			return G.Player.GetMeta<Logic.FurnitureMeta>().GetNewUnlockedFurnitureCount(furnitureType);
		}
		// 具体家具类型
		[RedPointEvent(RedPointType.Furniture)]
		private static int RedPointFurnitureUnit(int furnitureCfgID, int holder)
		{
			// Single furniture: only the new-unlocked state of the config id decides the result.
			var furnitureMeta = G.Player.GetMeta<Logic.FurnitureMeta>();
			if (!furnitureMeta.IsNewUnlockedFurniture(furnitureCfgID))
			{
				return 0;
			}
			return 1;
		}

		// 家园拓展红点
		[RedPointEvent(RedPointType.Expand)]
		private static int RedPointExpand()
		{
			var cfg = Cfg.CExpansions.I(G.Player.GetMeta<Logic.FurnitureMeta>().GetNextRoomCfgID());///拿到了拓展房间下一个给玩家解锁的配置ID，类型是家园拓展或者拓展ID
			// A null config for the next room gives 0, so nothing is shown when no further room
			// config is found.
			if (cfg == null)
			{
				return 0;
			}
			// The next room also needs the player to meet its PlayerLevel requirement.
			if (!Logic.G.Player.GetMeta<Logic.BasicMeta>().CheckLevelLimit(cfg.PlayerLevel))
			{
				return 0;
			}

			return 1;
		}
		#endregion

		#region 私聊相关
		// 私聊系统的红点
		[RedPointEvent(RedPointType.PrivateChat)]
		private static int RedPointPrivateChat()
		{
			// The pooled list handle is disposed when the method exits, covering both return
			// paths.
			using var _ = GameCommon.Pool.ListPool<Logic.ChatRoomDataPackage>.Get(out var chatRooms);
			Logic.ChatRoomTypeHelper.GetRoomList(Logic.ChatRoomType.CustomRoom, ref chatRooms);
			// Null-conditional chain: a missing player, SocialMeta or manager gives 0.
			var mgr = Logic.G.Player?.GetMeta<Logic.SocialMeta>()?.Mgr;
			if (mgr == null)
			{
				return 0;
			}
			// Any room with a positive count lights the badge; the counts are not summed.
			return chatRooms.Any(dataPackage => mgr.RedPointCount(dataPackage.RoomName) > 0) ? 1 : 0;
		}

		// 某个消息框的红点
		[RedPointEvent(RedPointType.PrivateChat)]
		private static int RedPointPrivateChat(string chatRoomName)
		{
			// The name is converted to ChatRoomName; an invalid name or a missing manager gives 0,
			// otherwise the room's own count is returned uncapped.
			var name = (Logic.ChatRoomName)chatRoomName;
			if (name.IsValid())
			{
				var mgr = Logic.G.Player?.GetMeta<Logic.SocialMeta>()?.Mgr;
				if (mgr != null)
				{
					return mgr.RedPointCount(name);
				}
			}

			return 0;
		}
		#endregion

		#region 联盟弹劾

		[RedPointEvent(RedPointType.UnionImpeach)]//是否可发起或者投票弹劾
		private static int RedPointUnionImpeach()
		{
			// Impeachment badge: requires a union and an impeachment in progress.
			var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
			if (!meta.HaveUnion)
			{
				return 0;
			}
			if (meta.IsImpeaching)
			{
				// Having a vote to cast or being the leader shows it; otherwise an unread
				// impeachment notice still shows it.
				if (meta.CheckHaveImpeachVote(Logic.G.PlayerID) || meta.IsOwnLeader)
				{
					return 1;
				}
				if (!meta.IsReadImpeachRedPoint)
				{
					return 1;
				}
			}
			return 0;
		}

		#endregion

		#region 联盟战舰

		[RedPointEvent(RedPointType.UnionShipCreate)]//波次达到要求并且自己满足升级条件
		private static int RedPointUnionShipCreate()
		{
			// Union ship creation badge: union required, then CheckCanCreateUnionShip.
			var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
			if (!meta.HaveUnion)
			{
				return 0;
			}
			var ret = meta.CheckCanCreateUnionShip();
			if (!ret)
			{
				return 0;
			}
			return 1;
		}

		[RedPointEvent(RedPointType.UnionShipUpgrade)]//联盟战舰等级小于最大等级
		private static int RedPointUnionShipUpgrade()
		{
			// Union ship upgrade badge: union required, then CheckCanUpgradeUnionShipLevel.
			var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
			if (!meta.HaveUnion)
			{
				return 0;
			}
			var ret = meta.CheckCanUpgradeUnionShipLevel();
			if (!ret)
			{
				return 0;
			}
			return 1;
		}

		#endregion

		#region 联盟捐赠

		[RedPointEvent(RedPointType.UnionDonate)]//返回可以捐赠
		private static int RedPointUnionDonate()
		{
			var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
			if (!meta.HaveUnion)
			{
				return 0;
			}
			// Recovery runs before the flag is read, so each evaluation of this handler also runs
			// DealUnionDonateRecover.
			meta.DealUnionDonateRecover();
			// Lights only when IsUnionDonateCountMax is true.
			if (!meta.IsUnionDonateCountMax)
			{
				return 0;
			}
			return 1;
		}

		#endregion

		#region 联盟邀请

		[RedPointEvent(RedPointType.UnionInvite)]//返回邀请
		private static int RedPointUnionInvite()
		{
			// Invite badge: shown only to players without a union, and only when
			// ShowUnionInviteRedPoint is set.
			var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
			if (meta.HaveUnion)
			{
				return 0;
			}
			if (!meta.ShowUnionInviteRedPoint)
			{
				return 0;
			}
			return 1;
		}

		#endregion

		#region 联盟陷阱

		[RedPointEvent(RedPointType.UnionTrap)]//返回联盟陷阱
		private static int RedPointUnionTrap()
		{
			// Union trap badge: union required, then CheckCanShowUnionTrapRedPoint.
			var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
			if (!meta.HaveUnion)
			{
				return 0;
			}
			if (!meta.CheckCanShowUnionTrapRedPoint())
			{
				return 0;
			}
			return 1;
		}
		[RedPointEvent(RedPointType.UnionTrapReward)]//返回联盟陷阱奖励可领取
		private static int RedPointUnionTrapReward()
		{
			// Trap damage reward badge: union required, then a claimable reward.
			var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
			if (!meta.HaveUnion)
			{
				return 0;
			}
			var canRecieveReward = meta.CheckCanClaimTrapDamageReward();
			if (!canRecieveReward)
			{
				return 0;
			}
			return 1;
		}

		#endregion

		#region 联盟申请

		[RedPointEvent(RedPointType.UnionInviteGuild)]//返回邀请
		private static int RedPointUnionInviteGuild()
		{
			// Guild invite badge, also limited to players without a union.
			var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
			if (meta.HaveUnion)
			{
				return 0;
			}
			if (!meta.ShowUnionInviteGuildRedPoint)
			{
				return 0;
			}
			return 1;
		}

		[RedPointEvent(RedPointType.UnionApply)]//返回申请
		private static int RedPointUnionApply()
		{
			// Join application badge: union, the UpdateJoinApply permission and the application
			// flag are all required.
			var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
			if (!meta.HaveUnion)
			{
				return 0;
			}
			if (!meta.CheckHavePermission(GameCommon.Const.AlliancePermissionEnum.UpdateJoinApply))
			{
				return 0;
			}
			if (!meta.ShowUnionApplyRedPoint)
			{
				return 0;
			}
			return 1;
		}

		[RedPointEvent(RedPointType.UnionApplyGuild)]//返回申请
		private static int RedPointUnionApplyGuild()
		{
			// Guild application badge under the same union and permission gates.
			var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
			if (!meta.HaveUnion)
			{
				return 0;
			}
			if (!meta.CheckHavePermission(GameCommon.Const.AlliancePermissionEnum.UpdateJoinApply))
			{
				return 0;
			}
			if (!meta.ShowUnionApplyGuildRedPoint)
			{
				return 0;
			}
			return 1;
		}

		[RedPointEvent(RedPointType.UnionApplyMember)]//返回申请
		private static int RedPointUnionApplyMember()
		{
			// Member application badge under the same union and permission gates.
			var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
			if (!meta.HaveUnion)
			{
				return 0;
			}
			if (!meta.CheckHavePermission(GameCommon.Const.AlliancePermissionEnum.UpdateJoinApply))
			{
				return 0;
			}
			if (!meta.ShowUnionApplyMemberRedPoint)
			{
				return 0;
			}
			return 1;
		}

		#endregion

		#region 联盟礼包

		[RedPointEvent(RedPointType.UnionGift)]
		private static int RedPointUnionGift()
		{
			// Union gift total, returned as a raw count of receivable gifts.
			var meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();;
			if (!meta.HaveUnion)
			{
				return 0;
			}
			return meta.TotalUnionCanReceiveGiftCount();
		}

		[RedPointEvent(RedPointType.UnionGift)]
		private static int RedPointUnionGift(UnionGiftType giftType)
		{
			var meta = G.Player.GetMeta<UnionMeta>();;
			if (!meta.HaveUnion)
			{
				return 0;
			}
			// The property pattern is false for a null window, so isActive is true only when the
			// alliance gift window exists and is active; the count depends on that state.
			bool isActive = UI.WndMgr.Get(typeof(UI.UIAllianceGift)) is
					{
						IsActive: true
					};
			return meta.GetUnionCanReceiveGiftCount(giftType, isActive);
		}

		[RedPointEvent(RedPointType.UnionGiftChest)] // 联盟礼包宝箱红点
		private static int RedPointUnionGiftChest()
		{
			// Gift chest badge: a GiftChestID above 0 shows it.
			var meta = G.Player.GetMeta<UnionMeta>();;
			if (!meta.HaveUnion)
			{
				return 0;
			}
			if (meta.GiftChestID <= 0)
			{
				return 0;
			}
			return 1;
		}
		#endregion

		#region 联盟援助

		[RedPointEvent(RedPointType.UnionHelp)]
		private static int RedPointUnionHelp()
		{
			// Union help badge, shown only in a union with ShowUnionHelpRedPoint set.
			var meta = G.Player.GetMeta<UnionMeta>();;
			if (!meta.HaveUnion)
			{
				return 0;
			}
			if (!meta.ShowUnionHelpRedPoint)
			{
				return 0;
			}
			return 1;
		}

		#endregion

		#region 联盟科技

		[RedPointEvent(RedPointType.UnionTechItem)]
		private static int RedPointUnionTechItem(int researchID)
		{
			// Union tech item: lit when the next level's exp is reached and the tech is not the
			// one being researched.
			Logic.UnionMeta meta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
			if (!meta.HaveUnion)
			{
				return 0;
			}
			// A tech at max level or missing from the union gives 0.
			if (meta.IsTechLevelMax(researchID))
			{
				return 0;
			}
			var technology = meta.GetUnionTechnology(researchID);
			if (technology == null)
			{
				return 0;
			}
			// The next level's config id is built from the current level plus one: level 3 looks
			// up the config for level 4.
			var unionResearchCfg = Cfg.CUnionResearchCfg.I(Utils.UnionUtils.GenTechID(researchID, technology.level + 1));
			if (unionResearchCfg == null)
			{
				return 0;
			}
			// Exp must reach the next level's MaxExp, and the union's current ResearchID must
			// differ from this tech.
			if (technology.exp >= unionResearchCfg.MaxExp && meta.ResearchID != researchID)
			{
				return 1;
			}
			return 0; // 应该是没领取
		}

		#endregion

		#region 邮件相关
		
		/// <summary>
		/// Counts mails in one box that are unread, or read with an attachment not yet taken; each
		/// mail counts once even when both hold.
		/// </summary>
		private static int RedPointMailByBoxID(int boxID)
		{
			int ret = 0;
			// A null box gives 0. With three mails, one unread, one read with an untaken
			// attachment and one read without attachment, the count is 2.
			var mails = GARBEZO.TgsHelper.Instance.GetMailBriefs(boxID);
			if (null != mails)
			{
				foreach (var item in mails.Values)
				{
					if (!item.IsRead() || (GameCommon.Mail.MailConst.HasAttachment(item.HasAttachment) && !item.IsGetAttachment()))
					{
						++ret;
					}
				}
			}
			return ret;
		}

		[RedPointEvent(RedPointType.MailPersonal)]
		public static int RedPointMailPersonal()
		{
			// Each mail handler passes a fixed box id to the helper and returns its count.
			return RedPointMailByBoxID(2);
		}

		[RedPointEvent(RedPointType.MailSent)]
		public static int RedPointMailSent()
		{
			return RedPointMailByBoxID(3);
		}

		[RedPointEvent(RedPointType.MailReport)]
		public static int RedPointMailReport()
		{
			return RedPointMailByBoxID(5);
		}

		[RedPointEvent(RedPointType.MailUnion)]
		public static int RedPointMailUnion()
		{
			return RedPointMailByBoxID(6);
		}

		[RedPointEvent(RedPointType.MailSystem)]
		public static int RedPointMailSystem()
		{
			// The system badge is the sum of two boxes, 4 and 10.
			return RedPointMailByBoxID(4) + RedPointMailByBoxID(10);
		}

		[RedPointEvent(RedPointType.MailWar)]
		public static int RedPointMailWar()
		{
			return RedPointMailByBoxID(7);
		}

		[RedPointEvent(RedPointType.MailShip)]
		public static int RedPointMailShip()
		{
			return RedPointMailByBoxID(9);
		}

		#endregion

		#region 情报系统

		[RedPointEvent(RedPointType.Intelligence)] // 现有的情报任务中有无可以领取的
		private static int RedPointIntelligence()
		{
			// Null-conditional: a missing IntelligenceMeta gives 0, otherwise the number of
			// receivable tasks.
			return G.Player.GetMeta<Logic.IntelligenceMeta>()?.CanReceiveTaskNum() ?? 0;
		}

		[RedPointEvent(RedPointType.Intelligence)] // 某个情报任务的奖励是否还可以领取
		private static int RedPointIntelligenceTask(long taskID)
		{
			// Single intelligence task: 1 when its reward can still be received.
			if (!Logic.G.Player.GetMeta<Logic.IntelligenceMeta>().CheckReceiveTaskReward(taskID))
			{
				return 0;
			}

			return 1;
		}

		[RedPointEvent(RedPointType.IntelligenceAutocompleteRewards)] // 情报自动补全任务是否存在
		private static int RedPointIntelligenceAutocompleteRewards()
		{
			var meta = Logic.G.Player.GetMeta<Logic.IntelligenceMeta>();
			// Autocomplete badge: lit while AutocompleteTaskCfgIDs holds at least one id.
			if (meta.AutocompleteTaskCfgIDs.Count <= 0)
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// 情报界面截取预警红点
		/// </summary>
		[RedPointEvent(RedPointType.Warning)]
		private static int RedPointWarning()
		{
			// Warning badge: the number of warning infos in SceneMeta, returned raw.
			return Logic.G.Player.GetMeta<Logic.SceneMeta>().WarningInfos.Count;
		}
		#endregion

		#region 商店相关

		[RedPointEvent(RedPointType.ShopItem)]
		private static int RedPointShopItem()
		{
			// Shop total: the count of new shop items.
			return G.Player.GetMeta<ShopMeta>().NewShopItemCount;
		}

		[RedPointEvent(RedPointType.ShopItem)]
		private static int RedPointShopItem(int shopType)
		{
			// New item count for one shop type.
			return G.Player.GetMeta<ShopMeta>().NewShopItemCountByType(shopType);
		}

		[RedPointEvent(RedPointType.ShopItem)]
		private static int RedPointShopItem(int shopType, int shopItemID)
		{
			// Single shop item: 1 when that item is still marked new.
			if(!G.Player.GetMeta<ShopMeta>().IsShopItemNew(shopType, shopItemID))
				return 0;
			return 1;
		}

		#endregion
		#region 军队
		[RedPointEvent(RedPointType.Troop)] // 空闲的驻扎队列
		private static int RedPointTroop()
		{
			// Free garrison queues are total minus occupied: 4 queues with 1 occupied gives 3. A
			// null TroopMeta gives 0.
			var troopMeta = Logic.G.Player.GetMeta<Logic.TroopMeta>();
			if (troopMeta != null)
			{
				return (int)(troopMeta.TroopQueueNum - troopMeta.TroopOccupiedCount);
			}

			return 0;
		}
		#endregion
		#region 联盟相关

		//联盟集结
		[RedPointEvent(RedPointType.UnionRally)]
		private static int RedPointUnionRally()
		{
			// Joinable rally count, 0 when the union meta is missing.
			return Logic.G.Player.GetMeta<Logic.UnionMeta>()?.CanJoinRallyCount ?? 0;
		}

		#endregion
		#region 盟友助战

		[RedPointEvent(RedPointType.Assistance)] // 盟友助战红点
		private static int RedPointAssistance()
		{
			// Assistance count from UnionMeta, returned raw.
			return G.Player.GetMeta<Logic.UnionMeta>().AssistanceCount;
		}

		#endregion

		#region 全球动态

		[RedPointEvent(RedPointType.WorldTrend)] // 获取全球动态的可领取状态
		private static int RedPointWorldTrend()
		{
			// World trend total, decided by WorldTrendMeta.
			if (!G.Player.GetMeta<WorldTrendMeta>().CheckCanShowRedPoint())
			{
				return 0;
			}

			return 1;
		}
		[RedPointEvent(RedPointType.WorldTrend)] //全球动态选项卡阶段状态
		private static int RedPointWorldTrend(int stageID)
		{
			// World trend for one stage id.
			if (!G.Player.GetMeta<WorldTrendMeta>().CheckCanShowRedPoint(stageID))
			{
				return 0;
			}
			return 1;
		}
		#endregion
		#region 全球动态--每日战报

		[RedPointEvent(RedPointType.DailyNews)] // 获取每日战报的可领取状态
		private static int RedPointDailyNews()
		{
			// Daily news badge, decided by DailyNewsMeta.
			if (!G.Player.GetMeta<DailyNewsMeta>().CheckCanShowRedPoint())
			{
				return 0;
			}

			return 1;
		}
		#endregion
		#region 被点赞相关红点
		[RedPointEvent(RedPointType.VisitedThumbsUp)] // 被点赞
		private static int RedPointVisitedThumbsUp()
		{
			// Visited thumbs-up badge: 1 when a visited reward can be received.
			if (!G.Player.GetMeta<ThumbsUpMeta>().CanReceiveVisitedReward())
			{
				return 0;
			}
			return 1;
		}
		#endregion

		#region VIP相关
		[RedPointEvent(RedPointType.Vip)] // vip每日免费登录奖励红点
		private static int RedPointVip()
		{
			// VIP: signing in or claiming the daily reward for the current level lights it.
			var vipMeta = G.Player.GetMeta<VipMeta>();
			if (vipMeta.CanSign() || vipMeta.CanClaimDailyReward(vipMeta.Level))
			{
				return 1;
			}

			return 0;
		}
		#endregion

		#region 黑市
		[RedPointEvent(RedPointType.BlackMarketBoxRound)] // 本轮活动剩余宝箱
		private static int RedPointBlackMarketBoxRound()
		{
			// Black market round box: 1 when round boxes remain.
			bool haveRoundTaskBox = Logic.G.Player.GetMeta<Logic.BlackMarketMeta>().CheckHaveRoundBoxCount();
			if (!haveRoundTaskBox)
			{
				return 0;
			}
			return 1;
		}

		[RedPointEvent(RedPointType.BlackMarketDay)] // 黑市每日任务  min>0
		private static int RedPointBlackMarketDay()
		{
			// Daily black market badge: 1 when any task is not finished.
			var haveAnyNotFinishedTask = G.Player.GetMeta<BlackMarketMeta>().CheckHaveAnyNotFinishedTask();
			if (!haveAnyNotFinishedTask)
			{
				return 0;
			}

			return 1;
		}

		[RedPointEvent(RedPointType.BlackMarketTaskReward)] //以下两个是有没有领取奖励的红点
		// 黑市周任务奖励 min>0
		private static int RedPointBlackMarketTaskReward()
		{
			var meta = G.Player.GetMeta<BlackMarketMeta>();
			// Weekly task reward or any other receivable reward lights the badge.
			if (!meta.CheckCanClaimWeekTaskReward()
					&& !meta.CheckHaveAnyCanReceiveReward())
			{
				return 0;
			}
			return 1;
		}

		[RedPointEvent(RedPointType.BlackMarketTimedRank)]
		private static int RedPointBlackMarketTimedRank()
		{
			// 没有排行榜 或者 排行榜时间已结束
			if (!Logic.G.Player.GetMeta<Logic.BlackMarketMeta>().IsTimedRankOpen())
			{
				return 0;
			}

			return 1;
		}
		#endregion

		#region 钓鱼
		[RedPointEvent(RedPointType.FishingReward)] // 钓鱼大赛奖励
		private static int RedPointFishingReward()
		{
			// 没有奖励可以领取
			if (!Logic.G.Player.GetMeta<Entity.Player.FishingMeta>().CheckCanReceiveReward())
			{
				return 0;
			}

			// 有奖励可以领取
			return 1;
		}

		[RedPointEvent(RedPointType.FishingWeapon)] // 钓鱼大赛鱼饵红点
		private static int RedPointFishingWeapon()
		{
			// 有可设置的鱼饵
			if (!Logic.G.Player.GetMeta<Entity.Player.FishingMeta>().CheckCanSetWeaponHero())
			{
				return 0;
			}

			return 1;
		}

		[RedPointEvent(RedPointType.FishingWeapon)] // 钓鱼大赛鱼饵红点
		private static int RedPointFishingWeapon(int weaponID)
		{
			// 有可设置的鱼饵
			if (!Logic.G.Player.GetMeta<Entity.Player.FishingMeta>().CheckCanSetWeaponHero(weaponID))
			{
				return 0;
			}

			return 1;
		}
		
		[RedPointEvent(RedPointType.FishingWeaponUpgrade)] // 钓鱼船武器升级红点
		private static int RedPointFishingWeaponUpgrade()
		{
			// Weapon upgrade badge from FishingMeta.RedPointUpgradeWeapon.
			var meta = Logic.G.Player.GetMeta<Entity.Player.FishingMeta>();
			// 有可升级武器
			if (!meta.RedPointUpgradeWeapon())
			{
				return 0;
			}

			return 1;
		}
		[RedPointEvent(RedPointType.FishingGoalReward)] // 钓鱼目标大师奖励红点
		private static int RedPointFishingGoalReward()
		{
			// 有奖励可以领取
			if (!Logic.G.Player.GetMeta<Entity.Player.FishingMeta>().CheckShowGoalRewardRed())
			{
				return 0;
			}
			return 1;
		}

		[RedPointEvent(RedPointType.FishingHeroReward)] // 钓鱼军团鱼饵红点
		private static int RedPointFishingHeroReward()
		{
			// 有奖励可以领取
			if (!Logic.G.Player.GetMeta<Entity.Player.FishingMeta>().CheckShowHeroRewardRed())
			{
				return 0;
			}
			return 1;
		}
		#endregion

		#region 待办事件
		// 总红点
		[RedPointEvent(RedPointType.ToDoList)]
		public static int RedPointToDoList()
		{
			// To-do total: building queue, soldier training, troop queue and tech are checked in
			// that order, and the first hit returns 1.
			var buildingMeta = Logic.G.Player.GetMeta<Logic.BuildingMeta>();
			// An idle building queue counts when some building is below max level and the queue is
			// not full.
			if (!buildingMeta.IsAllBuildingLevelMax() && !buildingMeta.IsUpgradeQueueFull())
			{
				return 1;
			}

			var soldierMeta = Logic.G.Player.GetMeta<Logic.SoldierMeta>();
			foreach (var soldierType in GameCommon.Const.SoldierConst.SoldierType.AllPlayerSoldierTypes)
			{
				// Only soldier types whose building is unlocked are considered; the building id
				// comes from the soldier type map, with the default when it is absent.
				var buildingID = Cfg.CBuilding.Instance.SoldierTypeToBuildingID.GetValueOrDefault(soldierType);
				if (buildingMeta.IsBuildingUnlocked(buildingID))
				{
					var soldierRecruitInfo = soldierMeta.GetSoldierRecruitInfo(soldierType);
					// Unlike the building handler, a null recruit info counts here, as does a
					// finished recruit.
					if (soldierRecruitInfo == null)
						return 1;

					if (soldierRecruitInfo.GetLeftTime() <= 0)
						return 1;
				}
			}

			var troopMeta = Logic.G.Player.GetMeta<Logic.TroopMeta>();
			// A free troop queue also lights the to-do badge.
			if (troopMeta.HaveFreeQueue)
			{
				return 1;
			}

			var techMeta = Logic.G.Player.GetMeta<Logic.TechMeta>();
			if (techMeta.CheckHaveRedPoint())
			{
				return 1;
			}
			return 0;
		}
		#endregion

		#region 联系客服
		[RedPointEvent(RedPointType.CustomerService)]//红点是否数大于0
		private static int RedPointCustomerService()
		{
			// Customer service: 1 while the unread message count is positive.
			var count = GARBEZO.TgsHelper.Instance.UnreadMessageCount;
			if (count <= 0)
			{
				return 0;
			}
			return 1;
		}

		#endregion

		//绑定设备
		[RedPointEvent(RedPointType.BindAccount)]
		private static int RedPointBindAccount()
		{
			// Bind account: lit until the BindAccount preference reads true.
			if (!GamePlayerPrefs.GetBool("BindAccount"))
			{
				return 1;
			}
			return 0;
		}

		//竞技场
		[RedPointEvent(RedPointType.ArenaChallenge)]
		private static int RedPointArenaChallenge()
		{
			var arenaMeta= Logic.G.Player.GetMeta<Logic.ArenaMeta>();

			// Arena: lit while today's challenges are below the daily limit; with a limit of 5, 4
			// used gives 1 and 5 used gives 0.
			if (arenaMeta.DailyChallengeCount >= Cfg.CConstCfg.Instance.ArenaDailyChallengeNum)
			{
				return 0;
			}
			return 1;
		}
		#region 回忆商店相关

		[RedPointEvent(RedPointType.Date)] // 回忆商店页签小红点 min > 0
		private static int RedPointDate(int activityID)
		{
			var meta = Logic.G.Player.GetMeta<Logic.DateMemoryMeta>();
			// Free date times are checked first; otherwise a claimable memory count above 0 lights
			// it.
			if (meta.GetFreeDateLeftTimes(activityID) > 0)
			{
				return 1; // 有次数
			}
			if (meta.GetCanClaimMemoryCount(activityID) <= 0)
			{
				return 0; // 没回忆升级中
			}
			return 1;
		}

		[RedPointEvent(RedPointType.Date)] // 回忆商店 min > 0
		private static int RedPointDate()
		{
			var meta = Logic.G.Player.GetMeta<Logic.DateMemoryMeta>();
			// Scans each date memory activity by cfgId with the same two checks, returning at the
			// first hit.
			var dateMemoryActivities = meta.GetDateMemoryActivities();
			foreach (var dateMemoryActivity  in dateMemoryActivities)
			{
				if (meta.GetFreeDateLeftTimes(dateMemoryActivity.cfgId) > 0)
				{
					return 1; // 有次数
				}
				if (meta.GetCanClaimMemoryCount(dateMemoryActivity.cfgId) > 0)
				{
					return 1; // 有
				}
			}
			return 0;
		}

		[RedPointEvent(RedPointType.DateMemory)] // 全部回忆红点
		private static int RedPointDateMemory()
		{
			var meta = Logic.G.Player.GetMeta<Logic.DateMemoryMeta>();
			// Any memory in the CanClaim state lights the total.
			foreach (var id in meta.EnumerateMemoryIDs())
			{
				if (meta.GetMemoryState(id) == DataModel.DateMemoryState.CanClaim)
				{
					return 1;
				}
			}
			return 0;
		}
		
		[RedPointEvent(RedPointType.DateMemory)] // 回忆红点
		private static int RedPointDateMemory(int memoryID)
		{
			var meta = Logic.G.Player.GetMeta<Logic.DateMemoryMeta>();
			// Single memory: 1 only in the CanClaim state.
			if (meta.GetMemoryState(memoryID) != DataModel.DateMemoryState.CanClaim)
			{
				return 0;
			}
			return 1;
		}
		
		[RedPointEvent(RedPointType.DateFreeDraw)] // 免费次数红点
		private static int RedPointDateFreeDraw(int activityID)
		{
			var meta = Logic.G.Player.GetMeta<Logic.DateMemoryMeta>();
			// Free draw: lit while free date times remain for the activity.
			if (meta.GetFreeDateLeftTimes(activityID) <= 0)
			{
				return 0;
			}
			return 1;
		}

		[RedPointEvent(RedPointType.MemoryUpgrade)] // 回忆升级 min > 0 || groupId
		private static int RedPointMemoryUpgrade()
		{
			// Memory upgrade total from CheckHaveUpgrade.
			var meta =  Logic.G.Player.GetMeta<Logic.DateMemoryMeta>();
			if (!meta.CheckHaveUpgrade())
			{
				return 0;
			}
			return 1;
		}
		
		[RedPointEvent(RedPointType.MemoryUpgrade)] // 回忆升级 min > 0 || groupId
		private static int RedPointMemoryUpgrade(int memoryID)
		{
			// Upgrade badge for one memory id.
			var meta =  Logic.G.Player.GetMeta<Logic.DateMemoryMeta>();
			if (!meta.CheckHaveUpgrade(memoryID))
			{
				return 0;
			}
			return 1;
		}

		[RedPointEvent(RedPointType.MemoryGroup)] // 回忆分组红点
		private static int RedPointMemoryGroup()
		{
			// Memory group badge from CheckCanShowMemoryGroupRedPoint.
			var meta =  Logic.G.Player.GetMeta<Logic.DateMemoryMeta>();
			if (!meta.CheckCanShowMemoryGroupRedPoint())
			{
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// The role preference key is built as upgrade_hint_ followed by the id, so memory 7 reads
		/// upgrade_hint_7; true is passed as the default, and a stored false hides the badge.
		/// </summary>
		[RedPointEvent(RedPointType.MemoryUpgradeLevel)] // 回忆升级红点
		private static int RedPointMemoryUpgradeLevel(int memoryID)
		{
			// 有红点需求的才会记录
			if (!GamePlayerPrefs.GetBoolByRole(string.Format("{0}_{1}", "upgrade_hint", memoryID), true))
			{
				return 0;
			}
			// With the hint on, the level upgrade must also be possible, checked with false as the
			// second argument.
			var meta = Logic.G.Player.GetMeta<Logic.DateMemoryMeta>();
			if (!meta.CheckCanUpgradeLevel(memoryID, false))
			{
				return 0;
			}
			return 1;
		}
		
		/// <summary>
		/// Star variant reads the same upgrade_hint key as the level handler, so clearing it hides
		/// both badges.
		/// </summary>
		[RedPointEvent(RedPointType.MemoryUpgradeStar)] // 回忆升级红点
		private static int RedPointMemoryUpgradeStar(int memoryID)
		{
			// 有红点需求的才会记录
			if (!GamePlayerPrefs.GetBoolByRole(string.Format("{0}_{1}", "upgrade_hint", memoryID), true))
			{
				return 0;
			}
			var meta = Logic.G.Player.GetMeta<Logic.DateMemoryMeta>();
			if (!meta.CheckCanUpgradeStar(memoryID, false))
			{
				return 0;
			}
			return 1;
		}
		#endregion

		#region 纪念卡片相关

		[RedPointEvent(RedPointType.MemorialNewCard)] // 新获得纪念卡片 min > 0
		private static int RedPointNewMemorialCard()
		{
			var meta =  Logic.G.Player.GetMeta<Logic.MemorialCardMeta>();
			// A card lights the total when its new_memorial_card_hint key is not stored false; the
			// default passed is true.
			foreach (var id in meta.GetAllUnLockMemorialCardIds())
			{
				// 有红点需求的才会记录
				if (GamePlayerPrefs.GetBoolByRole(string.Format("{0}_{1}", "new_memorial_card_hint", id), true))
				{
					return 1;
				}
			}
			return 0;
		}

		[RedPointEvent(RedPointType.MemorialCanUpgrade)] // 纪念升星 min > 0
		private static int RedPointMemorialCanUpgrade()
		{
			// Memorial upgrade total from CheckAnyMemorialCanUpgrade.
			var meta =  Logic.G.Player.GetMeta<Logic.MemorialCardMeta>();
			if (!meta.CheckAnyMemorialCanUpgrade())
			{
				return 0;
			}
			return 1;
		}
		
		[RedPointEvent(RedPointType.MemorialCanUpgrade)] // 某个纪念升星可以升级
		private static int RedPointMemorialCanUpgrade(int memorialCardID)
		{var meta =  Logic.G.Player.GetMeta<Logic.MemorialCardMeta>();
			// Upgrade badge for one memorial card.
			if (!meta.CheckMemorialCanUpgrade(memorialCardID))
			{
				return 0;
			}
			return 1;
		}
		#endregion

		#region 兵种强化相关

		[RedPointEvent(RedPointType.SoldierEnhance)]
		private static int RedPointSoldierEnhance()
		{
			// Soldier enhance badge from CheckCanEnhance.
			var enhanceMeta = Logic.G.Player.GetMeta<Entity.Player.SoldierEnhanceMeta>();
			if(!enhanceMeta.CheckCanEnhance())
			{
				return 0;
			}
			return 1;
		}

		#endregion

		#region 航线相关

		[RedPointEvent(RedPointType.Route)]
		private static int RedPointRoute()
		{
			// Route total from RouteMeta.
			var meta = G.Player.GetMeta<RouteMeta>();
			if (meta.CheckCanShowRedPoint())
			{
				return 1;
			}

			return 0;
		}

		[RedPointEvent(RedPointType.Route)]
		private static int RedPointRoute(int routeID)
		{
			// Route badge for one route id.
			var meta = G.Player.GetMeta<RouteMeta>();
			if (meta.CheckCanShowRedPoint(routeID))
			{
				return 1;
			}

			return 0;
		}

		#endregion

		#region 联盟助力

		[RedPointEvent(RedPointType.UnionFreeSpeedUp)]
		private static int RedPointUnionFreeSpeedUp()
		{
			// Free speed-up badge from CheckCanFreeSpeedUp.
			var unionMeta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
			if (unionMeta.CheckCanFreeSpeedUp())
			{
				return 1;
			}

			return 0;
		}

		#endregion

		#region 海盗相关
		[RedPointEvent(RedPointType.PirateRewardLevelReward)]
		private static int RedPointPirateRewardLevelReward()
		{
			// Pirate level reward badge from CanReceivePirateReward.
			if (!(G.Player.GetMeta<UnionMeta>().CanReceivePirateReward()))
			{
				return 0;
			}
			return 1;
		}

		[RedPointEvent(RedPointType.PirateRewardTaskReward)]
		private static int RedPointPirateRewardTaskReward()
		{
			// Pirate task reward badge from CanReceivePirateTaskReward.
			if (!(G.Player.GetMeta<UnionMeta>().CanReceivePirateTaskReward()))
			{
				return 0;
			}
			return 1;
		}

		[RedPointEvent(RedPointType.PirateOpen)]
		private static int RedPointPirateOpen()
		{
			// Pirate open: returns INTERRUPT_RED_POINT_RETURN or 0 and never 1. Time cycle 50003
			// must be open before the union checks run.
			var timeCycleMeta = G.Player.GetMeta<TimeCycleMeta>();
			if (!timeCycleMeta.IsTimeCycleOpen(50003, 0))
			{
				return INTERRUPT_RED_POINT_RETURN;
			}
			var meta = G.Player.GetMeta<UnionMeta>();
			// No union ship, missing building management permission or no start time each return
			// the interrupt value.
			if (meta.UnionShipId < 0)
			{
				return INTERRUPT_RED_POINT_RETURN;

			}
			if (!meta.CheckHavePermission(Const.AlliancePermissionEnum.UnionAuthorityBuildingManage))
			{
				return INTERRUPT_RED_POINT_RETURN;

			}
			if (meta.PirateStartTime <= 0)
			{
				return INTERRUPT_RED_POINT_RETURN;
			}
			// A pirate event that has started and is not finished gives 0; a finished one gives
			// the interrupt value.
			if (!meta.IsPirateFinish)
			{
				return 0;
			}
			return INTERRUPT_RED_POINT_RETURN;
		}
		#endregion

		#region 联盟仓库相关

		[RedPointEvent(RedPointType.UnionWarehouseDonate)]
		private static int RedPointUnionWarehouse()
		{
			// Warehouse donate: the interrupt value without a union, 0 otherwise, so it never
			// yields a positive badge.
			if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
			{
				return INTERRUPT_RED_POINT_RETURN;

			}
			return 0;
		}

		[RedPointEvent(RedPointType.UnionMpBoxReward)]
		private static int RedPointUnionMpBoxReward()
		{
			var meta = G.Player.GetMeta<UnionMeta>();;
			// MP box reward: interrupt value without a union, otherwise 1 when the reward can be
			// received; the out value is discarded.
			if (!meta.HaveUnion)
			{
				return INTERRUPT_RED_POINT_RETURN;
			}
			if (!meta.CheckCanReceiveUnionMpBoxReward(out _))
			{
				return 0;
			}
			return 1;
		}
		#endregion

		#region 复活

		[RedPointEvent(RedPointType.ActivityReviveRate)] 
		private static int RedPointActivityReviveRate(long activityId)
		{
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			// Revive rate badge for one activity.
			if (!activityMeta.CheckCanShowReviveRateRedPoint(activityId))
			{
				return 0;
			}
			return 1;
		}
		
		[RedPointEvent(RedPointType.ActivityReviveHelp)]
		private static int RedPointActivityReviveHelp(long activityId)
		{
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			// Revive help badge for one activity.
			if (!activityMeta.CheckCanShowReviveHelpRedPoint(activityId))
			{
				return 0;
			}
			return 1;
		}

		#endregion

		#region 公会战
		
		[RedPointEvent(RedPointType.ActivityGvGSign)]
		private static int RedPointActivityGvGSign(long activityId)
		{
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			// GvG sign-up badge for one activity.
			if (!activityMeta.CheckCanShowGvGSignRedPoint(activityId))
			{
				return 0;
			}
			return 1;
		}

		#endregion

		#region 宝石商店
		
		[RedPointEvent(RedPointType.GemsShop)]
		private static int RedPointGemsShop()
		{
			var shopMeta = G.Player.GetMeta<ShopMeta>();
			// Gems shop total: tries each shop id key of the config table and returns 1 at the
			// first shop with a badge.
			foreach (var (shopID, _) in Cfg.CShopGroupCfg.Instance.Configs)
			{
				if (shopMeta.CheckCanShowRedPoint(shopID))
					return 1;
			}
			return 0;
		}

		
		[RedPointEvent(RedPointType.GemsShop)]
		private static int RedPointGemsShop(int shopID)
		{
			var shopMeta = G.Player.GetMeta<ShopMeta>();
			// Gems shop badge for one shop id.
			if (!shopMeta.CheckCanShowRedPoint(shopID))
				return 0;
			return 1;
		}
		
		#endregion
		#region 英雄羁绊
		#region 图鉴
		
		[RedPointEvent(RedPointType.HeroStickerUnlock)] // 英雄图鉴解锁
		private static int RedPointHeroStickerUnlock()
		{
			var meta = G.Player.GetMeta<HeroStickerMeta>();
			// Sticker unlock total, scanned in SortIdList order and stopping at the first
			// unlockable sticker.
			foreach (var id in Cfg.CHeroStickers.Instance.SortIdList)
			{
				var ret = meta.CheckCanUnlockHeroSticker(id);
				if (ret)
				{
					return 1;
				}
			}
			return 0;
		}

		[RedPointEvent(RedPointType.HeroStickerUnlock)] // 英雄图鉴解锁
		private static int RedPointHeroStickerUnlock(int heroStickerId)
		{
			var meta = G.Player.GetMeta<HeroStickerMeta>();
			// Single sticker unlock check.
			var ret = meta.CheckCanUnlockHeroSticker(heroStickerId);
			if (!ret)
			{
				return 0;
			}
			return 1;
		}

		[RedPointEvent(RedPointType.HeroStickerHeroUnlock)] // 英雄图鉴解锁
		private static int RedPointHeroStickerHeroUnlock(int heroCfgId)
		{
			// The hero config id is mapped to a group id; a group with no sticker list gives 0,
			// otherwise any unlockable sticker in it gives 1.
			var heroGroupID = Hero.HeroUtils.GetHeroGroupIDByCfgID(heroCfgId);
			if (!Cfg.CHeroStickers.Instance.Hero2SortIdList.TryGetValue(heroGroupID, out var idList))
			{
				return 0;
			}
			var meta = G.Player.GetMeta<HeroStickerMeta>();
			foreach (var id in idList.Vals)
			{
				var ret = meta.CheckCanUnlockHeroSticker(id);
				if (ret)
				{
					return 1;
				}
			}
			return 0;
		}
		#endregion

		#region 图鉴点数
		[RedPointEvent(RedPointType.HeroStickerPoints)] // 英雄图鉴点数奖励
		private static int RedPointHeroStickerPoints()
		{
			var meta = G.Player.GetMeta<HeroStickerMeta>();
			// Sticker points: 1 at the first level in CLightPointsLevel whose reward can be
			// received.
			foreach (int levelInt32 in Cfg.CLightPointsLevel.Instance.SortIdList)
			{
				var ret = meta.CheckCanReceiveHeroStickerPointReward(levelInt32);
				if (ret)
				{
					return 1;
				}
			}
			return 0;
		}
		#endregion
		#endregion

		#region
		[RedPointEvent(RedPointType.ExpdTp)] // 是否显示免费TP红点
		private static int RedPointExpdTp()
		{
			var activityMeta = G.Player.GetMeta<ActivityMeta>();
			var meta = G.Player.GetMeta<ExpdMeta>();
			// An ExpdActivityID of 0 gives 0 before the create check runs.
			if (meta.ExpdActivityID == 0)
			{
				return 0;
			}
			// Free TP badge: CheckCanCreateExpdTp is called with false for the expedition
			// activity.
			if(!activityMeta.CheckCanCreateExpdTp(meta.ExpdActivityID,false))
			{
				return 0;
			}

			return 1;
		}
		#endregion

		#region 英雄相关

		[RedPointEvent(RedPointType.HeroFusion)]
		public static int RedPointHeroFusion()
		{
			// Fusion total: walks each hero list of TypeHeroesLookup and returns 1 at the first
			// config id that can be fused.
			var meta = G.Player.GetMeta<HeroMeta>();
			foreach (var heroDes in Cfg.CHero.Instance.TypeHeroesLookup)
			{
				foreach (var cfg in heroDes.Value.Vals)
				{
					if (meta.IsCanFusionHeroWithCfgID(cfg, false))
					{
						return 1;
					}
				}
			}
			return 0;
		}

		[RedPointEvent(RedPointType.HeroFusion)]
		public static int RedPointHeroFusion(int heroCfgID)
		{
			// Fusion badge for one hero config id.
			var meta = G.Player.GetMeta<HeroMeta>();
			if (!meta.IsCanFusionHeroWithCfgID(heroCfgID, false))
			{
				return 0;
			}
			return 1;
		}


		[RedPointEvent(RedPointType.HeroStar)]
		public static int RedPointHeroStar()
		{
			// Star total over owned heroes by id; the per-hero overload checks by config id
			// instead.
			var meta = G.Player.GetMeta<HeroMeta>();
			foreach (var id in meta.EnumerateHeroIDs())
			{
				if (meta.CheckHeroStarUp(id, false))
				{
					return 1;
				}
			}
			return 0;
		}

		[RedPointEvent(RedPointType.HeroStar)]
		private static int RedPointHeroStar(int heroCfgID)
		{
			// Star-up badge for one hero config id.
			var meta = G.Player.GetMeta<HeroMeta>();
			if (!meta.CheckHeroStarUpWithCfgID(heroCfgID, false))
			{
				return 0;
			}

			return 1;
		}

		[RedPointEvent(RedPointType.HeroSkill)]
		private static int RedPointHeroSkill()
		{
			// Skill total over owned heroes.
			var meta = G.Player.GetMeta<HeroMeta>();
			foreach (var id in meta.EnumerateHeroIDs())
			{
				if (meta.CheckHeroSkillUp(id, false))
				{
					return 1;
				}
			}

			return 0;
		}

		[RedPointEvent(RedPointType.HeroSkill)]
		private static int RedPointHeroSkill(int heroCfgID)
		{
			// Skill upgrade badge for one hero config id.
			var meta = G.Player.GetMeta<HeroMeta>();
			if (!meta.CheckHeroSkillUpWithCfgID(heroCfgID, false))
			{
				return 0; 
			}

			return 1;
		}


		[RedPointEvent(RedPointType.HeroUpgrade)]
		private static int RedPointHeroUpgrade()
		{
			// Upgrade total: a hero that can level up or break through lights it.
			var meta = G.Player.GetMeta<HeroMeta>();
			foreach (var id in meta.EnumerateHeroIDs())
			{
				if (meta.CheckHeroLevelUp(id, false) || meta.CheckHeroBreak(id, false))
				{
					return 1;
				}
			}

			return 0;
		}

		[RedPointEvent(RedPointType.HeroUpgrade)]
		private static int RedPointHeroUpgrade(int heroCfgID)
		{
			// Per config id, level-up or break-through either lights the badge.
			var meta = G.Player.GetMeta<HeroMeta>();
			if (!meta.CheckHeroLevelUpWithCfgID(heroCfgID, false) && !meta.CheckHeroBreakWithCfgID(heroCfgID, false))
			{
				return 0;
			}

			return 1;
		}

		[RedPointEvent(RedPointType.HeroTalentTrail)] //红点 是否强化相关的升级选项
		private static int RedPointHeroTalentTrail()
		{
			// Talent trail total: each owned hero is looked up by id and checked by its cfgID.
			var meta = G.Player.GetMeta<HeroMeta>();
			foreach (var id in meta.EnumerateHeroIDs())
			{
				var hero = meta.GetHeroWithID(id);
				if (meta.CheckCanShowHeroTalentTrailRedPoint(hero.cfgID))
				{
					return 1;
				}
			}

			return 0;
		}
		
		[RedPointEvent(RedPointType.HeroTalentTrail)] //红点 是否强化相关的升级选项
		private static int RedPointHeroTalentTrail(int heroCfgID)
		{
			// Talent trail badge for one hero config id.
			var meta = G.Player.GetMeta<HeroMeta>();
			if (!meta.CheckCanShowHeroTalentTrailRedPoint(heroCfgID))
			{
				return 0;
			}

			return 1;
		}

		/// <summary>
		/// 英雄界面是否有可以升级或突破的英雄
		/// </summary>
		[RedPointEvent(RedPointType.HeroUpgradeCharacter)]
		private static int RedPointHeroUpgradeCharacter()
		{
			// Hero screen upgrade badge from ReadPointHeroUpgrade.
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			if (!heroMeta.ReadPointHeroUpgrade())
			{
				return 0;
			}

			return 1;
		}
		
		[RedPointEvent(RedPointType.HeroUpgradeSkillCharacter)] //红点 界面是否有可以升级技能的英雄
		private static int RedPointHeroUpgradeSkillCharacter()
		{
			// Hero screen skill badge from RedPointHeroUpgradeSkill.
			var meta = G.Player.GetMeta<HeroMeta>();
			if (!meta.RedPointHeroUpgradeSkill())
			{
				return 0;
			}

			return 1;
		}
		
		
		[RedPointEvent(RedPointType.HeroCommonLevelUpgrade)] 
		private static int RedPointHeroCommonLevelUpgrade()
		{
			// Common level upgrade badge from RedPointCommonLevelUp.
			var meta = G.Player.GetMeta<HeroMeta>();
			if (!meta.RedPointCommonLevelUp())
			{
				return 0;
			}

			return 1;
		}
		
		
		

		[RedPointEvent(RedPointType.HeroGiftTotalFavorAndStory)] // 英雄礼物界面左边切页签的小红点-总好感度等级奖励和英雄故事
		public static int RedPointHeroGiftTotalFavorAndStory(int heroCfgID)
		{
			// HaveTotalFavorLevelReward is read without the hero id, so when it is set every hero
			// id gets 1; otherwise each story unlock level is tried.
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			// 总好感度未领取直接返回
			if (heroMeta.HaveTotalFavorLevelReward)
			{
				return 1;
			}
			//英雄故事未领取直接返回
			foreach (var id in Cfg.CConstCfg.Instance.HeroStoryUnlock)
			{
				var ret = heroMeta.CheckCanGainHeroStoryReward(heroCfgID, id);
				if (ret)
				{
					return 1;
				}
			}
			return 0;
		}
		
		[RedPointEvent(RedPointType.HeroGiftTotalFavor)] // 英雄礼物界面切页签的小红点-总好感度等级奖励
		public static int RedPointHeroGiftTotalFavor()
		{
			// Total favor level reward badge alone.
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			// 总好感度未领取直接返回
			if (!heroMeta.HaveTotalFavorLevelReward)
			{
				return 0;
			}
			return 1;
		}
		
		[RedPointEvent(RedPointType.HeroGiftFavor)] // 英雄礼物界面可领取好感度等级奖励
		public static int RedPointHeroGiftFavor(int heroCfgID)
		{
			var heroMeta = G.Player.GetMeta<HeroMeta>(); 
			// A hero not owned gives 0; otherwise the hero's own favor level reward flag decides.
			var hero = heroMeta.GetHeroWithCfgID(heroCfgID);
			if (hero == null)
			{
				return 0;
			}

			if (!hero.haveFavorLevelReward)
			{
				return 0;
			}
			return 1;
		}
		
		[RedPointEvent(RedPointType.HeroStory)] // 可领取的英雄故事小红点
		public static int RedPointHeroStory(int heroCfgID)
		{
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			// Story badge: only owned heroes are checked, and any story unlock level with a reward
			// to gain gives 1.
			if (heroMeta.GetHeroWithCfgID(heroCfgID) != null)
			{
				for (var i = 0; i < Cfg.CConstCfg.Instance.HeroStoryUnlock.Count; i++)
				{
					var level = Cfg.CConstCfg.Instance.HeroStoryUnlock[i];
					if (heroMeta.CheckCanGainHeroStoryReward(heroCfgID, level))
					{
						return 1;
					}
				}
				return 0;
			}
			return 0;
		}
		
		[RedPointEvent(RedPointType.HeroGift)] // 英雄界面礼物小红点
		public static int RedPointHeroGift(int heroCfgID)
		{
			// Hero gift badge: favor reward, total favor reward and story rewards give 1 in that
			// order before the gift count is considered.
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			var hero = heroMeta.GetHeroWithCfgID(heroCfgID);
			if (hero == null)
			{
				return 0;
			}

			if (hero.haveFavorLevelReward)
			{
				return 1;
			}
			if (heroMeta.HaveTotalFavorLevelReward)
			{
				return 1;
			}
			// 英雄故事可领取
			foreach (var level in Cfg.CConstCfg.Instance.HeroStoryUnlock)
			{
				if (heroMeta.CheckCanGainHeroStoryReward(heroCfgID, level))
				{
					return 1;
				}
			}
			// Below max favor the giftable count itself is returned: favor level 4 of 10 with 6
			// giftable items returns 6; at max favor it returns 0.
			var maxFavorLevel = Hero.HeroUtils.GetMaxFavorLevel(hero.cfgID);
			var canGiveGiftNum = heroMeta.GetAllHaveAndCanGiveGiftNumByHeroID(hero.id);
			if (hero.favorLevel < maxFavorLevel && canGiveGiftNum > 0)
			{
				return canGiveGiftNum;
			}
			
			return 0;
		}
		
		[RedPointEvent(RedPointType.HeroGiftGive)]
		public static int RedPointHeroGiftGive()
		{
			// Sums giftable items over owned heroes: heroes with 2, 0 and 5 give 7.
			var num = 0;
			var heroMeta = G.Player.GetMeta<HeroMeta>();;
			foreach (var id in heroMeta.EnumerateHeroIDs())
			{
				num += heroMeta.GetAllHaveAndCanGiveGiftNumByHeroID(id);
			}

			return num;
		}

		[RedPointEvent(RedPointType.HeroGiftGive)]
		public static int RedPointHeroGiftGive(int heroCfgID)
		{
			// Per hero config id, counted by config id rather than by hero id, after checking the
			// hero is owned.
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			if (heroMeta.GetHeroWithCfgID(heroCfgID) == null)
			{
				return 0;
			}

			return heroMeta.GetAllHaveAndCanGiveGiftNum(heroCfgID);
		}
		
		
		[RedPointEvent(RedPointType.HeroGiftCharacter)]
		public static int RedPointHeroGiftCharacter()
		{
			// Gift character badge from RedPointHeroGift.
			var heroMeta = G.Player.GetMeta<HeroMeta>();;
			if (!heroMeta.RedPointHeroGift())
			{
				return 0;
			}

			return 1;
		}
		
		[RedPointEvent(RedPointType.HeroGacha)] // 可以抽卡
		public static int RedPointGacha()
		{
			// Gacha total: a ticket or a free gacha lights it.
			var meta = G.Player.GetMeta<GachaMeta>();
			if (!meta.HaveGachaTicket() && !meta.HaveFreeGacha())
			{
				return 0;
			}

			return 1;
		}
		
		[RedPointEvent(RedPointType.HeroGacha)]
		public static int RedPointGacha(int gachaID)
		{
			// Per gacha id only the free gacha is checked, not tickets.
			var meta = G.Player.GetMeta<GachaMeta>();
			if (!meta.HaveFreeGacha(gachaID))
			{
				return 0;
			}

			return 1;
		}
		
		[RedPointEvent(RedPointType.HeroGachaCharacter)]
		public static int RedPointGachaCharacter()
		{
			// Gacha character badge: only tickets are checked.
			var meta = G.Player.GetMeta<GachaMeta>();
			if (!meta.HaveGachaTicket())
			{
				return 0;
			}

			return 1;
		}
		
		[RedPointEvent(RedPointType.FreeHeroSkillCount)] // 英雄可用技能点
		public static int RedPointFreeHeroSkillCount()
		{
			// Free skill point badge from RedPointFreeHeroSkill.
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			if (!heroMeta.RedPointFreeHeroSkill())
			{
				return 0;
			}
			return 1;
		}
		// 英雄装备红点数量
		[RedPointEvent(RedPointType.HeroEquip)]
		public static int RedPointHeroEquip()
		{
			// Equip total: runs the per-hero equip check for each owned hero's cfgID and stops at
			// the first hit.
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			foreach (var heroID in heroMeta.EnumerateHeroIDs())
			{
				var cfgId = heroMeta.GetHeroWithID(heroID).cfgID;
				var isHaveEquip = RedPointHeroEquip(cfgId);
				if (isHaveEquip > 0)
				{
					return 1;
				}
			}
			return 0;
		}

		[RedPointEvent(RedPointType.HeroEquip)]
		public static int RedPointHeroEquip(int heroCfgId)
		{
			// Per hero: each slot is checked with checkUpgrade true and checkFree false, so empty
			// slots never light this badge.
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			var hero = heroMeta.GetHeroWithCfgID(heroCfgId);
			if(hero== null)
			{
				return 0;
			}
			foreach (var partId in Cfg.CHeroEquipSlot.Instance.IDs)
			{
				var isHaveUpgradeOrFreeEquip = CheckHeroPartUnit(hero.id, partId, true, false);
				if (isHaveUpgradeOrFreeEquip > 0)
				{
					return 1;
				}
			}

			return 0;
		}

		/// <summary>
		/// Shared slot check: an equipped slot looks for an upgrade (when checkUpgrade) or an
		/// enchant; an empty slot, when checkFree, needs an unlocked slot and a free equip for the
		/// hero's soldier type.
		/// </summary>
		private static int CheckHeroPartUnit(long heroId, int partId, bool checkUpgrade = false, bool checkFree = true)
		{
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			var hero = heroMeta.GetHeroWithID(heroId);
			if (hero == null)
			{
				return 0;
			}

			var basicMeta = G.Player.GetMeta<BasicMeta>();
			var playerLevel = basicMeta.Level;
			// An equipped slot returns from inside this branch and never reaches the free-equip
			// checks below.
			if (hero.equips.TryGetValue(partId, out var equipId))
			{
				if (checkUpgrade && RedPointHeroEquipUpgrade(equipId) > 0)
				{
					return 1;
				}

				if (RedPointHeroEquipEnchant(equipId) > 0)
				{
					return 1;
				}

				return 0;
			}

			if (!checkFree)
			{
				return 0;
			}

			var heroEquipSlotCfg = Cfg.CHeroEquipSlot.I(partId);
			if (heroEquipSlotCfg == null)
			{
				return 0;
			}

			// Player level below the slot's UnlockCondition hides the slot: level 20 against a
			// condition of 25 gives 0.
			if (playerLevel < heroEquipSlotCfg.UnlockCondition)
			{
				return 0;
			}

			if (!heroMeta.HaveFreeEquip(hero.SoldierType, partId))
			{
				return 0;
			}
			return 1;
		}
		
		// 英雄装备红点部位
		[RedPointEvent(RedPointType.HeroEquipPart)]
		public static int RedPointHeroEquipPart(int heroCfgId)
		{
			// Part total for one hero: any slot lit by the two-argument overload gives 1.
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			if (heroMeta.GetHeroWithCfgID(heroCfgId) == null)
			{
				return 0;
			}

			foreach (var partId in Cfg.CHeroEquipSlot.Instance.IDs)
			{
				var isHaveUpgradeOrFreeEquip = RedPointHeroEquipPart(heroCfgId, partId);
				if (isHaveUpgradeOrFreeEquip > 0)
				{
					return 1;
				}
			}
			return 0;
		}
		
		[RedPointEvent(RedPointType.HeroEquipPart)]
		public static int RedPointHeroEquipPart(int heroCfgId, int partId)
		{
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			var hero = heroMeta.GetHeroWithCfgID(heroCfgId);
			if (hero == null)
			{
				return 0;
			}

			// Called with checkUpgrade true and checkFree left at its default true, so empty
			// unlocked slots with a free equip count here, unlike the equip total.
			return CheckHeroPartUnit(hero.id, partId, true);
		}

		//红点 是否装备品级升级
		[RedPointEvent(RedPointType.HeroEquipUpgrade)]
		private static int RedPointHeroEquipUpgrade(long equipId)
		{
			// Normal upgrade: the equip must exist, allow normal upgrade and not be at max level.
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			var equip = heroMeta.GetEquipData(equipId);
			if (equip == null)
			{
				return 0;
			}

			if (!Hero.HeroUtils.HeroEquipCanNormalUpgrade(equip.cfgId))
			{
				return 0;
			}

			if (equip.IsMaxLevel())
			{
				return 0;
			}

			// The next level's config comes from the equip cfgId and normalLevel + 1; a missing
			// config gives 0.
			var effectCfgId = Hero.HeroUtils.GetEquipUpCfgId(equip.cfgId, equip.normalLevel + 1);
			var heroEquipEffectCfg = Cfg.CHeroEquipLevel.I(effectCfgId);
			if (heroEquipEffectCfg == null)
			{
				return 0;
			}

			var storageMeta = G.Player.GetMeta<StorageMeta>();
			// Every cost item must be enough: costs of 5 A and 2 B with 5 A and 1 B held give 0.
			foreach (var (costItemId, costItemNum) in heroEquipEffectCfg.CostItems)
			{
				if (!storageMeta.CheckItemEnough(costItemId, costItemNum))
				{
					return 0;
				}
			}

			return 1;
		}

		//红点 是否有可升级的词条
		[RedPointEvent(RedPointType.HeroEquipEnchant)]
		private static int RedPointHeroEquipEnchant(long equipId)
		{
			// Enchant badge is the int from HeroMeta.RedPointEnchant, passed through.
			return G.Player.GetMeta<HeroMeta>().RedPointEnchant(equipId);
		}

		// 技能交换红点
		[RedPointEvent(RedPointType.HeroSkillReciprocalTreaty)]
		private static int HeroSkillReciprocalTreaty()
		{
			var heroMeta = G.Player.GetMeta<HeroMeta>();
			// Skill trade badge: 1 when the player's own receivable trade count is positive.
			var num = heroMeta.GetCanReceivedAddSkillTradeResNums(G.PlayerID);
			if (num <= 0)
			{
				return 0;
			}
			return 1;
		}
		#endregion

		#region 军舰相关

		[RedPointEvent(RedPointType.ShipUpgradeView)]
		public static int RedPointShipUpgradeView()
		{
			var shipMeta = G.Player.GetMeta<ShipMeta>();

			// Ship upgrade view badge: 1 when any ship can upgrade.
			if (shipMeta.AnyShipCanUpgrade())
			{
				return 1;
			}
			return 0;
		}
		
		[RedPointEvent(RedPointType.ShipEquipItemView)]
		public static int RedPointShipEquipItemView()
		{
			// Reduces the equip item check to a flag for the view badge.
			if (RedPointShipEquipItem() > 0)
				return 1;
			return 0;
		}
		
		[RedPointEvent(RedPointType.ShipUpgrade)]
		private static int RedPointShipUpgrade(int shipID)
		{
			// Upgrade badge for one ship.
			var meta = G.Player.GetMeta<ShipMeta>();
			if (!meta.ShipCanUpgrade(shipID))
			{
				return 0;
			}

			return 1;
		}
		
		[RedPointEvent(RedPointType.Ship)]
		public static int RedPointShip(int shipID)
		{
			// Ship badge: upgrade first, then equipping, then star level when
			// ShipPartsModification is unlocked.
			var meta = G.Player.GetMeta<ShipMeta>();
			if (meta.ShipCanUpgrade(shipID))
			{
				return 1;
			}

			// An equippable ship without a free equip returns 0 here and skips the star level
			// check below.
			if (meta.ShipCanEquip(shipID))
			{
				if (!meta.HaveFreeEquip())
				{
					return 0;
				}
				return 1;
			}

			if (UI.UIHelper.IsUnlock(FunctionType.ShipPartsModification)
					&& RedPointShipStarLevelUpgrade(shipID) > 0)
			{
				return 1;
			}
			return 0;
		}
		
		[RedPointEvent(RedPointType.ShipPart)]
		private static int RedPointShipPart(int shipId, int shipPartId)
		{
			// Ship part: a locked part gives 0.
			var meta = G.Player.GetMeta<ShipMeta>();
			if (!meta.IsShipPartUnlock(shipId, shipPartId))
			{
				return 0;
			}

			var equip = meta.GetShipPartEquipData(shipId, shipPartId);
			// Null equip data or an equipId of 0 or less counts as an empty part; a filled part
			// gives 0.
			if (equip is
				{
					equipId: > 0
				})
			{
				return 0;
			}

			// An empty unlocked part lights only when a free equip exists.
			if (!meta.HaveFreeEquip())
			{
				return 0;
			}
			return 1;
		}

		[RedPointEvent(RedPointType.ShipEquip)]
		private static int RedPointShipEquip(long equipId)
		{
			// Null-conditional chain: a missing player, ShipMeta or equip gives 0; otherwise the
			// equip's isNew flag decides.
			var equip = G.Player?.GetMeta<ShipMeta>()?.GetShipEquip(equipId);
			if (equip == null)
			{
				return 0;
			}

			if (!equip.isNew)
			{
				return 0;
			}

			return 1;
		}

		[RedPointEvent(RedPointType.ShipWarehouseTab)]
		private static int RedPointShipWarehouseTab(int quality)
		{
			// Warehouse tab: the meta's tab check wins; otherwise it falls back to whether box
			// items of that quality are held.
			if (!G.Player.GetMeta<ShipMeta>().CheckCanShowRedPointTab(quality))
			{
				return RedPointShipEquipItemTab(quality);
			}
			return 1;
		}
		
		[RedPointEvent(RedPointType.ShipEquipItem)]
		private static int RedPointShipEquipItem(int itemCfgId)
		{
			var storageMeta = G.Player.GetMeta<StorageMeta>();
			// The item count is cast to int and returned as the badge count.
			return (int) storageMeta.GetItemNum(itemCfgId);
		}
		
		[RedPointEvent(RedPointType.ShipEquipItem)]
		private static int RedPointShipEquipItem()
		{
			var storageMeta = Logic.G.Player.GetMeta<Logic.StorageMeta>();
			int ret = 0;
			// Quality 0 is passed for the all-box check; ret is captured by the lambda and set to
			// 1 at the first held item, for which the lambda returns true.
			Utils.ShipUtils.ForeachShipBoxItemIDs(0, id =>
			{
				if (storageMeta.GetItemNum(id) > 0)
				{
					ret = 1;
					return true;
				}
				return false;
			});
			return ret;
		}

		[RedPointEvent(RedPointType.ShipEquipItemTab)]
		private static int RedPointShipEquipItemTab(int quality)
		{
			var storageMeta = Logic.G.Player.GetMeta<Logic.StorageMeta>();
			int ret = 0;
			// Same capture pattern as the all-box check, limited to the given quality.
			Utils.ShipUtils.ForeachShipBoxItemIDs(quality, id =>
			{
				if (storageMeta.GetItemNum(id) > 0)
				{
					ret = 1;
					return true;
				}
				return false;
			});
			return ret;
		}

		[RedPointEvent(RedPointType.ShipCollect)] // 战舰组件收集是否有可以领取的奖励
		private static int RedPointShipCollect()
		{
			var shipMeta = G.Player.GetMeta<ShipMeta>();;
			var equipCollectScore = shipMeta.EquipCollectScore;
			// Scans reward configs after the position of CollectRewardReceivedIndex in AllIDs:
			// with the received id at position 1, the scan starts at position 2.
			for (int index = Game.Extensions.ListEx.IndexOf(Cfg.CShipEquipCollect.Instance.AllIDs, shipMeta.CollectRewardReceivedIndex) + 1;
					index < Cfg.CShipEquipCollect.Instance.AllIDs.Count; index++)
			{
				var cfgID = Cfg.CShipEquipCollect.Instance.AllIDs[index];
				// Any later reward whose Ponits the collect score reaches lights the badge.
				if (equipCollectScore >= Cfg.CShipEquipCollect.I(cfgID).Ponits)
				{
					return 1;
				}
			}
			return 0;
		}

		[RedPointEvent(RedPointType.ShipEquipTask)]
		private static int RedPointShipEquipTask()
		{
			// Chapter tasks, then branch tasks, then star tasks; star tasks count only when
			// ShipPartsModification is unlocked.
			var shipMeta = G.Player.GetMeta<ShipMeta>();
			if (shipMeta.RedPointChapterTask((int) ShipEquipTaskType.Chapter) > 0)
				return 1;
			if (shipMeta.RedPointChapterTask((int) ShipEquipTaskType.Branch) > 0)
				return 1;
			if (!UI.UIHelper.IsUnlock(FunctionType.ShipPartsModification))
				return 0;
			return RedPointShipStarTask();
		}
		
		[RedPointEvent(RedPointType.ShipEquipTask)]
		private static int RedPointShipEquipTask(int taskType)
		{
			var shipMeta = G.Player.GetMeta<ShipMeta>();
			// Per task type: the meta's chapter task result is returned as it is.
			return shipMeta.RedPointChapterTask(taskType);
		}

		[RedPointEvent(RedPointType.CityTroopEdit)]//检查是否编辑过驻扎军队
		private static int RedPointCityTroopEdit()
		{
			// Template -1 missing, or a missing TroopMeta, gives the interrupt value; otherwise 0,
			// so this never yields a positive badge.
			var troopMeta = G.Player.GetMeta<TroopMeta>();
			var data = troopMeta?.GetTroopTemplateData(-1);
			if (data == null)
				return INTERRUPT_RED_POINT_RETURN;
			return 0;
		}

		[RedPointEvent(RedPointType.ShipStarTask)] // 战舰星级任务
		private static int RedPointShipStarTask()
		{
			// Star task badge from ShipStarTaskCanReceive.
			var shipMeta = G.Player.GetMeta<ShipMeta>();
			if (!shipMeta.ShipStarTaskCanReceive())
				return 0;
			return 1;
		}
		
		[RedPointEvent(RedPointType.ShipStarLevelUpgrade)]
		private static int RedPointShipStarLevelUpgrade()
		{
			var shipMeta = G.Player.GetMeta<ShipMeta>();
			// Star level total: runs the per-ship overload for each ship in ForeachShipData.
			foreach (var shipData in shipMeta.ForeachShipData)
			{
				if (RedPointShipStarLevelUpgrade(shipData.ID) > 0)
				{
					return 1;
				}
			}

			return 0;
		}
		
		[RedPointEvent(RedPointType.ShipStarLevelUpgrade)]
		private static int RedPointShipStarLevelUpgrade(int shipId)
		{
			// Per ship: Any stops at the first assembly part whose level can rise.
			if (Cfg.CShipPartsInfo.Instance.AllIDs.Any(id =>
			{
				return RedPointShipStarLevelUpgrade(shipId, id) > 0;
			}))
			{
				return 1;
			}
			return 0;
		}
		
		[RedPointEvent(RedPointType.ShipStarLevelUpgrade)]
		private static int RedPointShipStarLevelUpgrade(int shipId, int assemblyPartID)
		{
			// Single part: 1 when ShipCanAssemblyLevelUp passes.
			var meta = G.Player.GetMeta<ShipMeta>();
			if (!meta.ShipCanAssemblyLevelUp(shipId, assemblyPartID))
			{
				return 0;
			}

			return 1;
		}

		[RedPointEvent(RedPointType.ShipSkillUpgrade)]
		private static int RedPointShipSkillUpgrade()
		{
			// Skill total: Any stops at the first skill config id that can be upgraded.
			if (Cfg.CShipSkill.Instance.Configs.Keys.Any(id =>
			{
				return RedPointShipSkillUpgrade(id) > 0;
			}))
			{
				return 1;
			}
			return 0;
		}
		
		[RedPointEvent(RedPointType.ShipSkillUpgrade)]
		private static int RedPointShipSkillUpgrade(int skillID)
		{
			// Single skill: 1 when ShipCanAssemblySkillUpgrade passes.
			var meta = G.Player.GetMeta<ShipMeta>();
			if (!meta.ShipCanAssemblySkillUpgrade(skillID))
			{
				return 0;
			}

			return 1;
		}

		#endregion
	}
}
