/*
 * Shows a small popup under a clicked chat message with copy and report buttons. Refresh stores
 * the clicked message unit and moves this widget to the lower edge of that unit's root rectangle.
 * Both button handlers read the message from the stored unit. Refresh must run before a click:
 * without a stored message, copy only hides the popup and report does nothing.
 */
using System;
using Cysharp.Threading.Tasks;
using Logic;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
	public class UIChatMessageOperateUnit : UIWidget
	{
		/// <summary>
		/// Set by Refresh. Both handlers read it, and the report path reads it again after its
		/// await, so it may have changed by then.
		/// </summary>
		private UIChatMessageUnit mClickMessageUnit;
		private GameObject mBtnCopyBtn;
		private GameObject mBtnReportBtn;

		public UIChatMessageOperateUnit()
		{
		}

		public UIChatMessageOperateUnit(GameObject go)
		{
			GameObject = go;
		}
		
		protected override void OnLoad()
		{
			OnAutoLoad();
			
		}

		private void OnAutoLoad()
		{
			mBtnCopyBtn = mGo.FindByFullPath("copyBtn");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnCopyBtn, OnBtnCopyBtnTrigger, false);
			mBtnReportBtn = mGo.FindByFullPath("reportBtn");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnReportBtn, OnBtnReportBtnTrigger, false);
		}

		
		/// <summary>
		/// Shifts the source root's local position down by the height from GetSize and converts it
		/// to world space through the source's parent. Example: local y 100 with height 40 gives
		/// 60. The result becomes this widget's position.
		/// </summary>
		public void Refresh(UIChatMessageUnit unit)
		{
			mClickMessageUnit = unit;
			
			var target = mGo.GetComponent<RectTransform>();
			var source = mClickMessageUnit.Root;
			// The unit is already stored here, so the buttons still work even when no move
			// happens.
			if (source == null || target == null) return;
        
			var size = source.GetSize();
			var pos = source.localPosition;
			pos.y -= size.y;
        
			var worldPos = source.parent != null ? source.parent.TransformPoint(pos) : pos;
			target.position = worldPos;
        
			// Writes the local position that Unity derived from the world position back as the
			// anchored position.
			target.anchoredPosition3D = target.localPosition;
		}
		

		private void OnBtnReportBtnTrigger(GameObject arg0, PointerEventData arg1)
		{
			OnReport().Forget();
		}
		
		/// <summary>
		/// Reports only a positive player ID that is not the local player's. Returns without hiding
		/// on any failed check.
		/// </summary>
		private async UniTaskVoid OnReport()
		{
			if(mClickMessageUnit?.message == null) return;
			
			
			long playerID = mClickMessageUnit.message.PlayerID;
			if(playerID <= 0) return;
			if(playerID == G.PlayerID) return;
			
			var playerCacheInfo = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(playerID);
			// While the cache lookup is awaited, the stored unit may be refreshed with another
			// message. Comparing the cached ID with the current message's PlayerID drops a result
			// that no longer matches.
			if(playerCacheInfo == null || playerCacheInfo.playerID != mClickMessageUnit?.message?.PlayerID)
			{
				return;
			}
			
			var playerName = playerCacheInfo.playerName;
			if(string.IsNullOrEmpty(playerName)) return;

			UIChatHelper.ReportPlayer(playerID, playerName);
			Hide();
		}

		private void OnBtnCopyBtnTrigger(GameObject arg0, PointerEventData arg1)
		{
			if(mClickMessageUnit?.message != null)
			{
				// Takes the text payload value of the raw message and puts its content on the
				// system clipboard.
				GUIUtility.systemCopyBuffer = mClickMessageUnit.message.RawMessage.payload.textPayloadValue.content;
			}
			
			Hide();
		}
	}
}
