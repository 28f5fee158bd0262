/*
 * Points the guide overlay at the object FinderTask located, passing its listener and UIDrag so
 * the click or drag can be forwarded. Each frame it hides the overlay when the target is sheltered
 * and logs the top UI when that happens.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI.Guide.Action
{
	[Guide(GuideTypeEnum.Click)]
	public class ClickGuide : GuideAction
	{
		private PointerEventData mEventData;
		private readonly ConditionAction mCondition;

		public ClickGuide()
		{
			updateEnable = true;
			mCondition = new ConditionAction();
		}

		/// <summary>
		/// Also disposes the condition tasks, so they search again from None on the next run.
		/// </summary>
		protected override void ResetTask()
		{
			base.ResetTask();
			mCondition.Dispose();
		}

		protected override void Dispose()
		{
			base.Dispose();
			mCondition.Dispose();
		}

		protected override void AddTask()
		{
			var tasks = mCondition.OnRefresh(actionCfg, targetCfg);
			this.tasks.AddRange(tasks);
		}

		protected override void Success()
		{
			base.Success();
			
			DealExtra();

			var finderTask = mCondition.finderTask;
			var go = finderTask.gameObject;
			var listener = finderTask.triggerListener;

			UIGuide.ShowGuide(new UIGuideData
			{
				target = go,
				listener = listener,
				drag = finderTask.Drag,
				actionCfg = actionCfg,
				targetCfg = targetCfg,
				next = OnNext,
				actionCfgGetter = CGuideAction.I				
			});
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			var ui = UIGuide.GetUIGuide();
			if (ui == null || !ui.IsLoaded)
			{
				return;
			}
			
			var visible = UIGuideMgr.GuideTargetIsShelter(actionCfg, targetCfg);
			// Runs only when the overlay's active state disagrees with the wanted state !visible.
			if (ui.IsActiveSelf() == visible)
			{
				var top = UIGuideMgr.GetTopUI();
				UIGuideMgr.GuideLog($"[Guide] GuideActionID:{actionCfg.ID} topUI:{(top == null ? "null" : top.GetType().Name)}");
				UIGuide.ActiveGuide(!visible);
			}
		}

		private void DealExtra()
		{
			// When Extra is 9, ExtraData is parsed as an NPC config ID, and that guide NPC's
			// bubble is made clickable. int.Parse throws if ExtraData is not numeric.
			if (actionCfg.Extra == 9)
			{
				var npcId = int.Parse(actionCfg.ExtraData);
				var unit = GameApp.I.GetModule<Logic.LocalSceneModule>().GetNpcUnit(alteria.NPCKind.GuideActor, npcId, 0L);
				if (unit != null)
				{
					UIHUDMapWidgets.Get<MapWidgetGuideBubble>(unit.ID)?.SetBubbleClickable(true);
				}
			}
		}
	}
}
