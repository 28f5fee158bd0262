/*
 * Waits until the game enters one of the target scenes, then moves the guide on. It checks the
 * current state in Success and also listens for GameStateChanged; both paths meet in
 * OnEnterSceneNext, where mIsSuccessWait lets the step advance only once.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;

namespace UI.Guide.Action
{
	[Guide(GuideTypeEnum.EnterScene)]
	public class EnterSceneAction : GuideAction
	{
		private bool mIsSuccessWait;
		
		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<int?, int>(TEventType.GameStateChanged, OnGameStateChanged, this);
		}

		protected override void UnregisterEvent()
		{
			EventMgr.I.UnregisterEvent(this);
		}

		protected override void Success()
		{
			base.Success();
			
			mIsSuccessWait = true;

			var sceneIDs = GetTargetSceneIDs();
			// An empty list is logged but still waited on. Any() is false and no state ID can
			// match, so the step never advances.
			if (sceneIDs.Count == 0)
			{
				D.I?.ErrorFormat("EnterSceneAction Error: {0} targetSceneID: {1}", actionCfg.ID, targetCfg.OwnerName);
			}

			var gameStateModule = GameApp.I.GetModule<GameStateModule>();
			var sid = gameStateModule.AlreadyOrWillEnterStateID();
			
			UIGuideMgr.GuideLog($"[Guide] EnterSceneAction Success: {actionCfg.ID} targetSceneID: {targetCfg.OwnerName} SID: {sid}");
			if (sceneIDs.Any(sceneID => gameStateModule.IsEnteredState(sceneID)))
			{
				OnEnterSceneNext("Success");
			}
		}

		private List<int> GetTargetSceneIDs()
		{
			List<int> sceneIDs = new List<int>();
			// OwnerName holds scene IDs separated by '|'. For example, "101|102" gives [101, 102];
			// parts that are not numeric are dropped.
			var arr = targetCfg.OwnerName.Split("|");
			foreach (var t in arr)
			{
				if (int.TryParse(t, out var sceneID))
				{
					sceneIDs.Add(sceneID);
				}
			}

			return sceneIDs;
		}		
		
		private void OnGameStateChanged(int? fromGSID, int toGSID)
		{
			// Runs even when not waiting. OnEnterSceneNext still logs and traces, but only
			// advances when mIsSuccessWait is set.
			if (GetTargetSceneIDs().Contains(toGSID))
			{
				OnEnterSceneNext("OnGameStateChanged");
			}
		}

		private void OnEnterSceneNext(string fromStr)
		{
			var gameStateModule = GameApp.I.GetModule<GameStateModule>();
			var sid = gameStateModule.AlreadyOrWillEnterStateID();
			
			UIGuideMgr.GuideLog($"[Guide] EnterSceneAction OnNext: {actionCfg.ID} IsSuccessWait: {mIsSuccessWait} from: {fromStr} SID: {sid}");
			Singleton<TgsHelper>.Instance.TraceUserFte("guide_enter_scene_" + fromStr, "guide_enter_scene", "guide");
			if (mIsSuccessWait)
			{
				mIsSuccessWait = false;
				OnNext(true);
			}
		}
	}
}
