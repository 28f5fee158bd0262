/*
 * Holds the player's pirate invasion state from server notifications (end time, invasion count and
 * unclaimed battles) and drives a warning flag from it. The warning window runs from BattleEndTime
 * minus the configured warning duration up to BattleEndTime. RefreshTimer schedules one timer for
 * a window boundary, and UpdateBattleEndTime raises OnShowWarningRed with whether the current time
 * falls inside the window. Reward claims are checked against the stored battles and sent to the
 * server, and a battle is removed only when the acknowledgement reports success.
 */
namespace Logic
{
	using System.Collections.Generic;
	using alteria;
	using DataModel;
	using GameCommon;
	using GameCommon.Cfg;
	using GameEvent;
	using UI;

	[Name("pirateInvade")]
	public sealed class PirateInvadeMeta : PlayerMetaBase<alteria.PirateInvadeData>
	{
		/// <summary>
		/// Id of the pending timer, or 0 when there is none. CancelBattleEndTimer relies on this
		/// value.
		/// </summary>
		private long mTimer = 0;
		public bool IsShowPirateInvade => Data.battleEndTime > 0;
		public long BattleEndTime => Data.battleEndTime;
		public long BattleStartTime => Data.battleEndTime <= 0 ? 0 : Data.battleEndTime - CConstCfg.Instance.PirateInvasionWarningDutationTime;
		public long LoopStartTime => Data.battleEndTime - CConstCfg.Instance.PirateInvasionWarningDutationTime - GetPirateInvasionInterval();

		public long GetPirateInvasionInterval()
		{
			// The index is clamped to the last entry, so an invasion count of 5 with three
			// intervals configured uses the third interval.
			int index = System.Math.Min(Data.invasionCount, CConstCfg.Instance.PirateInvasionWarningCountdownList.Count - 1);
			return CConstCfg.Instance.PirateInvasionWarningCountdownList[index];
		}

		public Dictionary<long, PirateInvadeBattleData> GetAllBattleDatas() => Data.battleDatas;

		public override void OnDestroy()
		{
			this.CancelBattleEndTimer();
			base.OnDestroy();
		}

		/// <summary>
		/// A success result means only that the request was sent, not that the reward was received.
		/// </summary>
		public ErrorCode ReceivePirateInvadeRewardReq(long battleId)
		{
			var code = CheckCanReceivePirateInvadeReward(battleId);
			if (code != ErrCodeCommon.ErrCodeSuccess)
			{
				return code;
			}

			var req = new ReceivePirateInvadeRewardReq()
			{
				battleId = battleId
			};
			this.SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		ErrorCode CheckCanReceivePirateInvadeReward(long battleId)
		{
			// A battle that is not stored is treated as already claimed.
			if (!Data.battleDatas.ContainsKey(battleId))
			{
				return ErrCode.ErrCodePirateInvadeRewardAlreadyClaimed;
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.Self)]
		void OnUpdatePirateInvadeNtf(UpdatePirateInvadeNtf ntf)
		{
			Data.battleEndTime = ntf.battleEndTime;
			Data.invasionCount = ntf.invasionCount;
			Event.FireEvent(TEventType.RefreshPlayerPirateInvasion);
			RefreshTimer();
		}

		[MsgHandler(MsgScopeType.Self)]
		void OnPirateInvadeBattleDataNtf(PirateInvadeBattleDataNtf ntf)
		{
			// Dictionary.Add throws if a battle with the same id is already stored.
			Data.battleDatas.Add(ntf.battleData.Id, ntf.battleData);
			Event.FireEvent(TEventType.AddPirateInvasionBattleData, ntf.battleData);
		}

		[MsgHandler(MsgScopeType.Self)]
		void OnReceivePirateInvadeRewardAck(ReceivePirateInvadeRewardAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}

			PirateInvadeBattleData data = Data.battleDatas.GetValueOrDefault(ack.battleId);
			if (data != null)
			{
				Data.battleDatas.Remove(ack.battleId);
			}

			// The event fires even when the battle was not stored, in which case it passes null.
			Event.FireEvent(TEventType.RemovePirateInvasionBattleData, data);

			WndMgr.Show<UIItemReceiveSpecialEvent>(new UIItemReceiveSpecialEventData()
			{
				rewardID = ack.battleRewardId,
				rewardItems = ack.resLose,
			});
		}

		void RefreshTimer()
		{
			this.CancelBattleEndTimer();
			if (this.BattleEndTime <= 0)
			{
				return;
			}

			long now = GameTime.Time;
			// Inside the window the timer fires at the window's end, and otherwise it is set for
			// the window's start. For example, with an end of 1000, a warning duration of 300 and
			// a current time of 800, the start is 700, so the timer is due in 200.
			if (now < this.BattleEndTime && now >= this.BattleStartTime)
			{
				this.mTimer = G.Timer.AddTimer(this.BattleEndTime - now, UpdateBattleEndTime);
			}
			else
			{
				this.mTimer = G.Timer.AddTimer(this.BattleStartTime - now, UpdateBattleEndTime);
			}

			// Publishes the current state immediately, without waiting for the timer.
			this.UpdateBattleEndTime(0);
		}

		void CancelBattleEndTimer()
		{
			if (this.mTimer == 0)
			{
				return;
			}

			G.Timer.DelTimer(this.mTimer);
			this.mTimer = 0;
		}

		void UpdateBattleEndTime(float effectPeriod)
		{
			long now = GameTime.Time;
			bool bShow = now < this.BattleEndTime && now >= this.BattleStartTime;
			this.Event.FireEvent(TEventType.OnShowWarningRed, bShow);
		}
	}
}
