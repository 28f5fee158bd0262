/*
 * Shows the guild merge voting window for one activity: a tab list of merge proposals on top and,
 * for the selected proposal, the inviting union on the left and the invited union on the right,
 * each with its members' votes. OnShown resets the selection and sends a pull request. The list
 * itself arrives through the RefreshActivityUnionMergeVoteInfo event, which RefreshVoteUnionList
 * stores and turns into tab cells. Selecting a tab runs RefreshPlayerVoteInfos, which fills the
 * two side panels, the countdown and the agree button state. The agree and refuse buttons send
 * requests through ActivityMeta for the selected proposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using Const = GameCommon.Const;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
	[Identifier(1990535076)]
	[UIDescribe("Assets/Res/UI/Prefab/ActvGuildMerge/UIGuildMerge.prefab", "Window", UILabel.ACT_GUILD_MERGE)]
	public class UIGuildMerge : UIBase<UIActivityData>
	{
		/// <summary>
		/// One row in a side member list, showing a member's name, avatar, class icon and whether
		/// they agreed; both side scroll lists reuse the same prefab node for these rows.
		/// </summary>
		[UINodeDescribe(typeof(UIGuildMerge), "Root/Content_Vote/ManagerList/Left/Viewport/PlayerVoteItem")]
		class PlayerVoteItem : UIWidget
		{
			/// <summary>
			/// Zero until BindData runs, which is how OnPlayerHeadClicked tells an unbound row
			/// apart from a real player.
			/// </summary>
			long mPlayerId;
			UIPlayerAvatar mPlayerAvatar;
			GameObject mGoUIPlayerAvatar;
			GameObject mGoIconAgree;
			GARBEZO.UI.GARBEZOText mGARBEZOTextPlayerName;
			GARBEZO.UI.GARBEZOImage mGARBEZOImageClassIcon;
			
			public PlayerVoteItem()
			{
			}
			
			public PlayerVoteItem(GameObject go)
			{
				this.GameObject = go;
			}
			
			public GameObject GoUIPlayerAvatar => mGoUIPlayerAvatar;
			public GameObject GoIconAgree => mGoIconAgree;
			public GARBEZO.UI.GARBEZOText GARBEZOTextPlayerName => mGARBEZOTextPlayerName;
			public GARBEZO.UI.GARBEZOImage GARBEZOImageClassIcon => mGARBEZOImageClassIcon;
			
			protected override void OnLoad()
			{
				OnAutoLoad();
				// OnAutoLoad must run first, because the avatar widget is attached to the node it
				// resolves.
				mPlayerAvatar = this.WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
				
			}
			protected override void RegisterEvent()
			{
				base.RegisterEvent();
				// Removing before adding keeps exactly one handler even if RegisterEvent runs
				// again without an UnregisterEvent in between.
				this.mPlayerAvatar.OnClick -= this.OnPlayerHeadClicked;
				this.mPlayerAvatar.OnClick += this.OnPlayerHeadClicked;
				
			}
			protected override void UnregisterEvent()
			{
				base.UnregisterEvent();
				GameEvent.EventMgr.I.UnregisterEvent(this);
				this.mPlayerAvatar.OnClick -= this.OnPlayerHeadClicked;
				
			}
			
			//data
			public void BindData(alteria.MergeVotePlayerInfo votePlayerInfo)
			{
				// The id is stored so a later avatar click can open this player's info without
				// needing the data object again.
				mPlayerId = votePlayerInfo.playerId;
				UIHelper.ShowPlayerBasicCacheInfo(votePlayerInfo.playerId, this.mGARBEZOTextPlayerName, this.mPlayerAvatar);
				mGoIconAgree.SetActive(votePlayerInfo.agree);
				// The class id is cast to AllianceClassEnum and used as the key into the class
				// icon display table, so a class id missing from that table has no icon key.
				UIHelper.SetImageWithDisplayKey(mGARBEZOImageClassIcon, ClientText.ClientTextConst.ClassIconDisplayKey[(Const.AllianceClassEnum)votePlayerInfo.classId]);
			}
			
			//event handle
			
			private void OnPlayerHeadClicked()
			{
				// Rows bound to no player keep an id of zero, so clicks on them are ignored.
				if (this.mPlayerId <= 0)
				{
					return;
				}
				UIHelper.ShowPlayerInfo(this.mPlayerId);
			}
			
			private void OnAutoLoad()
			{
				// Paths are relative to this row's own node, not to the window root.
				mGoUIPlayerAvatar = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "UIPlayerAvatar");
				mGoIconAgree = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "IconAgree");
				mGARBEZOTextPlayerName = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "PlayerName");
				mGARBEZOImageClassIcon = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(mGo, "ClassIcon");
			}
			
		}
		
		
		/// <summary>
		/// One tab cell in the proposal list; it has a normal and a selected look, and each look
		/// carries its own label text.
		/// </summary>
		[UINodeDescribe(typeof(UIGuildMerge), "Root/MergeTabList/MergeTabList/Viewport/SlotGroup/Unit")]
		class UnitItem : UIWidget
		{
			GameObject mGoSelected;
			GameObject mGoNormal;
			GARBEZO.UI.GARBEZOText mGARBEZOTextNum;
			GARBEZO.UI.GARBEZOText mGARBEZOTextNum1;
			
			public UnitItem()
			{
			}
			
			public UnitItem(GameObject go)
			{
				this.GameObject = go;
			}
			
			public GameObject GoSelected => mGoSelected;
			public GameObject GoNormal => mGoNormal;
			public GARBEZO.UI.GARBEZOText GARBEZOTextNum => mGARBEZOTextNum;
			public GARBEZO.UI.GARBEZOText GARBEZOTextNum1 => mGARBEZOTextNum1;
			
			protected override void OnLoad()
			{
				OnAutoLoad();
			}
			protected override void RegisterEvent()
			{
				base.RegisterEvent();
			}
			protected override void UnregisterEvent()
			{
				base.UnregisterEvent();
				GameEvent.EventMgr.I.UnregisterEvent(this);
			}
			
			//data
			public void BindData(long activityId, int index, alteria.UnionMergeActivityVoteInfo voteInfo)
			{
				// Callers normally use the tab group's bind object, which this line also shows
				// when it is active.
				if (IsActive)
				{
					Show();
				}
                                // A cell names the other union in the proposal. If the player's
                                // union is the inviter, the invited union's name is shown;
                                // otherwise the inviter's. For example, with my union 7 inviting
                                // union 9, the cell shows union 9.
                                var unionId = Logic.G.Player.GetMeta<Logic.UnionMeta>().UnionID;
				UIHelper.ShowUnionBasicCacheInfo(voteInfo.inviteUnionInfo.unionId == unionId ? voteInfo.beInviteUnionInfo.unionId : voteInfo.inviteUnionInfo.unionId, this.mGARBEZOTextNum, null, null, "", (cache) => 
				{
					// Both labels get the same text so switching between the normal and selected
					// look never changes what is read. At index 0 with name "Alpha" the label
					// reads "1.Alpha".
					this.mGARBEZOTextNum1.text = string.Format("{0}.{1}", index + 1, cache.ShowName);
					this.mGARBEZOTextNum.text = string.Format("{0}.{1}", index + 1, cache.ShowName);
				});
				
				
				// The red point is keyed by activity id and cell index, the same pair that
				// GetUnionMergeRedPointOutIndex searches when the tips button is refreshed.
				RedPointComponentHelper.AddRedPoint(mGo, Red.RedPointType.ActivityUnionMergeVote, activityId, index);
			}
			
			public void SetSelected(bool selected)
			{
				// Exactly one of the two looks is active at a time.
				mGoNormal.SetActive(!selected);
				mGoSelected.SetActive(selected);
			}
			
			private void OnAutoLoad()
			{
				mGoSelected = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Selected");
				mGoNormal = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Normal");
				mGARBEZOTextNum = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Normal/Num");
				mGARBEZOTextNum1 = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Selected/Num");
			}
		}
		
		/// <summary>
		/// Union emblem widgets for the inviting (left) and invited (right) sides; clicking one
		/// opens that union's info.
		/// </summary>
		UIAllianceSymbolUnit mSymbolLeftUnit;
		UIAllianceSymbolUnit mSymbolRightUnit;
		/// <summary>
		/// Cached first and last tab indices seen in view by RefreshRedPointTips, used both to skip
		/// repeat lookups and by the tips button to find red points outside this range.
		/// </summary>
		int mMinItemIndex;
		int mMaxItemIndex;
		/// <summary>
		/// The window's own copy of the proposals from the last refresh; tab cell indices and
		/// mSelectedIndex both index into it.
		/// </summary>
		List<alteria.UnionMergeActivityVoteInfo> mUnionMergeActivityVoteInfos = new List<alteria.UnionMergeActivityVoteInfo>();
		/// <summary>
		/// Member vote lists for the selected proposal, sorted by class id, that back the left and
		/// right loop scroll lists.
		/// </summary>
		List<alteria.MergeVotePlayerInfo> mleftPlayerVoteInfos = new List<alteria.MergeVotePlayerInfo>();
		List<alteria.MergeVotePlayerInfo> mRightPlayerVoteInfos = new List<alteria.MergeVotePlayerInfo>();
		/// <summary>
		/// Minus one means no tab is selected; OnShown resets it to this value.
		/// </summary>
		int mSelectedIndex = -1;
		
		protected GameObject mGoUnit;
		protected GameObject mGoRedPointTips;
		protected GameObject mGoUIAllianceSymbolLeftUnit;
		protected GameObject mGoUIAllianceSymbolRightUnit;
		protected GameObject mGoPlayerVoteItem;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTime;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextLeftName;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextRightName;
		protected LoopVerticalScrollRect mLoopVerticalScrollRectLeft;
		protected LoopVerticalScrollRect mLoopVerticalScrollRectRight;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtLeftTitle;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtRightTitle;
		protected GARBEZO.UI.GARBEZOScrollRect mGARBEZOScrollRectMergeTabList;
		protected TabGroupController mTabGroupControllerSlotGroup;
		protected GameObject mBtnBtnClose;
		protected GameObject mBtnRedPointTips;
		protected GameObject mBtnBtnInfo;
		protected GameObject mBtnBtnRefuse;
		protected GameObject mBtnBtnAgree;
		
		protected override void OnLoad()
		{
			OnAutoLoad();
			// Tab cells are bound through OnRefreshUnitItem when the tab group refreshes them, and
			// any cell click goes to OnClickUnitItem with that cell's index.
			this.mTabGroupControllerSlotGroup.AddRefreshBarEvent<UnitItem>(this.OnRefreshUnitItem);
			this.mTabGroupControllerSlotGroup.AddAnyButtonClickEvent(this.OnClickUnitItem);
			
			mSymbolLeftUnit = this.WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolLeftUnit);
			mSymbolRightUnit = this.WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolRightUnit);
			
			// Both side lists are built from the same row template found under the left list; each
			// gets its own data provider so the left list reads the inviting union's votes and the
			// right list the invited union's votes.
			LoopScrollFactory.Create<PlayerVoteItem>(this.mLoopVerticalScrollRectLeft, this.mGoPlayerVoteItem, this.ProviderLeftData, WidgetContainer);
			LoopScrollFactory.Create<PlayerVoteItem>(this.mLoopVerticalScrollRectRight, this.mGoPlayerVoteItem, this.ProviderRightData, WidgetContainer);
		}

		protected override void OnShown()
		{
			base.OnShown();

			this.mSelectedIndex = -1;
			// Agree and refuse are shown only to members whose union class id is at least 4;
			// CheckAgreeButton uses the same threshold.
			this.mBtnBtnAgree.SetActive(Logic.G.Player.GetMeta<Logic.UnionMeta>().ClassID >= 4);
			this.mBtnBtnRefuse.SetActive(Logic.G.Player.GetMeta<Logic.UnionMeta>().ClassID >= 4);
			// Nothing is drawn from this call directly; the proposal list is filled later when
			// RefreshActivityUnionMergeVoteInfo fires and reaches RefreshVoteUnionList.
			Logic.G.Player.GetMeta<Logic.ActivityMeta>().ReqPullUnionMergeActivityInfoReq(this.Data.ActivityId);
		}
		
		protected override void OnHidden()
		{
			base.OnHidden();
			
			// Stops the vote countdown that RefreshPlayerVoteInfos starts on this text.
			UIHelper.StopTiming(this.mGARBEZOTextTxtTime);
		}
		
		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			// The event carries the full proposal list, which RefreshVoteUnionList stores.
			GameEvent.EventMgr.I.RegisterEvent<List<alteria.UnionMergeActivityVoteInfo>>(GameEvent.TEventType.RefreshActivityUnionMergeVoteInfo, this.RefreshVoteUnionList, this);
			
			this.mSymbolLeftUnit.OnClick -= this.OnSymbolLeftClicked;
			this.mSymbolLeftUnit.OnClick += this.OnSymbolLeftClicked;
			this.mSymbolRightUnit.OnClick -= this.OnSymbolRightClicked;
			this.mSymbolRightUnit.OnClick += this.OnSymbolRightClicked;
		}
		
		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			// Drops the event registrations this window made with itself as owner, including the
			// vote info refresh.
			GameEvent.EventMgr.I.UnregisterEvent(this);
			this.mSymbolLeftUnit.OnClick -= this.OnSymbolLeftClicked;
			this.mSymbolRightUnit.OnClick -= this.OnSymbolRightClicked;
		}
		
		private void RefreshVoteUnionList(List<alteria.UnionMergeActivityVoteInfo> voteInfos)
		{
			// With no proposals left there is nothing to vote on, so the window closes instead of
			// showing empty panels.
			if (voteInfos.Count <= 0) 
			{
				this.CloseSelf();
				return;
			}
			
			this.mUnionMergeActivityVoteInfos.Clear();
			this.mUnionMergeActivityVoteInfos.AddRange(voteInfos);

			// Sets the tab cell count, which lets the tab group bind cells through
			// OnRefreshUnitItem.
			this.mTabGroupControllerSlotGroup.RefreshChildCount(this.mUnionMergeActivityVoteInfos.Count);
			
			RefreshRedPointTips();
			
			this.RefreshPlayerVoteInfos();
		}
		
		private void RefreshRedPointTips()
		{
			// Reads the range of tab indices now in view. If it matches the cached range, the red
			// point lookup is skipped, so calling this from every cell refresh costs little.
			UIHelper.CheckChildInView(this.mGARBEZOScrollRectMergeTabList, out var min, out var max);
			if (this.mMinItemIndex == min && this.mMaxItemIndex == max)
			{
				return;
			}

			this.mMinItemIndex = min;
			this.mMaxItemIndex = max;
			
			// Asks for a tab index outside the visible range that carries a red point; a negative
			// result means none, and the tips button is hidden.
			var outIndex =  Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetUnionMergeRedPointOutIndex(this.Data.ActivityId, this.mMinItemIndex, this.mMaxItemIndex);
			this.mBtnRedPointTips.SetActive(outIndex >= 0);
		}
		
		private void OnRefreshUnitItem(int index, UnitItem unit)
		{
			// Ignores indices outside the stored proposals, which can occur when the tab group has
			// more cells than data.
			if (index < 0 || index >= this.mUnionMergeActivityVoteInfos.Count)
			{
				return;
			}
			
			// Cell refreshes often follow scrolling, so the visible range and the off-screen red
			// point hint are checked again here.
			RefreshRedPointTips();
			
			unit.BindData(this.Data.ActivityId, index, this.mUnionMergeActivityVoteInfos[index]);
		}

		private void OnClickUnitItem(int index)
		{
			// Clicking the tab already selected does nothing, so the panels are not rebuilt.
			if (this.mSelectedIndex == index)
			{
				return;
			}

			if (this.mSelectedIndex >= 0 && this.mSelectedIndex < this.mUnionMergeActivityVoteInfos.Count)
			{
				// Only the previous cell is reset here; the newly selected cell is marked inside
				// RefreshPlayerVoteInfos.
				this.mTabGroupControllerSlotGroup.GetChildBindObject<UnitItem>(this.mSelectedIndex).SetSelected(false);
			}
			this.mSelectedIndex = index;
			
			// Scrolls the tab list so the selected cell is brought into view, which also matters
			// when the selection came from the red point tips button.
			UIHelper.SetScrollViewToTargetPosition(this.mGARBEZOScrollRectMergeTabList, this.mSelectedIndex);
			
			this.RefreshPlayerVoteInfos();
		}
		
		private void RefreshPlayerVoteInfos()
		{
			var voteInfo = this.mUnionMergeActivityVoteInfos[this.mSelectedIndex];
			var myUnionId = Logic.G.Player.GetMeta<Logic.UnionMeta>().UnionID;
			// The countdown ends at the proposal's begin time plus the configured vote duration.
			UIHelper.StartTiming(this.mGARBEZOTextTxtTime, voteInfo.beginTime + GameCommon.Cfg.CConstCfg.Instance.GuildMergeVoteTime , "Text_GuildMerge_Vote_time");
			
			this.mTabGroupControllerSlotGroup.GetChildBindObject<UnitItem>(this.mSelectedIndex).SetSelected(true);
			// The marker text is appended to the title of whichever side is the player's own
			// union, and to neither if the player belongs to neither.
			var inviteUnionMe = myUnionId == voteInfo.inviteUnionInfo.unionId ? GARBEZO.Localization.LocalizationMgr.Get("Text_Invasion_server_me1") : "";
			var beInviteUnionMe = myUnionId == voteInfo.beInviteUnionInfo.unionId ? GARBEZO.Localization.LocalizationMgr.Get("Text_Invasion_server_me1") : "";
			this.mGARBEZOTextTxtLeftTitle.text = GARBEZO.Localization.LocalizationMgr.Get("Text_GuildMerge_Vote_side2") + inviteUnionMe;
			this.mGARBEZOTextTxtRightTitle.text = GARBEZO.Localization.LocalizationMgr.Get("Text_GuildMerge_Vote_side1") + beInviteUnionMe;
			UIHelper.ShowUnionBasicCacheInfo(voteInfo.inviteUnionInfo.unionId, this.mGARBEZOTextLeftName, mSymbolLeftUnit);
			UIHelper.ShowUnionBasicCacheInfo(voteInfo.beInviteUnionInfo.unionId, this.mGARBEZOTextRightName, mSymbolRightUnit);

			this.mleftPlayerVoteInfos.Clear();
			this.mRightPlayerVoteInfos.Clear();
			this.mleftPlayerVoteInfos.AddRange(voteInfo.inviteUnionInfo.playerVoteInfos);
			this.mRightPlayerVoteInfos.AddRange(voteInfo.beInviteUnionInfo.playerVoteInfos);
			// Sorts each side by class id, highest first; class ids 1, 5, 3 end up in the order 5,
			// 3, 1.
			this.mleftPlayerVoteInfos.Sort((x, y) => y.classId.CompareTo(x.classId));
			this.mRightPlayerVoteInfos.Sort((x, y) => y.classId.CompareTo(x.classId));
			// Setting the total count before RefreshCells makes the loop lists rebind their rows
			// from the new sorted lists through ProviderLeftData and ProviderRightData.
			this.mLoopVerticalScrollRectLeft.totalCount = this.mleftPlayerVoteInfos.Count;
			this.mLoopVerticalScrollRectRight.totalCount = this.mRightPlayerVoteInfos.Count;
			
			this.mLoopVerticalScrollRectLeft.RefreshCells();
			this.mLoopVerticalScrollRectRight.RefreshCells();
			
			// The agree button state depends on the selected proposal, so it is rechecked on every
			// selection change.
			CheckAgreeButton();
			
			RefreshRedPointTips();
		}
		
		private void CheckAgreeButton()
		{
			// Members below the class threshold have the buttons hidden by OnShown, so there is no
			// state to update.
			if (Logic.G.Player.GetMeta<Logic.UnionMeta>().ClassID < 4)
			{
				return;
			}
			if (this.mSelectedIndex < 0 || this.mSelectedIndex >= this.mUnionMergeActivityVoteInfos.Count)
			{
				return;
			}
			var voteInfo = this.mUnionMergeActivityVoteInfos[this.mSelectedIndex];
			var myUnionId = Logic.G.Player.GetMeta<Logic.UnionMeta>().UnionID;
			// The player's own vote is looked up only in their own union's list: the inviting list
			// if their union is the inviter, otherwise the invited list.
			var votePlayerInfo = (voteInfo.inviteUnionInfo.unionId == myUnionId ? voteInfo.inviteUnionInfo.playerVoteInfos : voteInfo.beInviteUnionInfo.playerVoteInfos).FirstOrDefault(item => item.playerId == Logic.G.PlayerID);
			if (votePlayerInfo != null && votePlayerInfo.agree)
			{
				// A player who has already agreed sees the button grayed out; it stays clickable,
				// and OnBtnBtnAgreeTrigger shows a tip in that case.
				UIHelper.SetGray(this.mBtnBtnAgree, true);
				return;
			}
			UIHelper.SetGray(this.mBtnBtnAgree, false);
		}
		
		

		/// <summary>
		/// Called by the left loop list for each visible row; out of range indices leave the row
		/// unbound.
		/// </summary>
		private void ProviderLeftData(PlayerVoteItem voteItem, int index)
		{
			if (index < 0 || index >= this.mleftPlayerVoteInfos.Count)
			{
				return;
			}
			voteItem.BindData(this.mleftPlayerVoteInfos[index]);
		}
		private void ProviderRightData(PlayerVoteItem voteItem, int index)
		{
			if (index < 0 || index >= this.mRightPlayerVoteInfos.Count)
			{
				return;
			}
			voteItem.BindData(this.mRightPlayerVoteInfos[index]);
		}
		
		private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
		
		private void OnBtnRedPointTipsTrigger(GameObject go, PointerEventData data)
		{
			// Uses the visible range cached by RefreshRedPointTips, so the target is a red point
			// cell outside the current view; selecting it also scrolls it into view.
			var outIndex =  Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetUnionMergeRedPointOutIndex(this.Data.ActivityId, this.mMinItemIndex, this.mMaxItemIndex);
			if (outIndex >= 0)
			{
				this.OnClickUnitItem(outIndex);
			}
		}
		
		private void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
		{
			UIHelper.ShowRuleTips(5012);
		}
		
		private void OnBtnBtnRefuseTrigger(GameObject go, PointerEventData data)
		{
			// The ids are read now, at click time, so the confirm callback refers to the proposal
			// that was selected when the dialog opened.
			var voteInfo = this.mUnionMergeActivityVoteInfos[this.mSelectedIndex];
			var actId = this.Data.ActivityId;
			var party1UnionId = voteInfo.inviteUnionInfo.unionId;
			var party2UnionId = voteInfo.beInviteUnionInfo.unionId;
			UIHelper.ShowMsgBoxOptions("Text_System_Promot_title", "Text_GuildMerge_Vote_Refuse_tip", () =>
			{
				// The result is null if the player or activity meta is missing, and the callback
				// then ends without a message.
				var ret = Logic.G.Player?.GetMeta<Logic.ActivityMeta>()?
				        .ReqUnionMergeActivityRefuseInviteReq(actId, party1UnionId, party2UnionId);
				if (ret == null) return;
				if (ret != ErrCodeCommon.ErrCodeSuccess)
				{
					UIHelper.PopErrCodeTips(ret ?? ErrCodeCommon.ErrCodeSuccess);
					return;
				}
			});
		}
		
		private void OnBtnBtnAgreeTrigger(GameObject go, PointerEventData data)
		{
			var voteInfo = this.mUnionMergeActivityVoteInfos[this.mSelectedIndex];
			var myUnionId = Logic.G.Player.GetMeta<Logic.UnionMeta>().UnionID;
			// Same lookup as CheckAgreeButton; an existing agreement ends here with a tip instead
			// of a second request.
			var votePlayerInfo = (voteInfo.inviteUnionInfo.unionId == myUnionId ? voteInfo.inviteUnionInfo.playerVoteInfos : voteInfo.beInviteUnionInfo.playerVoteInfos).FirstOrDefault(item => item.playerId == Logic.G.PlayerID);
			
			if (votePlayerInfo != null && votePlayerInfo.agree)
			{
				UIHelper.PopTips("Text_GuildMerge_Vote_Agree_tip1");
				return;
			}
			
			var actId = this.Data.ActivityId;
			var party1UnionId = voteInfo.inviteUnionInfo.unionId;
			var party2UnionId = voteInfo.beInviteUnionInfo.unionId;
			// Agreeing from the invited side asks for confirmation first; the inviting side's
			// request is sent at once below.
			if (myUnionId == voteInfo.beInviteUnionInfo.unionId)
			{
				UIHelper.ShowMsgBoxOptions("Text_System_Promot_title", "Text_GuildMerge_Vote_Agree_tip2", () =>
				{
					var ret = Logic.G.Player?.GetMeta<Logic.ActivityMeta>()?
					        .ReqUnionMergeActivityAgreeInviteReq(actId, party1UnionId, party2UnionId);
					if (ret == null) return;
					if (ret != ErrCodeCommon.ErrCodeSuccess)
					{
						UIHelper.PopErrCodeTips(ret ?? ErrCodeCommon.ErrCodeSuccess);
						return;
					}
				});
				return;
			}

			// Any error code other than success is shown to the player as a tip.
			var retAgree = Logic.G.Player.GetMeta<Logic.ActivityMeta>().ReqUnionMergeActivityAgreeInviteReq(actId, party1UnionId, party2UnionId);
			if (retAgree != ErrCodeCommon.ErrCodeSuccess)
			{
				UIHelper.PopErrCodeTips(retAgree);
				return;
			}
		}
		
		private void OnSymbolLeftClicked()
		{
			if (this.mSelectedIndex < 0 || this.mSelectedIndex >= this.mUnionMergeActivityVoteInfos.Count)
			{
				return;
			}
			// The left emblem always belongs to the inviting union of the selected proposal;
			// nothing opens while no tab is selected.
			UIHelper.ShowUnionInfo(this.mUnionMergeActivityVoteInfos[this.mSelectedIndex].inviteUnionInfo.unionId);
		}
		
		private void OnSymbolRightClicked()
		{
			if (this.mSelectedIndex < 0 || this.mSelectedIndex >= this.mUnionMergeActivityVoteInfos.Count)
			{
				return;
			}
			UIHelper.ShowUnionInfo(this.mUnionMergeActivityVoteInfos[this.mSelectedIndex].beInviteUnionInfo.unionId);
		}
		
		private void OnAutoLoad()
		{
			// All paths are resolved from the window root, and the handlers are attached here, so
			// OnLoad must run this before anything reads these fields.
			mGoUnit = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/MergeTabList/MergeTabList/Viewport/SlotGroup/Unit");
			mGoRedPointTips = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/MergeTabList/RedRight/RedPointTips");
			mGoUIAllianceSymbolLeftUnit = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Content_Vote/Guild/Left/UIAllianceSymbolUnit");
			mGoUIAllianceSymbolRightUnit = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Content_Vote/Guild/Right/UIAllianceSymbolUnit");
			mGoPlayerVoteItem = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Content_Vote/ManagerList/Left/Viewport/PlayerVoteItem");
			mGARBEZOTextTxtTime = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/txt_time");
			mGARBEZOTextLeftName = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Content_Vote/Guild/Left/Name");
			mGARBEZOTextRightName = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Content_Vote/Guild/Right/Name");
			mLoopVerticalScrollRectLeft = GARBEZO.GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(this.GameObject, "Root/Content_Vote/ManagerList/Left");
			mLoopVerticalScrollRectRight = GARBEZO.GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(this.GameObject, "Root/Content_Vote/ManagerList/Right");
			mGARBEZOTextTxtLeftTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Content_Vote/Guild/Left/txt_title");
			mGARBEZOTextTxtRightTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Content_Vote/Guild/Right/txt_title");
			mGARBEZOScrollRectMergeTabList = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOScrollRect>(this.GameObject, "Root/MergeTabList/MergeTabList");
			mTabGroupControllerSlotGroup = GARBEZO.GameObjectExtensions.GetComponent<TabGroupController>(this.GameObject, "Root/MergeTabList/MergeTabList/Viewport/SlotGroup");
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/BG/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/MergeTabList/RedRight/RedPointTips", OnBtnRedPointTipsTrigger, out mBtnRedPointTips);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/Content_Vote/Top/BtnInfo", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/Content_Vote/Btn/BtnRefuse", OnBtnBtnRefuseTrigger, out mBtnBtnRefuse);
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/Content_Vote/Btn/BtnAgree", OnBtnBtnAgreeTrigger, out mBtnBtnAgree);
		}
	}
}
