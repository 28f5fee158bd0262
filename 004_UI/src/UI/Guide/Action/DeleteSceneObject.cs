/*
 * Asks NPCMeta to delete the guide NPC that matches the target, then moves on without waiting for
 * any confirmation.
 */
using System.Linq;
using GameCommon;
using Logic;
using alteria;

namespace UI.Guide.Action
{
	public class DeleteSceneObject : GuideAction
	{
		private readonly ConditionAction m_Condition;

		public DeleteSceneObject()
		{
			m_Condition = new ConditionAction();
		}

		protected override void Dispose()
		{
			base.Dispose();
			m_Condition.Dispose();
		}

		protected override void AddTask()
		{
			var tasks = m_Condition.OnRefresh(actionCfg, targetCfg);
			this.tasks.AddRange(tasks);
		}

		protected override void Success()
		{
			NPCKind kind = NPCKind.GuideActor;
			int cfgID = targetCfg.ID;
			int linkID = 0;
			
			// Uses the same thief mapping as creation: cfgID 1000000, with the target ID in
			// linkID.
			bool isThief = CheckIsThief();
			if (isThief)
			{
				kind = NPCKind.Thief;
				cfgID = 1000000;
				linkID = targetCfg.ID;
			}
			
			G.Player.GetMeta<NPCMeta>().RequestDeleteNPC(kind, cfgID, linkID);
			OnNext(true);
		}
		
		private bool CheckIsThief()
		{
			return targetCfg.TargetPath.Contains("DK_Role_Thief");
		}
	}
}
