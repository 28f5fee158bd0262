/*
 * Shows the members of one alliance in a scrolling tree grouped by class, with one header row per
 * class and member rows beneath each header. When the window opens it takes the union ID from the
 * passed UnionInfo, or else from Data.UnionID, and asks UnionMeta to pull that union's members. It
 * redraws only when an OnUpdateUnionMembers or OnPullUnionInfo event arrives for that same ID. The
 * loop list asks InitBarFuncMember for each visible row; that method maps the flat row index back
 * to a class and a member, and reuses one row widget per row GameObject, keyed by instance ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameCommon;
using GameCommon.Const;
using alteria;
using Logic;
using GameEvent;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using UnityEngine.UI;
using Red;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
	/// <summary>
	/// One member row. It keeps the UnionPlayer and union ID from the last Refresh so a later tap
	/// can build the options tip. Its child objects are looked up in OnAutoLoad before the avatar
	/// widget is attached in OnLoad.
	/// </summary>
	[UINodeDescribe(typeof(UIAllianceMember), "Root/Grid/MissionList/scroll_view/Member")]
	public class UIAllianceMemberItem: UIWidget
	{
		private UnionPlayer mUnionPlayer;
		/// <summary>
		/// Union the row was refreshed for; the tap handler compares it with the local player's own
		/// union.
		/// </summary>
		private long mUnionID;
		//UIPlayerAvatar 玩家头像button
		private UIPlayerAvatar mPlayerAvatar = null;
		//GameObject 离线
		private GameObject mGoOffline;
		//GameObject 在线
		private GameObject mGoOnline;
		//GameObject 自己
		private GameObject mGoSelf;
		//GameObject 
		private GameObject mGoUIPlayerAvatar;
		//GARBEZOText 名字
		private GARBEZOText mTextName;
		//GARBEZOText 离线时长
		private GARBEZOText mTextOutLineTime;
		//GARBEZOText 战力
		private GARBEZOText mTextPower;
		//GameObject 
		private GameObject mBtnTipsBtn;
		//GameObject 触控
		private GameObject mBtnTouch;

		public UIAllianceMemberItem()
		{
		}

		/// <summary>
		/// Binds the widget to an existing row GameObject handed out by the loop list; nothing is
		/// looked up until OnLoad runs.
		/// </summary>
		public UIAllianceMemberItem(GameObject go)
		{
			base.GameObject = go;
		}

		protected override void OnLoad()
		{
			// Must run first, because mGoUIPlayerAvatar stays null until OnAutoLoad finds it.
			OnAutoLoad();
			mPlayerAvatar = (UIPlayerAvatar) WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
			mPlayerAvatar.OnClick += OnHeadClick;
		}

		private void OnBtnTipsBtnTrigger(GameObject go, PointerEventData data)
		{
		}

		private void OnHeadClick()
		{
			// Tapping your own row does nothing. mUnionPlayer is only set by Refresh, so a tap
			// depends on Refresh having run for this row.
			if (mUnionPlayer.playerID == G.PlayerID)
			{
				return;
			}
			// When the local player has no union, UnionInfo?.ID is null, so the lifted comparison
			// yields true and the tapped member counts as from another union.
			UIAllianceOptTipsData uiAllianceOptTipsData = new UIAllianceOptTipsData()
			{
				UnionPlayer = mUnionPlayer,
				TargetTrans = mGoUIPlayerAvatar.transform,
				IsOtherUnionMember = mUnionID != G.Player.GetMeta<UnionMeta>().UnionInfo?.ID
			};
			WndMgr.Show<UIAllianceOptTips>(uiAllianceOptTipsData);
		}

		/// <summary>
		/// Rebinds a possibly reused row to a new member. It first clears the offline text and
		/// hides the tips button so nothing from the previous member stays visible.
		/// </summary>
		public void Refresh(alteria.UnionPlayer unionPlayer, long unionID)
		{
			mUnionPlayer = unionPlayer;
			mUnionID = unionID;
			mTextOutLineTime.text = string.Empty;
			mBtnTipsBtn.gameObject.SetActive(false);

			var metaUnion = G.Player.GetMeta<UnionMeta>();
			// Offline duration is shown only when the listed union is the local player's own and
			// the player holds the CheckOnline permission; for any other union this is false.
			var hasCheckOnline = metaUnion.UnionID == unionID && metaUnion.CheckHavePermission(AlliancePermissionEnum.CheckOnline);

			// For the local player, the name, avatar and power come from the player's own metas
			// rather than from the player cache.
			if (unionPlayer.playerID == G.PlayerID)
			{
				mPlayerAvatar.Show(G.PlayerID);
				long powerCap = G.Player.GetMeta<NumericMeta>().NumericData.PowerCap;
				mTextPower.text = UIHelper.ThreeDigitsCommaSeparated(powerCap);
				mTextName.text = G.Player.GetMeta<BasicMeta>().Name;
			}
			else
			{
				// For other players, the name, avatar and power are filled from cached basic info
				// through UIHelper.
				UIHelper.ShowPlayerBasicCacheInfo(unionPlayer.playerID, mTextName, mPlayerAvatar, mTextPower);
				if (hasCheckOnline && !unionPlayer.isOnline)
				{
					// Elapsed offline time is now minus lastLogoutTime. When lastLogoutTime is 0
					// or less, it falls back to now minus the server open time. For example, with
					// Time 10000 and lastLogoutTime 7000, the value 3000 is passed to
					// FormatTimeOutLine.
					var offlineTime = unionPlayer.lastLogoutTime > 0 ?
						GameTime.Time - unionPlayer.lastLogoutTime : GameTime.Time - G.Player.GetMeta<BasicMeta>().ServerOpenTime;
					mTextOutLineTime.text = UIHelper.FormatTimeOutLine(offlineTime);
				}
			}
			// The online, offline and self markers are set for every row, whether or not the
			// permission check passed.
			mGoOnline.SetActive(unionPlayer.isOnline);
			mGoOffline.SetActive(!unionPlayer.isOnline);
			mGoSelf.SetActive(unionPlayer.playerID == G.PlayerID);
		}

		private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
		{
			OnHeadClick();
		}


		/// <summary>
		/// Paths are relative to the row object. The touch area's click is routed to OnHeadClick,
		/// so tapping anywhere on the row opens the same tip as the avatar.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoOffline = mGo.FindByFullPath("Offline");
			mGoOnline = mGo.FindByFullPath("Online");
			mGoSelf = mGo.FindByFullPath("Self");
			mGoUIPlayerAvatar = mGo.FindByFullPath("UIPlayerAvatar");
			mTextName = mGo.GetComponent<GARBEZOText>("lab_name");
			mTextOutLineTime = mGo.GetComponent<GARBEZOText>("OutLineTime");
			mTextPower = mGo.GetComponent<GARBEZOText>("Power/Text");
			mBtnTipsBtn = mGo.FindByFullPath("lab_name/TipsBtn");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnTipsBtn, OnBtnTipsBtnTrigger, false);
			mBtnTouch = mGo.FindByFullPath("Touch");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnTouch, OnBtnTouchTrigger, false);
		}
	}

	/// <summary>
	/// Member list window bound to UIAllianceMemberData. Through IReshowWithCopyData it can supply
	/// a copy of its data so it can be shown again.
	/// </summary>
	[UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceMember.prefab", "Window", UILabel.Text)]
	[Identifier(896904221)]
	public class UIAllianceMember : UIBase<UIAllianceMemberData>, IReshowWithCopyData
	{	
		/// <summary>
		/// Union whose members are listed. It is fixed in OnShown, and events for any other union
		/// are dropped.
		/// </summary>
		private long mUnionID;
		//GameObject Member
		protected GameObject mGoMember;
		//GameObject Template
		protected GameObject mGoTemplate;
		//GARBEZOLoopListView 滚动区域
		protected GARBEZOLoopListView mLoopListScroll;
		//GARBEZOText 成员数量
		protected GARBEZOText mTextMemberNum;
		// 按钮关闭按钮
		protected GameObject mBtnClose;
		protected GameObject mBtnMail;
		protected GameObject mBtnInvite;
		protected GameObject mBtnLimits;
		protected GameObject mBtnApplication;
		protected GameObject mBtnSetting;
		
		/// <summary>
		/// Row widgets are keyed by the row GameObject's instance ID. A row object the loop list
		/// reuses therefore keeps its single widget instead of getting a new one on each request.
		/// </summary>
		Dictionary<int, UIAllianceMemberItem> mMemberItems = new Dictionary<int, UIAllianceMemberItem>();
		Dictionary<int, UIAllianceClassItem> mClassItems = new Dictionary<int, UIAllianceClassItem>();
		/// <summary>
		/// Holds one tree entry per class (five, added in RefreshMember) with its member count. It
		/// maps the loop list's flat row index to a header or a child row.
		/// </summary>
		TreeViewItemCountMgr mTreeItemCountMgr = new TreeViewItemCountMgr();

		/// <summary>
		/// Fails when the window has no data. Otherwise it builds a new data object carrying the
		/// union ID, server ID and UnionInfo.
		/// </summary>
		bool IReshowWithCopyData.TryGetReshowData(out UIData copyData)
	    {
			if(Data == null)
			{
				copyData = null;
				return false;
			}

			copyData = new UIAllianceMemberData()
			{
				UnionID = Data.UnionID,
	            serverID = Data.serverID,
				UnionInfo = Data.UnionInfo
			};
			return true;
	    }

	    protected override void OnLoad()
		{
			OnAutoLoad();
		}

	    /// <summary>
	    /// Only opens when a player exists, because every refresh path reads metas from G.Player.
	    /// </summary>
	    protected override bool ShowCheck(UIAllianceMemberData data)
		{
			return G.Player != null;
		}


		protected override void OnShown()
		{
			base.OnShown();
			// A passed UnionInfo takes priority over the bare UnionID.
			mUnionID = Data.UnionInfo?.ID ?? Data.UnionID;
			PullUnionMembers();
			RedPointComponentHelper.AddRedPoint(mBtnApplication, RedPointType.UnionApply, RedPointMode.Point, true);
		}

		/// <summary>
		/// Hides every cached row widget and clears the tree counts, so the next show starts from
		/// an empty tree until members arrive again.
		/// </summary>
		protected override void OnHidden()
		{
			foreach(var item in mMemberItems.Values)
			{
	            item.Hide();
	        }

	        foreach(var item in mClassItems.Values)
			{
				item.Hide();
			}

			mTreeItemCountMgr.Clear();
			base.OnHidden();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			// Every handler is registered with this as owner, so the single UnregisterEvent(this)
			// call removes them all.
			EventMgr.I.RegisterEvent<long, Dictionary<long, UnionPlayer>, int>(TEventType.OnUpdateUnionMembers, OnUpdateUnionMembers, this);
			EventMgr.I.RegisterEvent<MemberSetting>(TEventType.UpdateUnionMemberSetting, OnUpdateUnionMemberSetting, this);
			EventMgr.I.RegisterEvent<int, UnionInfo>(TEventType.OnPullUnionInfo, OnPullUnionInfo, this);
			EventMgr.I.RegisterEvent<bool, long>(TEventType.OnHandleUnionApply, OnHandleUnionApply, this);
			EventMgr.I.RegisterEvent(TEventType.OnExitUnion, CloseSelf, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		private void PullUnionMembers()
		{
			// Returns nothing. The list is only redrawn when OnUpdateUnionMembers later fires for
			// mUnionID.
			G.Player.GetMeta<UnionMeta>().PullUnionMembers(mUnionID, 0, Data.serverID);
		}

		private void OnUpdateUnionMembers(long unionID, Dictionary<long, UnionPlayer> members, int maxNum)
		{
			if (mUnionID != unionID)
			{
				return;
			}

			// Creates a UnionInfo when none was passed, then overwrites its ID, members, max size
			// and count. A null dictionary gives a count of 0. For example, 23 members with maxNum
			// 50 later shows "23/50".
			Data.UnionInfo = Data.UnionInfo ?? new UnionInfo();
			Data.UnionInfo.ID = mUnionID;
			Data.UnionInfo.members = members;
			Data.UnionInfo.maxNum = maxNum;
			Data.UnionInfo.num = members?.Count ?? 0;

			RefreshView();
		}

		private void OnUpdateUnionMemberSetting(MemberSetting setting)
		{
			// Any change to member settings triggers a full re-pull rather than a local patch.
			PullUnionMembers();
		}

		private void OnPullUnionInfo(int errCode, UnionInfo unionInfo)
		{
			// A failed pull is ignored, and so is a successful pull for a different union.
			if ((ErrorCode)errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}

			if (unionInfo.ID == mUnionID)
			{
				// Replaces the whole UnionInfo, including any members stored earlier by
				// OnUpdateUnionMembers.
				Data.UnionInfo = unionInfo;
				RefreshView();
			}
		}

		private void OnHandleUnionApply(bool isAgree, long targetPlayerID)
		{
			// The roster is re-pulled only for an accepted application; a rejection leaves it as
			// it was.
			if(isAgree)
			{
				PullUnionMembers();
			}
		}

		private void RefreshView()
		{
			RefreshMember();
			var metaUnion = G.Player.GetMeta<UnionMeta>();
			// 是否属于同一联盟的成员
			var isUnionMeberView = metaUnion.HaveUnion && metaUnion.UnionID == Data.UnionInfo.ID;
			mBtnSetting.gameObject.SetActive(isUnionMeberView);
			mBtnMail.gameObject.SetActive(isUnionMeberView);
			mBtnInvite.gameObject.SetActive(isUnionMeberView);
			mBtnApplication.gameObject.SetActive(isUnionMeberView);
			mBtnLimits.gameObject.SetActive(isUnionMeberView);
			mTextMemberNum.text = $"{Data.UnionInfo.num}/{Data.UnionInfo.maxNum}";
		}

		/// <summary>
		/// Rebuilds the tree counts for classes 5 down to 1, so tree item 0 is class 5 and item 4
		/// is class 1. The list is created on the first call; after that, only its count is updated
		/// and the shown rows are redrawn.
		/// </summary>
		void RefreshMember()
		{		
			mTreeItemCountMgr.Clear();
			for (int classType = 5; classType > 0; classType--)
			{
				var unionPlayers = G.Player.GetMeta<UnionMeta>().GetUnionMembersWithClass((AllianceClassEnum)classType, Data.UnionInfo);

				mTreeItemCountMgr.AddTreeItem(unionPlayers.Count);
			}

			if (!mLoopListScroll.ListViewInitialized)
			{
				mLoopListScroll.InitListView(mTreeItemCountMgr.GetTotalItemAndChildCount(), InitBarFuncMember);
			}
			else
			{
				mLoopListScroll.SetListItemCount(mTreeItemCountMgr.GetTotalItemAndChildCount(), false);
				mLoopListScroll.RefreshAllShownItem();
			}
		}

		/// <summary>
		/// Row callback for the loop list. It returns null for any index it cannot map, and returns
		/// a "Template" header or a "Member" row otherwise.
		/// </summary>
		private GARBEZOLoopListViewItem InitBarFuncMember(GARBEZOLoopListView loopListView, int index)
		{
			if (index < 0 || mTreeItemCountMgr == null)
			{
				return null;
			}
			var currItem = mTreeItemCountMgr.QueryTreeItemByTotalIndex(index);

			if (currItem == null)
			{
				return null;
			}

			//[0]- F5; [1]- F4; [2]- F3; [3]- F2; [4]- F1;
			AllianceClassEnum allianceClassEnum = (AllianceClassEnum)Mathf.Abs(currItem.mTreeItemIndex - 5);

			var unionPlayers = G.Player.GetMeta<UnionMeta>().GetUnionMembersWithClass(allianceClassEnum, Data.UnionInfo);

			// The class list is sorted in place on every row request, so a child index always
			// refers to the same sorted position.
			MemberSortWithTimeAndPower(unionPlayers);

			if (currItem.IsChild(index))
			{
				if (unionPlayers == null || unionPlayers.Count == 0)
				{
					return null;
				}

				int childIndex = currItem.GetChildIndex(index);
				// Guards against a child index that is past the current list, for example when
				// counts are older than the member data.
				if (unionPlayers.Count <= childIndex)
				{
					return null;
				}

				var memberData = unionPlayers[childIndex];
				if(memberData == null)
				{
					return null;
				}
				// Member data is applied only if the loop list produced a row object; the row, or
				// null, is returned either way.
				var itemChild = mLoopListScroll.NewListViewItem("Member");
				if (itemChild != null)
				{
					RefreshAllianceMemberItem(itemChild.gameObject, memberData);
				}
				return itemChild;
			}
			else
			{
				if (unionPlayers == null)
				{
					return null;
				}

				var itemBg = mLoopListScroll.NewListViewItem("Template");
				if (itemBg != null)
				{
					var data = new UIAllianceClassItemData()
					{
						TreeViewItemCountData = currItem,
						UnionPlayers = unionPlayers,
						OnClick = OnExpandClicked
					};
					RefreshAllianceClassItem(itemBg.gameObject, data);

				}
				return itemBg;
			}
		}

		void RefreshAllianceClassItem(GameObject go, UIAllianceClassItemData data)
		{
			// Reuses the header widget already bound to this row GameObject, or creates and stores
			// one the first time.
			int key = go.GetInstanceID();
			UIAllianceClassItem item = null;
			if (!mClassItems.TryGetValue(key, out item))
			{
				item = new UIAllianceClassItem(go);
				mClassItems.Add(key, item);
			}
			item.Refresh(data);
		}

		void RefreshAllianceMemberItem(GameObject go, UnionPlayer data)
		{
			// Same reuse scheme as the headers, keyed by instance ID, and each member row is
			// refreshed with the currently shown union's ID.
			int key = go.GetInstanceID();
			UIAllianceMemberItem item = null;
			if (!mMemberItems.TryGetValue(key, out item))
			{
				item = new UIAllianceMemberItem(go);
				mMemberItems.Add(key, item);
			}
			item.Refresh(data, Data.UnionInfo.ID);
		}

		/// <summary>
		/// A group without members is never toggled. Otherwise its expand state flips and the total
		/// row count is recomputed before the shown rows are redrawn.
		/// </summary>
		public void OnExpandClicked(int index, int childCount)
		{
			if (childCount > 0)
			{
				mTreeItemCountMgr.ToggleItemExpand(index);
				mLoopListScroll.SetListItemCount(mTreeItemCountMgr.GetTotalItemAndChildCount(), true);
				mLoopListScroll.RefreshAllShownItem();
			}
		}

		/// <summary>
		/// Online members come before offline ones; within the same status, higher power comes
		/// first, and equal power compares as 0. For example, an online player with power 100 is
		/// placed before an offline player with power 900.
		/// </summary>
		public void MemberSortWithTimeAndPower(List<alteria.UnionPlayer> list)
		{
			list.Sort((a, b) =>
			{
				if (a.isOnline && !b.isOnline)
				{
					return -1;
				}
				else if(!a.isOnline && b.isOnline)
				{
					return 1;
				}
				return a.power > b.power ? -1 : (a.power < b.power ? 1 : 0);
			});
		}
		
		//点击邮件按钮
		private void OnBtnMailTrigger(GameObject go, PointerEventData data)
		{
		}
		//点击邀请成员按钮
		private void OnBtnInviteTrigger(GameObject go, PointerEventData data)
		{
	        var metaUnion = G.Player.GetMeta<UnionMeta>();
			// Inviting needs the Invite permission; without it an error tip is shown and the
			// window is not opened.
			if(!metaUnion.CheckHavePermission(AlliancePermissionEnum.Invite))
			{
				UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionAuthorityDenied);
				return;
			}
			WndMgr.Show<UIAllianceInvite>();
		}
		//点击权限按钮
		private void OnBtnLimitsTrigger(GameObject go, PointerEventData data)
		{
			WndMgr.Show<UIAlliancePermission>();
		}
		//点击申请列表按钮
		private void OnBtnApplicationTrigger(GameObject go, PointerEventData data)
		{
	        // The application red point is marked as read before the approvals list opens.
	        G.Player.GetMeta<UnionMeta>().ReadApplyRedPoint();
			WndMgr.Show<UIAllianceApprovalsList>();
		}
		//点击设置按钮
		private void OnBtnSettingTrigger(GameObject go, PointerEventData data)
		{
			WndMgr.Show<UIAllianceMemberSetting>();
		}
		//点击关闭按钮
		private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		/// <summary>
		/// Looks up the list parts and wires each button to its click handler, storing the button
		/// objects that RefreshView shows or hides.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoMember = GameObject.FindByFullPath("Root/Grid/MissionList/scroll_view/Member");
			mGoTemplate = GameObject.FindByFullPath("Root/Grid/MissionList/scroll_view/Template");
			mLoopListScroll = GameObject.GetComponent<GARBEZO.UI.GARBEZOLoopListView>("Root/Grid/MissionList/scroll_view");
			mTextMemberNum = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/MemberNum/Text");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Title/BtnClose", OnBtnCloseTrigger, out mBtnClose);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/MailBtn", OnBtnMailTrigger, out mBtnMail);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Buttons/InviteBtn", OnBtnInviteTrigger, out mBtnInvite);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/LimitsBtn", OnBtnLimitsTrigger, out mBtnLimits);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Buttons/ApplicationBtn", OnBtnApplicationTrigger, out mBtnApplication);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/SettingBtn", OnBtnSettingTrigger, out mBtnSetting);
		}
	}
}
