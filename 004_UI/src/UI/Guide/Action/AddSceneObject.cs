/*
 * Creates a guide NPC in the scene and moves the guide on once that NPC's unit and display object
 * exist. AddTask adds the finder, camera and hierarchy tasks from a ConditionAction to the base
 * task list. Success then does one of three things: it asks NPCMeta to create the NPC, it waits,
 * or it finishes at once. mIsSuccessWait gates OnCreateNPC. That method is reached from the
 * CreateGuideNPC event and also called directly from Success when the unit already exists, so the
 * NPC match is checked in one place.
 */
using System.Linq;
using GameEvent;
using GameCommon;
using Logic;
using GARBEZO;
using Render.Scene;
using alteria;

namespace UI.Guide.Action
{
	public class AddSceneObject : GuideAction
	{
		private readonly ConditionAction m_Condition = new ConditionAction();
		private bool mIsSuccessWait;

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<LocalUnitHandle>(TEventType.CreateGuideNPC, OnCreateNPC, this);
		}

		protected override void UnregisterEvent()
		{
			EventMgr.I.UnregisterEvent(this);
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
			// Set before any request or wait, so a CreateGuideNPC event that arrives later is
			// accepted by OnCreateNPC.
			mIsSuccessWait = true;

			NPCKind kind = NPCKind.GuideActor;
			int cfgID = targetCfg.ID;
			int linkID = 0;
			
			// Thief targets use the fixed cfgID 1000000 and carry the target ID in linkID. For
			// example, target ID 57 gives kind Thief, cfgID 1000000 and linkID 57.
			bool isThief = CheckIsThief();
			if (isThief)
			{
				kind = NPCKind.Thief;
				cfgID = 1000000;
				linkID = targetCfg.ID;
			}

			NPCData npcData = G.Player.GetMeta<NPCMeta>().GetNPCByCfgID(cfgID);
			bool needRequest = (npcData == null);
			// A thief that already exists but is linked to a different target is removed through
			// DeleteNPC, and a new one is requested.
			if (isThief && npcData != null && npcData.linkID != linkID)
			{
				needRequest = true;
				
				EventMgr.I.FireEvent(TEventType.DeleteNPC, npcData);
			}
			
			if (needRequest)
			{
				UIGuideMgr.GuideLog($"[Guide] CreateNPC Request: {targetCfg.ID}");
				Singleton<TgsHelper>.Instance.TraceUserFte($"CreateNPC_Request_{targetCfg.ID}", "guide_create_npc", "guide");
				G.Player.GetMeta<NPCMeta>().RequestCreateNPC(kind, cfgID, linkID);
				return;
			}

			var npcUnit = GameApp.I.GetModule<LocalSceneModule>().GetNpcUnit(kind, cfgID, linkID);
			// Returns with mIsSuccessWait still true. Completion then comes only through the
			// CreateGuideNPC event.
			if (npcUnit == null)
			{
				UIGuideMgr.GuideLog($"[Guide] Wait NPC GO Create : {targetCfg.ID}");
				Singleton<TgsHelper>.Instance.TraceUserFte($"Wait_NPC_GO_Create{targetCfg.ID}", "guide_create_npc", "guide");
				return;
			}

			if (npcUnit.GetComponent<DisplayComp>()?.GameObject == null)
			{
				UIGuideMgr.GuideLog($"[Guide] Wait NPC GO Create : {targetCfg.ID}");
				Singleton<TgsHelper>.Instance.TraceUserFte($"Wait_NPC_GO_Create{targetCfg.ID}", "guide_create_npc", "guide");
				return;
			}

			var npcDataID = npcUnit.GetComponent<GuideActorComp>()?.NpcData.id ?? 0;
			UIGuideMgr.GuideLog($"[Guide] NPC Already Created: {targetCfg.ID} npcDataID:{npcDataID}");
			Singleton<TgsHelper>.Instance.TraceUserFte($"NPC_Already_Created{targetCfg.ID}", "guide_create_npc", "guide");
			// Feeds the existing unit through the same handler the event uses, so the cfgID check
			// and OnNext are shared.
			OnCreateNPC(npcUnit);
		}

		private void OnCreateNPC(LocalUnitHandle unitHandle)
		{
			if (!mIsSuccessWait)
			{
				return;
			}

			var unit = unitHandle.Unit;
			
			var mapNpc = unit?.GetComponent<GuideActorComp>();
			if (mapNpc == null)
			{
				return;
			}
			
			bool isThief = CheckIsThief();
			// Only cfgID is compared, not linkID or kind.
			int cfgID = isThief ? 1000000 : targetCfg.ID;
			if (mapNpc.NpcData.cfgID == cfgID)
			{
				UnityEngine.Vector3 pos = unit.GetComponent<DisplayComp>().Position;
				UnityEngine.Vector3 scale = unit.GetComponent<DisplayComp>().LocalScale;
				UIGuideMgr.GuideLog($"[Guide] CreateNPC Success: {mapNpc.NpcData.cfgID} pos:{pos} scale:{scale}");
				Singleton<TgsHelper>.Instance.TraceUserFte($"CreateNPC_Success_{mapNpc.NpcData.cfgID}", "guide_create_npc", "guide");
				// Cleared before OnNext, so a repeated event cannot advance the guide twice.
				mIsSuccessWait = false;

				if (!isThief)
				{
					mapNpc.ShowBubble();
				}
				
				OnNext(true);
			}
		}
		
		private bool CheckIsThief()
		{
			// Substring match on the target path; any path containing this text counts as a thief.
			return targetCfg.TargetPath.Contains("DK_Role_Thief");
		}
	}
}
