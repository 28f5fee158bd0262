/*
 * Client-side union state, split into several areas. Membership checks, red-point clearing and
 * requests such as one-key joining and opening recruitment. Expedition teleport info, gift and
 * chest rewards, and help requests. Request methods validate against the cached state, return an
 * ErrorCode and send a game message. The matching [MsgHandler] acks and notifications write
 * results back into mPlayerGiftInfos, UnionCanReceiveCounts, mChestInfo, mExpdInfo and Data.
 * Nearly every state change fires an EventMgr event, often RefreshRedPoint, so UI and red points
 * re-read these getters afterwards. UpdateUnionInfo is where joining, switching or leaving a union
 * resets the per-union caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using DataModel;
using ClientText;
using Framework;
using GameCommon;
using GameCommon.Const;
using GameEvent;
using Network;
using UnityEngine;
using Utils;

namespace Logic
{
	sealed public partial class UnionMeta : PlayerMetaBase<UnionData>
	{
		/// <summary>
		/// Checks locally that the player is in a union and holds at least
		/// CConstCfg.UnionOpenRecruitGems of item 1002 before sending the request. Either failing
		/// check returns its error code and sends nothing.
		/// </summary>
		public ErrorCode UnionOpenRecruit()
		{
			if (!HaveUnion)
			{
				return ErrCode.ErrCodePlayerHasNotJoinedUnion;
			}
			ErrorCode _errorCode = GetMeta<StorageMeta>().CheckItemEnough(1002, GameCommon.Cfg.CConstCfg.Instance.UnionOpenRecruitGems);
			if (_errorCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return _errorCode;
			}
			UnionOpenRecruitReq _req = new UnionOpenRecruitReq();
			this.SendGameMsg(_req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// Builds a random flag with a shading and a pattern, each drawn uniformly from the lengths
		/// of the display-key arrays. Background and pattern colour stay at index 0. Range(int,
		/// int) excludes its upper bound, so with 5 shading keys the result is 0 to 4.
		/// </summary>
		public UnionFlagInfo RandomUnionFlagDisplayInfo()
		{
			UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
			int _shadingID = UnityEngine.Random.Range(0, ClientTextConst.UnionFlagBgDisplayKey.Length);
			int _bgID = 0;
			int _patternID = UnityEngine.Random.Range(0, ClientTextConst.UnionFlagDisplayKey.Length);
			int _patternColorID = 0;
			return new UnionFlagInfo
			{
				Shading = _shadingID,
				Background = _bgID,
				Pattern = _patternID,
				PatternColor = _patternColorID
			};
		}

		public bool IsChangeUnionFlag(int unionFlag)
		{
			return unionFlag != this.UnionFlag;
		}
		
		public bool IsChangeUnionNationFlag(int nationFlag)
		{
			return nationFlag != this.UnionNationFlag;
		}

		public bool IsInvitedPlayer(long playerID)
		{
			// Yields false when there is no cached union info; otherwise true if any pending
			// invite matches playerID.
			return this.UnionInfo?.invites.Exists(invite => invite.playerID == playerID) ?? false;
		}

		public void ReadGuildRedPoint()
		{
			this.mShowUnionApplyGuildRedPoint = false;
			EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.UnionApplyGuild);
			this.mShowUnionInviteGuildRedPoint = false;
			EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.UnionInviteGuild);
		}

		public void ReadMemberRedPoint()
		{
			this.mShowUnionApplyMemberRedPoint = false;
			EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.UnionApplyMember);
		}

		public void ReadApplyRedPoint()
		{
			// Removes only key 1 from mShowRedTips; key 0 is the one ShowUnionHelpRedPoint tests.
			mShowRedTips.Remove(1);
			EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.UnionApply);
		}

		public void JoinUnionOneKey()
		{
			JoinUnionOnKeyReq req = new JoinUnionOnKeyReq();
			this.SendGameMsg(req);
		}
		
		public void ReadInviteRedPoint()
		{
			this.mShowUnionInviteRedPoint = false;
			EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.UnionInvite);
		}

		public void ReadImpeachRedPoint()
		{
			this.mIsReadImpeachRedPoint = true;
			EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.UnionImpeach);
		}

		public bool CheckCanFreeSpeedUp()
		{
			// Paired with UseFreeSpeedUpCount, which decrements this count without checking it
			// first.
			return Data.freeSpeedUpCount > 0;
		}

		private void OnClearKvkSeasonData(long activityID, int seasonCfgID)
		{
			this.mExpdInfo = null;
		}
		
		/// <summary>
		/// Handles joining, switching and leaving a union. If the union ID changes, per-union
		/// counters and gift data are reset before the new info is stored. HandleUnionTagInfo runs
		/// after UnionID is assigned so the player tag is built from the new ID. A null info then
		/// clears every union cache and fires the exit events. A non-null info registers the union
		/// with SocialMeta and broadcasts the update.
		/// </summary>
		private void UpdateUnionInfo(UnionInfo info)
		{
			// A null info maps to ID 0, so leaving a union also counts as an ID change whenever
			// the player had one.
			var _unionID = info?.ID ?? 0;
			if (_unionID != UnionID)
			{
				UnionID = _unionID;
				UpdateCanRallyCount(0);
				UpdateGiftCanReceiveCounts(null);
				UpdateUnionPlayerGiftChestInfo(null);
				UpdateAssistanceCount(0);
				UpdateTodayMaxPriceRate(0);
				HandleUnionTagInfo();
			}
			// Stored before the branch so listeners of OnExitUnion or OnUpdateUnionInfo read the
			// new value.
			this.mUnionInfo = info;
			
			if (info == null)
			{
				Data.unionInfo = null;
				ClearUnionShipInfo();
				TotalTechScore = 0;
				mShowRedTips.Clear();
				mSpecialEffectTechLevels.Clear();
				UpdateCanRallyCount(0);
				ClearSoldierInfo();
				UpdateGiftCanReceiveCounts(null);
				UpdateSignUpWonderIds(null);
				UpdateUnionPlayerGiftChestInfo(null);
				UpdateUnionRes(null);
				GetMeta<WorldTrendMeta>().UpdateUnionWorldTrendStageData(null);
				mUnionOtherPlayerHelpInfos.Clear();
				UpdateAssistanceCount(0);
				UpdateTodayMaxPriceRate(0);
				UpdateUnionTrap(false, 0, 0, 0, 0);
				
				EventMgr.I.FireEvent(TEventType.OnExitUnion);
				EventMgr.I.FireEvent(TEventType.OnPlayerUnionClassChanged);

				GetMeta<SocialMeta>().ExitUnion();
				ClearRallyInviteData();
				UpdateMapMarkDatas(null);
				ClearUnionExpdInfo();
				UpdateUnionGvGStarCount(0);
				UpdateUnionSkillInfo(null, null);
			}
			else
			{
				GetMeta<SocialMeta>().JoinUnion(info.ID);
				EventMgr.I.FireEvent(TEventType.OnUpdateUnionInfo, info);
			}
		}

		/// <summary>
		/// With containAll the incoming dictionary replaces the member map. Otherwise entries are
		/// merged by player ID, overwriting existing ones and adding new ones. num is then
		/// recomputed from the map. Example: 30 members and a partial update with one changed and
		/// one new player gives num 31.
		/// </summary>
		private void UpdateUnionMembersInfo(Dictionary<long, UnionPlayer> members, bool containAll = true)
		{
			if (mUnionInfo == null) return;

			if (containAll)
			{
				mUnionInfo.members = members;
			}
			else
			{
				foreach (var kv in members)
				{
					mUnionInfo.members[kv.Key] = kv.Value;
				}
			}

			mUnionInfo.num = mUnionInfo.members.Count;
		}

		private void UpdateUnionImpeachInfo(ImpeachInfo impeachInfo)
		{
			Data.impeachInfo = impeachInfo;
			EventMgr.I.FireEvent(TEventType.UpdateUnionImpeachInfo);
		}

		/// <summary>
		/// Replaces the whole apply list with the pulled one rather than merging; does nothing when
		/// not in a union.
		/// </summary>
		private void UpdateUnionAppliesInfo(List<UnionPlayer> applies)
		{
			if (mUnionInfo == null) return;
			mUnionInfo.applies.Clear();
			mUnionInfo.applies.AddRange(applies);
			EventMgr.I.FireEvent(TEventType.OnPullUnionApplies, applies);
		}

		private void UpdateUnionInvitesInfo(List<UnionPlayer> invites)
		{
			if (mUnionInfo == null) return;
			mUnionInfo.invites.Clear();
			mUnionInfo.invites.AddRange(invites);
			EventMgr.I.FireEvent(TEventType.OnPullUnionInvites, invites);
		}

		private void RemoveUnionApplyInfo(long applyID)
		{
			if (mUnionInfo == null) return;
			mUnionInfo.applies.RemoveAll(apply => apply.playerID == applyID);
			EventMgr.I.FireEvent(TEventType.OnRemoveUnionApply, applyID);
		}

		private void UpdateUnionInfoManifesto(string manifesto)
		{
			if (mUnionInfo == null) return;
			mUnionInfo.manifesto = manifesto;
			EventMgr.I.FireEvent(TEventType.OnUpdateUnionInfo, mUnionInfo);
		}

		private void UpdateUnionInfoJoinCondition(bool needApply)
		{
			if (mUnionInfo == null) return;
			mUnionInfo.needApply = needApply;
			EventMgr.I.FireEvent(TEventType.OnUpdateUnionInfo, mUnionInfo);
		}

		private void UpdateUnionInfoLimitLv(int level)
		{
			if (mUnionInfo == null) return;
			mUnionInfo.limitLv = level;
			EventMgr.I.FireEvent(TEventType.OnUpdateUnionInfo, mUnionInfo);
		}

		private void ClearInviteUnion()
		{
			InviteUnionInfos.Clear();
			EventMgr.I.FireEvent(TEventType.OnUpdatePlayerInviteUnion);
			EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.UnionInvite);
		}

		/// <summary>
		/// Keeps exactly one "union&lt;ID&gt;" player tag in sync with the current union, for
		/// example "union42". It returns early when the tag is unchanged and removes the old tag
		/// before adding the new one. When the player has no union the tag becomes empty and
		/// nothing is added.
		/// </summary>
		private void HandleUnionTagInfo()
		{
			var _unionTag = this.HaveUnion ? $"union{this.UnionID}" : string.Empty;
			if (_unionTag == this.mUnionTag)
			{
				return;
			}

			if (!string.IsNullOrEmpty(this.mUnionTag))
			{
				Player.RemoveTags(new List<string>{ this.mUnionTag });
			}
			
			this.mUnionTag = _unionTag;

			if (string.IsNullOrEmpty(this.mUnionTag))
			{
				return;
			}
			
			Player.AddTags(new List<string>{ this.mUnionTag });
		}

		private void UseFreeSpeedUpCount()
		{
			Data.freeSpeedUpCount--;
			EventMgr.I.FireEvent(TEventType.UnionFreeSpeedUpCountChanged);
			Red.RedPointManager.Instance.Refresh(Red.RedPointType.UnionFreeSpeedUp);
		}

		private void UpdateUnionGvGStarCount(int count)
		{
			this.GvGStarCount = count;
		}
		
		/// <summary>
		/// Expedition getters fall back to 0, null (for the wonder IDs) or Vector3.zero whenever
		/// the cached info or its teleport part is missing.
		/// </summary>
		public long ExpdTpUnitID => mExpdInfo?.expdTpInfo?.expdTpUnitID ?? 0;
		public long ExpdTpRemoveTime => mExpdInfo?.expdTpInfo?.expdTpRemoveTime ?? 0;
		public IReadOnlyCollection<int> OccupyKvkWonderIDs => mExpdInfo?.occupyKvkWonderIDs;
		public Vector3 ExpdTpPos => mExpdInfo?.expdTpInfo == null ? Vector3.zero : mExpdInfo.expdTpInfo?.expdCoord?.Pos3 ?? Vector3.zero;

		private void UpdateUnionExpdInfo(UnionExpdInfo expdInfo)
		{
			this.mExpdInfo = expdInfo;
			Event.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ExpdTp);
		}

		private void ClearUnionExpdInfo()
		{
			this.mExpdInfo = null;
			Event.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ExpdTp);
		}
		
		[MsgHandler(MsgScopeType.Master)]
		void OnUpdateUnionExpdTpInfoNtf(UpdateUnionExpdTpInfoNtf ntf)
		{
			// Creates the container on demand so teleport info can arrive before any full
			// expedition info; only the teleport part is replaced.
			mExpdInfo ??= new UnionExpdInfo();
			mExpdInfo.expdTpInfo = ntf.expdTpInfo;
			Event.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ExpdTp);
		}
		
		[MsgHandler(MsgScopeType.Master)]
		void OnUpdateUnionOccupyKvkWonderIDsNtf(UpdateUnionOccupyKvkWonderIDsNtf ntf)
		{
			// Replaces the occupied wonder ID list in place; unlike the teleport handler it fires
			// no red-point refresh.
			mExpdInfo ??= new UnionExpdInfo();
			mExpdInfo.occupyKvkWonderIDs.Clear();
			mExpdInfo.occupyKvkWonderIDs.AddRange(ntf.occupyKvkWonderIDs);
		}

		public int UnionGiftLevel { get; private set; }
		/// <summary>
		/// Both CfgID getters turn a level into a chest config ID through
		/// UnionUtils.GenGiftChestID.
		/// </summary>
		public int UnionGiftCfgID => Utils.UnionUtils.GenGiftChestID(this.UnionGiftLevel);
		public int UnionGiftScore { get; private set; }
		public bool ShowBuyPlayerName => Data.showBuyPlayerName;
		public int DailyReceiveGiftCount => Data.dailyReceiveGiftCount;
		public long GiftChestID => this.mChestInfo?.chestID ?? 0L;
		public int GiftChestLevel => this.mChestInfo?.chestLevel ?? 0;
		public int GiftChestScore => this.mChestInfo?.curScore ?? 0;
		public int GiftChestCfgID => Utils.UnionUtils.GenGiftChestID(this.GiftChestLevel);

		/// <summary>
		/// Rally gifts are capped by the claims left today, while other gift types are summed
		/// uncapped. Example: GuildGiftMaxClaimCount 10, dailyReceiveGiftCount 7, Rally count 5 and
		/// other counts 2 and 2 gives min(5, 3) + 4 = 7.
		/// </summary>
		public int TotalUnionCanReceiveGiftCount()
		{
			int rallyCount = Math.Min(UnionCanReceiveCounts.GetValueOrDefault((int)UnionGiftType.Rally), GameCommon.Cfg.CConstCfg.Instance.GuildGiftMaxClaimCount - Data.dailyReceiveGiftCount);
			int otherCount = UnionCanReceiveCounts.Where(kv => kv.Key != (int)UnionGiftType.Rally).Sum(kv => kv.Value);

			return rallyCount + otherCount;
		}

		/// <summary>
		/// Without isOpened it uses the pushed per-type counts, applying the same Rally cap as
		/// TotalUnionCanReceiveGiftCount. With isOpened the result is replaced by the number of
		/// unreceived gifts of that type in the locally pulled list. That count ignores endTime and
		/// the daily cap.
		/// </summary>
		public int GetUnionCanReceiveGiftCount(UnionGiftType giftType, bool isOpened)
		{
			int canReceive = UnionCanReceiveCounts.GetValueOrDefault((int)giftType);
			if (giftType == UnionGiftType.Rally)
				canReceive = Math.Min(canReceive, GameCommon.Cfg.CConstCfg.Instance.GuildGiftMaxClaimCount - Data.dailyReceiveGiftCount);

			if (isOpened)
				canReceive = mPlayerGiftInfos.Values.Count(gift => gift.GiftType == (int)giftType && !gift.received);

			return canReceive;
		}

		/// <summary>
		/// Lazily yields gifts of the given type that have not reached endTime, received ones
		/// included; the clock is read once per enumeration.
		/// </summary>
		public IEnumerable<UnionPlayerGiftInfo> GetUnionPlayerGiftInfos(UnionGiftType giftType)
		{
			var giftTypeInt = (int)giftType;
			var now = GameTime.Time;
			foreach (var gift in this.mPlayerGiftInfos.Values)
			{
				if (gift.GiftType != giftTypeInt || now >= gift.endTime)
					continue;

				yield return gift;
			}
		}

		public ErrorCode ReqGetUnionGift()
		{
			if (!HaveUnion)
			{
				return ErrCode.ErrCodePlayerHasNotJoinedUnion;
			}

			GetUnionGiftReq req = new GetUnionGiftReq();
			this.SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		public ErrorCode ReqGetUnionGiftChestReward()
		{
			if (!HaveUnion)
			{
				return ErrCode.ErrCodePlayerHasNotJoinedUnion;
			}

			// With no chest ID nothing is sent, yet success is returned, so callers cannot tell
			// this case from a sent request.
			if (GiftChestID == 0)
			{
				return ErrCodeCommon.ErrCodeSuccess;
			}

			GetUnionGiftChestRewardReq req = new GetUnionGiftChestRewardReq()
			{
				chestID = GiftChestID,
			};
			this.SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// Validates locally before sending: union membership, a gift ID known from the last pull,
		/// a gift not yet at endTime, and, for Rally gifts only, the daily claim cap.
		/// </summary>
		public ErrorCode ReqGetUnionGiftReward(long giftID)
		{
			if (!HaveUnion)
			{
				return ErrCode.ErrCodePlayerHasNotJoinedUnion;
			}

			if (!mPlayerGiftInfos.TryGetValue(giftID, out var giftInfo))
			{
				return ErrCode.ErrCodeUnionGiftInvalidID;
			}

			if (GameTime.Time >= giftInfo.endTime)
			{
				return ErrCode.ErrCodeUnionGiftOverdue;
			}

			var giftType = (UnionGiftType)giftInfo.GiftType;
			if (giftType == UnionGiftType.Rally)
			{
				if (Data.dailyReceiveGiftCount >= GameCommon.Cfg.CConstCfg.Instance.GuildGiftMaxClaimCount)
				{
					return ErrCode.ErrCodeUnionGiftReceiveCountLimit;
				}
			}

			GetUnionGiftRewardReq req = new GetUnionGiftRewardReq()
			{
				giftID = giftID,
				giftType = giftType,
			};
			this.SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		public ErrorCode ReqGetUnionAllGiftReward(UnionGiftType giftType)
		{
			var check = CheckCanGetUnionAllGiftReward(giftType);
			if (check != ErrCodeCommon.ErrCodeSuccess)
				return check;

			GetUnionAllGiftRewardReq req = new GetUnionAllGiftRewardReq()
			{
				giftType = giftType,
			};
			this.SendGameMsg(req);

			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// Shared by the request and the UI. Rally claims are blocked once the daily cap is
		/// reached. Both count checks read the locally pulled gift list, so a type with pushed
		/// counts but no pulled gifts reports ErrCodeUnionGiftNoGift.
		/// </summary>
		public ErrorCode CheckCanGetUnionAllGiftReward(UnionGiftType giftType)
		{
			if (!HaveUnion) return ErrCode.ErrCodePlayerHasNotJoinedUnion;
			if (giftType == UnionGiftType.Rally)
			{
				if (Data.dailyReceiveGiftCount >= GameCommon.Cfg.CConstCfg.Instance.GuildGiftMaxClaimCount)
				{
					return ErrCode.ErrCodeUnionGiftReceiveCountLimit;
				}
			}

			if (GetUnionCanReceiveGiftCount(giftType, true) <= 0)
				return ErrCode.ErrCodeUnionGiftNoGift;

			if (!mPlayerGiftInfos.Values.Any(gift => gift.GiftType == (int)giftType && !gift.received))
				return ErrCode.ErrCodeUnionGiftNoGift;
			return ErrCodeCommon.ErrCodeSuccess;
		}

		public ErrorCode ReqChangeUnionShowBuyPlayerName(bool show)
		{
			if (!HaveUnion)
			{
				return ErrCode.ErrCodePlayerHasNotJoinedUnion;
			}

			// An unchanged setting returns success without sending anything.
			if (Data.showBuyPlayerName == show)
			{
				return ErrCodeCommon.ErrCodeSuccess;
			}

			ChangeUnionShowBuyPlayerNameReq req = new ChangeUnionShowBuyPlayerNameReq()
			{
				show = show
			};

			this.SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}
		
		[MsgHandler(MsgScopeType.Master)]
		private void OnGetUnionGiftAck(GetUnionGiftAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
				return;

			// A successful pull replaces the gift map wholesale, so gifts absent from the ack
			// disappear locally.
			this.mPlayerGiftInfos.Clear();
			foreach (var gift in ack.gifts)
			{
				mPlayerGiftInfos[gift.giftID] = gift;
			}
			this.UnionGiftLevel = ack.level;
			this.UnionGiftScore = ack.curScore;
			UpdateUnionPlayerGiftChestInfo(ack.chestInfo);
			EventMgr.I.FireEvent(TEventType.OnGetUnionGift);
			EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.UnionGift);
		}

		[MsgHandler(MsgScopeType.Master)]
		private void OnGetUnionGiftChestRewardAck(GetUnionGiftChestRewardAck ack)
		{
			// Unlike the other acks it does not check errCode; only a non-null chest replaces the
			// cached one.
			if (ack.chestInfo != null)
				UpdateUnionPlayerGiftChestInfo(ack.chestInfo);
		}

		[MsgHandler(MsgScopeType.Master)]
		private void OnGetUnionGiftRewardAck(GetUnionGiftRewardAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
				return;

			// Added for every gift type here, while the claim-all ack adds to the daily count only
			// for Rally.
			Data.dailyReceiveGiftCount += ack.receivedCount;
			this.UnionGiftLevel = ack.level;
			this.UnionGiftScore = ack.curScore;

			if (mPlayerGiftInfos.TryGetValue(ack.giftID, out var giftInfo))
			{
				giftInfo.received = true;
				// The per-type pending count is lowered by one and kept at zero or above, so red
				// points drop without waiting for a new notification.
				var canReceiveCnt = UnionCanReceiveCounts.GetValueOrDefault(giftInfo.GiftType);
				if (canReceiveCnt > 0)
					UnionCanReceiveCounts[giftInfo.GiftType] = Math.Max(0, canReceiveCnt - 1);
				EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.UnionGift);
			}

			// Called even if chestInfo is null, which clears the cached chest and fires the chest
			// events.
			UpdateUnionPlayerGiftChestInfo(ack.chestInfo);
			EventMgr.I.FireEvent(TEventType.OnGetUnionGiftReward, ack.giftID, ack.addScore, ack.endowResult);
		}

		[MsgHandler(MsgScopeType.Master)]
		private void OnGetUnionAllGiftRewardAck(GetUnionAllGiftRewardAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
				return;

			if (ack.giftType == UnionGiftType.Rally)
				Data.dailyReceiveGiftCount += ack.rewards.Values.Sum();

			// IDs not in the local map are skipped; each known ID marks its gift received and
			// lowers its type's pending count by one, floored at zero.
			foreach (var receivedGift in ack.receivedGiftIDs)
			{
				var giftInfo = mPlayerGiftInfos.GetValueOrDefault(receivedGift);
				if (giftInfo == null)
					continue;
				
				giftInfo.received = true;

				if (UnionCanReceiveCounts.GetValueOrDefault(giftInfo.GiftType) > 0)
					UnionCanReceiveCounts[giftInfo.GiftType] = Math.Max(0, UnionCanReceiveCounts[giftInfo.GiftType] - 1);
			}

			this.UnionGiftLevel = ack.level;
			this.UnionGiftScore = ack.curScore;
			UpdateUnionPlayerGiftChestInfo(ack.chestInfo);
			EventMgr.I.FireEvent(TEventType.OnGetUnionAllGiftReward, ack.giftType);
			EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.UnionGift);
		}

		[MsgHandler(MsgScopeType.Master)]
		private void OnChangeUnionShowBuyPlayerNameAck(ChangeUnionShowBuyPlayerNameAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
				return;
			
			Data.showBuyPlayerName = ack.show;
		}

		[MsgHandler(MsgScopeType.Master)]
		private void OnUpdateUnionGiftRedPointInfoNtf(UpdateUnionGiftRedPointInfoNtf ntf)
		{
			UpdateGiftCanReceiveCounts(ntf.updateGiftCounts);
		}

		[MsgHandler(MsgScopeType.Master)]
		private void OnUpdateUnionGiftChestInfoNtf(UpdateUnionGiftChestInfoNtf ntf)
		{
			UpdateUnionPlayerGiftChestInfo(ntf.chestInfo);
		}
		
		/// <summary>
		/// Replaces all per-type counts; null leaves the map empty, which UpdateUnionInfo uses to
		/// reset it.
		/// </summary>
		private void UpdateGiftCanReceiveCounts(Dictionary<int, int> receiveCounts)
		{
			this.UnionCanReceiveCounts.Clear();
			if (receiveCounts != null)
			{
				foreach (var kv in receiveCounts)
				{
					UnionCanReceiveCounts[kv.Key] = kv.Value;
				}	
			}
			
			EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.UnionGift);
		}

		/// <summary>
		/// Stores the reference as given, including null, then notifies chest listeners and the
		/// chest red point.
		/// </summary>
		private void UpdateUnionPlayerGiftChestInfo(UnionPlayerGiftChestInfo chestInfo)
		{
			this.mChestInfo = chestInfo;
			EventMgr.I.FireEvent(TEventType.OnUnionGiftChestChanged);
			EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.UnionGiftChest);
		}
		
		/// <summary>
		/// Key 0 in mShowRedTips marks pending help; the flag is also false outside a union.
		/// </summary>
		public bool ShowUnionHelpRedPoint => HaveUnion && mShowRedTips.Contains(0);
		public int DailyUnionHelpGetSilverCount => Data.dailyHelpGetSilverCount;

		/// <summary>
		/// Lazily yields the player's own help requests; an entry whose expireTime equals now is
		/// still returned.
		/// </summary>
		public IEnumerable<UnionHelpInfo> SelfReqUnionHelpInfos()
		{
			var now = GameTime.Time;
			foreach (var kv in Data.unionHelpDatas)
			{
				if (now > kv.Value.expireTime)
					continue;
				
				yield return kv.Value;
			}
		}
		
		/// <summary>
		/// Skips help entries that are expired or have already reached maxTimes helps.
		/// </summary>
		public IEnumerable<UnionHelpInfo> UnionOtherPlayerHelpInfos()
		{
			var now = GameTime.Time;
			foreach (var kv in mUnionOtherPlayerHelpInfos)
			{
				if (now > kv.Value.expireTime || kv.Value.helpedTimes >= kv.Value.maxTimes)
					continue;
				
				yield return kv.Value;
			}
		}

		public void ReqPullUnionHelpList()
		{
			if (!HaveUnion)
			{
				return;
			}
			
			PullUnionHelpListReq _req = new PullUnionHelpListReq();
			this.SendGameMsg(_req);
		}
		
		/// <summary>
		/// Passes 0 for toLevel and activityID, so only the checks that do not need them decide the
		/// result.
		/// </summary>
		public bool CheckCanSeekUnionHelp(UnionHelpType helpType, int cfgId)
		{
			return CheckCanSeekUnionHelp(helpType, cfgId, 0, 0) == ErrCodeCommon.ErrCodeSuccess;
		}
		
		/// <summary>
		/// helpFinishTime is forwarded as the request's expireTime without a local check.
		/// </summary>
		public ErrorCode ReqSeekUnionHelp(UnionHelpType helpType, int cfgId, int toLevel, long helpFinishTime, long activityID = 0)
		{
			var _errCode = CheckCanSeekUnionHelp(helpType, cfgId, toLevel, activityID);
			if (_errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return _errCode;
			}
			
			SeekUnionHelpReq _req = new SeekUnionHelpReq
			{
				type = helpType,
				cfgID = cfgId,
				toLevel = toLevel,
				expireTime = helpFinishTime,
				activityID = activityID
			};
			this.SendGameMsg(_req);
			return ErrCodeCommon.ErrCodeSuccess;
		}
		
		/// <summary>
		/// With needCheck the request lists the IDs of current helpable entries from
		/// UnionOtherPlayerHelpInfos, skipping ActivityRevive ones. ErrCodeUnionNotHaveHelp is
		/// returned if nothing is left. Without needCheck a request with an empty helpIDs list is
		/// sent unvalidated.
		/// </summary>
		public ErrorCode ReqSupportUnionHelp(bool needCheck = true)
		{
			if (needCheck)
			{
				var _errCode = CheckCanSupportUnionHelp();
				if (_errCode != ErrCodeCommon.ErrCodeSuccess)
				{
					return _errCode;
				}
			
				SupportUnionHelpReq _req = new SupportUnionHelpReq();
				foreach (var _reqHelpInfo in this.UnionOtherPlayerHelpInfos())
				{
					if (_reqHelpInfo.type == UnionHelpType.ActivityRevive)
					{
						continue;
					}
					_req.helpIDs.Add(_reqHelpInfo.helpID);
				}
			
				if (_req.helpIDs.Count == 0)
				{
					return ErrCode.ErrCodeUnionNotHaveHelp;
				}

				SendGameMsg(_req);
			}
			else
			{
				SupportUnionHelpReq _req = new SupportUnionHelpReq();
				SendGameMsg(_req);
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}
		
		public ErrorCode ReqSupportUnionActivityHelp(long helperId, int helpCount)
		{
			var _errCode = CheckCanSupSupportUnionActivityHelp(helperId, helpCount);
			if (_errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return _errCode;
			}

			// The dictionary indexer throws on a missing key, so this lookup depends on
			// CheckCanSupSupportUnionActivityHelp having found the entry.
			var _help = this.mUnionOtherPlayerHelpInfos[helperId];
			SupportUnionActivityHelpReq _req = new SupportUnionActivityHelpReq
			{
				helpCount = helpCount,
				activityID = _help.activityID,
				helpId = helperId,
				type = _help.type
			};
			SendGameMsg(_req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// Returns null for an unknown ID and, unlike UnionOtherPlayerHelpInfos, does not filter
		/// expired or fully helped entries.
		/// </summary>
		public UnionHelpInfo GetUnionHelpInfo(long helpID)
		{
			return mUnionOtherPlayerHelpInfos.GetValueOrDefault(helpID);
		}
	}
}
