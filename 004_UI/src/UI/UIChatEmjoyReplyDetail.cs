/*
 * Shows a scrolling popup of the players who reacted to a chat message with one smiley. The window
 * data carries the message and the clicked smiley ID. PlayerIDs queries the message afresh on each
 * read, and OnShown sets the scroll total count from it. The loop scroll then calls RefreshBar for
 * each visible cell, which hands one player ID to a unit that displays that player's cached basic
 * info.
 */
using System.Collections.Generic;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using PointerEventData = UnityEngine.EventSystems.PointerEventData;

namespace UI {
	public class UIChatEmjoyReplyDetailData : UIData {
		public ChatMessagePackage message;
		public int clickSmileyId;
	}

	[Identifier(849758760)]
	[UIDescribe("Assets/Res/UI/Prefab/Chat/UIChatEmjoyReplyDetail.prefab")]
	public class UIChatEmjoyReplyDetail : UIBase<UIChatEmjoyReplyDetailData> {
		/// <summary>
		/// Yields an empty list when there is no data or message, so the scroll count becomes zero
		/// instead of failing.
		/// </summary>
		private List<long> PlayerIDs => Data?.message != null ? Data.message.GetExpressionPlayerIDs(Data.clickSmileyId) : new List<long>();
		#region Generated Code
		protected GameObject mGoUIChatEmjoyReplyDetailUnit;
		protected LoopVerticalScrollRect mLoopVerticalScrollRectList;

		protected GameObject mBtnBtnClose;

		protected override void OnLoad() {
			OnAutoLoad();
			// Binds the prototype unit to the scroll rect with RefreshBar as the per-cell
			// callback; the created units are owned by WidgetContainer.
			LoopScrollFactory.Create<UIChatEmjoyReplyDetailUnit>(mLoopVerticalScrollRectList, mGoUIChatEmjoyReplyDetailUnit, RefreshBar, WidgetContainer);
		}

		/// <summary>
		/// Fetches the IDs fresh for each cell. An index past the end of the current list is skipped,
		/// since that list may shrink between show and scroll.
		/// </summary>
		private void RefreshBar(UIChatEmjoyReplyDetailUnit unit, int index) {
			if (Data?.message == null) {
				return;
			}

			var playerIDs = PlayerIDs;
			if (index >= playerIDs.Count) {
				return;
			}
			unit.Refresh(playerIDs[index]);
		}

		protected override void OnShown() {
			base.OnShown();
			var playerIDs = PlayerIDs;
			// The null fallback gives a count of zero if the message returns no list.
			mLoopVerticalScrollRectList.totalCount = playerIDs?.Count ?? 0;
			mLoopVerticalScrollRectList.RefreshCells();
		}

		protected override void OnHidden() {
			base.OnHidden();
		}

		protected override void RegisterEvent() {
			base.RegisterEvent();
		}

		protected override void UnregisterEvent() {
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data) {
			CloseSelf();
		}

		private void OnAutoLoad() {
			mGoUIChatEmjoyReplyDetailUnit = GameObject.FindByFullPath("Root/Pages/List/View/Content/UIChatEmjoyReplyDetailUnit");
			mLoopVerticalScrollRectList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Pages/List");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Pages/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
		}
		#endregion
		
		/// <summary>
		/// One pooled cell of the list; Refresh can be called again on the same unit when cells are
		/// recycled with new indices.
		/// </summary>
		[UINodeDescribe(typeof(UIChatEmjoyReplyDetail), "Root/Pages/List/View/Content/UIChatEmjoyReplyDetailUnit")]
		private class UIChatEmjoyReplyDetailUnit : UIWidget {
			#region Generated Code
			protected GARBEZOText mGARBEZOTextUIChatEmjoyReplyDetailUnit;

			protected override void OnLoad() {
				OnAutoLoad();
			}

			public void Refresh(long playerID) {
				UIHelper.ShowPlayerBasicCacheInfo(playerID, mGARBEZOTextUIChatEmjoyReplyDetailUnit);
			}

			public UIChatEmjoyReplyDetailUnit() { }

			public UIChatEmjoyReplyDetailUnit(GameObject go) {
				GameObject = go;
			}

			public GARBEZOText GARBEZOTextUIChatEmjoyReplyDetailUnit {
				get { return mGARBEZOTextUIChatEmjoyReplyDetailUnit; }
			}

			private void OnAutoLoad() {
				mGARBEZOTextUIChatEmjoyReplyDetailUnit = mGo.GetComponent<GARBEZOText>("");
			}
			#endregion
		}
	}
}
