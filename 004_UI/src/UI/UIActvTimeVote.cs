/*
 * A popup where an alliance member with the wonder-register permission votes on battle start
 * hours. On show it builds hour slots from 0 to 23, stepped by the unit's vote interval, turns
 * each slot into a UTC time from battleStartUtcTime, and preselects the slots found in
 * Data.voteHours. A loop scroll binds TimeItem rows through BindItemData. Every row holds the
 * window's own HashSet of selected indices, edits it on click and fires TimeVoteSelectChange so
 * listening rows redraw their checkmarks. Confirm maps the selected indices back to hours, sends
 * them with ReqUnitVote and closes on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
	[Identifier(1569933690),  UIDescribe("Assets/Res/UI/Prefab/ActvExpdWonder/UIActvTimeVote.prefab", "Window")]
	public class UIActvTimeVote : UIBase<UIActvTimeVoteData>
	{
		/// <summary>
		/// One row of the time list; the node at this path is the template handed to
		/// LoopScrollFactory in the window's OnLoad.
		/// </summary>
		[UINodeDescribe(typeof(UIActvTimeVote), "Root/Animation/Page/List/View/Content/TimeItem")]
		class TimeItem : UIWidget
		{
			private int mIndex;							//按钮的下标
			private DateTime mOpenDateTime;				//奇迹开启时间
			/// <summary>
			/// The same HashSet instance the window owns, passed in by BindData, so changes here
			/// are the window's selection.
			/// </summary>
			private HashSet<int> mSelectIndexList;		//已经选择的下标
			private bool mIsShowUtc;					//是否显示UTC时间
			private long mOwnerUnionID;					//归属联盟ID

			public TimeItem()
			{
			}

			public TimeItem(GameObject go)
			{
				GameObject = go;
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
			}

			protected override void RegisterEvent()
			{
				base.RegisterEvent();
				// Rows share one selection set, so when any row toggles, every registered row
				// redraws its checkmark.
				EventMgr.I.RegisterEvent(TEventType.TimeVoteSelectChange, OnTimeVoteSelectChange, this);
				EventMgr.I.RegisterEvent<bool>(TEventType.TimeVoteChangeShowTime, OnTimeVoteChangeShowTime, this);
			}

			protected override void UnregisterEvent()
			{
				EventMgr.I.UnregisterEvent(this);
				base.UnregisterEvent();
			}

			void OnTimeVoteSelectChange()
			{
				RefreshView();
			}

			/// <summary>
			/// 刷新是否显示UTC参数
			/// </summary>
			/// <param name="showUtc"></param>
			void OnTimeVoteChangeShowTime(bool showUtc)
			{
				mIsShowUtc = showUtc;
				RefreshTime();
			}

			/// <summary>
			/// Called for each cell the loop scroll binds; it shows an inactive row, stores the
			/// slot's data and redraws it.
			/// </summary>
			public void BindData(int index, DateTime openDateTime, HashSet<int> selectIndexList, bool isShowUtc, long ownerUnionID)
			{
				if (!IsActive)
				{
					Show();
				}
				mIndex = index;
				mOpenDateTime = openDateTime;
				mSelectIndexList = selectIndexList;
				mIsShowUtc = isShowUtc;
				mOwnerUnionID = ownerUnionID;
				RefreshView();
			}

			void RefreshView()
			{
				// The order label is 1-based, so slot index 0 shows "1".
				mTextOrder.text = string.Format("{0}", mIndex + 1);
				bool isContains = mSelectIndexList.Contains(mIndex);
				mGoCheckmark.SetActive(isContains);
				RefreshTime();
			}

			/// <summary>
			/// 刷新时间
			/// </summary>
			void RefreshTime()
			{
				if (mIsShowUtc)
				{
					mTextOpenDate.text = LocalizationMgr.Format("Text_Expd_time_1", mOpenDateTime.ToString("yyyy-MM-dd"));
					mTextOpenTime.text = mOpenDateTime.ToString("HH:mm");
				}
				else
				{
					//显示本地时间需要把UTC时间转换成本地时间
					DateTime dateTime = mOpenDateTime.ToLocalTime();
					mTextOpenDate.text = LocalizationMgr.Format("Text_Expd_time_2", dateTime.ToString("yyyy-MM-dd"));
					mTextOpenTime.text = dateTime.ToString("HH:mm");
				}
			}

			/// <summary>
			/// Permission is checked first, then deselection is always allowed, while selection
			/// depends on the slot owner and the vote cap.
			/// </summary>
			void OnBtnToggleTrigger(GameObject go, PointerEventData data)
			{
				UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
				if (!unionMeta.CheckHavePermission(AlliancePermissionEnum.UnionAuthorityWonderRegister))
				{
					//你没有权限进行操作
					UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionAuthorityDenied);
					return;
				}

				//选择点赞，没有选择
				if (!mSelectIndexList.Contains(mIndex))
				{
					//奇迹归属者为0
					if (mOwnerUnionID == 0)
					{
						// With no owner, several slots may be chosen up to ActvExpdVoteCounts; for
						// example with a cap of 3 and 3 already chosen, a fourth click shows the
						// tip and leaves the set unchanged.
						if (mSelectIndexList.Count >= CConstCfg.Instance.ActvExpdVoteCounts)
						{
							UIHelper.PopTips("Text_Expd_Actv_vote_tip");
							return;
						}
					}
					else if (mOwnerUnionID != unionMeta.UnionID)
					{
						// Slot owned by a different alliance: the click is ignored without a tip.
						return;
					}
					else if (mSelectIndexList.Count >= 1)
					{
						//只能选择一个时间
						mSelectIndexList.Clear();
					}
					// When the owner is the player's own alliance, the set was just cleared, so
					// with slot 2 chosen, clicking slot 4 leaves only {4}.
					mSelectIndexList.Add(mIndex);
				}
				else
				{
					mSelectIndexList.Remove(mIndex);
				}
				// Fired after every change, so all rows, this one included, redraw from the shared
				// set.
				EventMgr.I.FireEvent(TEventType.TimeVoteSelectChange);
			}

			#region Auto bind member

			public GameObject GoCheckmark
			{
				get { return mGoCheckmark; }
			}

			public GARBEZOText TextOrder
			{
				get { return mTextOrder; }
			}

			public GARBEZOText TextOpenTime
			{
				get { return mTextOpenTime; }
			}

			public GARBEZOText TextOpenDate
			{
				get { return mTextOpenDate; }
			}

			public GARBEZOImage ImageToggle
			{
				get { return mImageToggle; }
			}

			public GameObject BtnToggle
			{
				get { return mBtnToggle; }
			}

			private void OnAutoLoad()
			{
				mGoCheckmark = mGo.FindByFullPath("Toggle/Background/Checkmark");
				mTextOrder = mGo.GetComponent<GARBEZOText>("txt_order");
				mTextOpenTime = mGo.GetComponent<GARBEZOText>("txt_time");
				mTextOpenDate = mGo.GetComponent<GARBEZOText>("txt_date");
				mImageToggle = mGo.GetComponent<GARBEZOImage>("Toggle");
				mBtnToggle = mGo.FindByFullPath("Toggle");
				UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnToggle, OnBtnToggleTrigger, false);
			}

			private GameObject mGoCheckmark;
			private GARBEZOText mTextOrder;
			private GARBEZOText mTextOpenTime;
			private GARBEZOText mTextOpenDate;
			private GARBEZOImage mImageToggle;
			private GameObject mBtnToggle;
			#endregion
		}

		#region Private Fields

		/// <summary>
		/// mTimeList and mDateTimeList run in parallel by index, and mSelectIndexList stores those
		/// same indices.
		/// </summary>
		private List<int> mTimeList = new List<int>();							//活动显示时间（0-23,单位:小时）
		private List<DateTime> mDateTimeList = new List<DateTime>();			//活动显示时间 （时间戳）
		private HashSet<int> mSelectIndexList = new HashSet<int>();				//已经选择了的下标
		private bool mIsShowUtc = false;										//是否显示UTC
		/// <summary>
		/// Zero takes the rows' multi-select path with the vote cap; any other value limits rows to
		/// the owner's alliance and one choice.
		/// </summary>
		private long mOwnerUnionID;												//活动归属联盟ID
		/// <summary>
		/// Step between slots in hours; the InitTime loop only ends when this is positive.
		/// </summary>
		private int mInterval;													//间隔时间

		#endregion

		protected override void OnLoad()
		{
			OnAutoLoad();

			// Each cell the scroll shows is bound through BindItemData with its index.
			LoopScrollFactory.Create<TimeItem>(mLoopScrollContent, mGoTimeItem, BindItemData, WidgetContainer);
		}

		/// <summary>
		/// Without a mailbox the window does not open, because confirm sends Data.unitMailBox with
		/// the vote.
		/// </summary>
		protected override bool ShowCheck(UIActvTimeVoteData data)
		{
			if (data.unitMailBox == null)
			{
				return false;
			}
			return base.ShowCheck(data);
		}

		protected override void OnShown()
		{
			base.OnShown();
			// Every opening starts in UTC mode, whatever was chosen last time.
			mIsShowUtc = true;
			mInterval = UnionUtils.GetUnitVoteInterval(Data.unitType);
			// Must run before the preselect loop below, which looks up hours in mTimeList.
			InitTime();
			mOwnerUnionID = Data.ownerUnionID;
			//拍卖行按竞拍不允许排他性
			if (Data.unitType == 5)
			{
				// Clearing the owner sends rows down the multi-select path.
				mOwnerUnionID = 0;
			}
			mSelectIndexList.Clear();
			// Hours not on the grid are dropped; with an interval of 4 the slots are 0, 4, 8, 12,
			// 16 and 20, so a stored vote for hour 6 is not preselected.
			foreach (int hour in Data.voteHours)
			{
				int index = mTimeList.IndexOf(hour);
				if (index >= 0)
				{
					mSelectIndexList.Add(index);
				}
			}
			RefreshView();
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		/// <summary>
		/// 初始化时间
		/// </summary>
		private void InitTime()
		{
			mTimeList.Clear();
			mDateTimeList.Clear();
			// With an interval of 6 this gives hours 0, 6, 12 and 18, four slots; 24 is never
			// reached.
			for (int i = 0; i < 24; i += mInterval)
			{
				mTimeList.Add(i);
				// Each slot time is the battle start plus i hours, converted to a UTC DateTime.
				DateTime dateTime = GameTime.GetUtcDateTime(Data.battleStartUtcTime + i * GameTime.ONE_HOUR);
				mDateTimeList.Add(dateTime);
			}
		}

		void RefreshView()
		{
			RefreshVoteEndTime(Data.voteEndTime);
			RefreshChange();
			UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
			// Members without the permission see no confirm button; the row and confirm handlers
			// check the same permission again.
			mBtnConfirm.SetActive(unionMeta.CheckHavePermission(AlliancePermissionEnum.UnionAuthorityWonderRegister));
			// Setting the count and refreshing rebinds the visible cells through BindItemData.
			mLoopScrollContent.totalCount = mTimeList.Count;
			mLoopScrollContent.RefreshCells();
		}

		/// <summary>
		/// 刷新点赞截止时间
		/// </summary>
		/// <param name="endTime"></param>
		void RefreshVoteEndTime(long endTime)
		{
			long expireTime = endTime;
			long curTime = GameTime.Time;
			// An end time of 0 or one already passed starts no countdown; otherwise the countdown
			// label gets CloseSelf as its callback.
			if (expireTime != 0 && expireTime > curTime)
			{
				UIHelper.StartTiming(mTextTime, expireTime, "Text_Expd_Wonder_Actv_vote_time", string.Empty,
								true, CloseSelf);
			}
		}

		/// <summary>
		/// 刷新时间标题
		/// </summary>
		void RefreshChange()
		{
			mTextTimeChange.text = mIsShowUtc ? "Text_system_time_utc_title" : "Text_system_time_local_title";
		}

		private void BindItemData(TimeItem model, int index)
		{
			// Passing the set itself rather than a copy lets row clicks change what confirm will
			// send.
			model.BindData(index, mDateTimeList[index], mSelectIndexList, mIsShowUtc, mOwnerUnionID);
		}

		private void OnBtnChangeTrigger(GameObject go, PointerEventData data)
		{
			// The toggle fires the event to existing rows and refreshes the title from
			// RefreshChange; rows bound later read mIsShowUtc.
			mIsShowUtc = !mIsShowUtc;
			RefreshChange();
			EventMgr.I.FireEvent(TEventType.TimeVoteChangeShowTime, mIsShowUtc);
		}

		private void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
		{
			UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
			if (!unionMeta.CheckHavePermission(AlliancePermissionEnum.UnionAuthorityWonderRegister))
			{
				return;
			}
			// Indices are turned back into hour offsets, for example index 2 with a 6-hour
			// interval sends hour 12.
			List<int> hourVoteList = mSelectIndexList.Select(index => mTimeList[index]).ToList();
			ErrorCode errorCode = unionMeta.ReqUnitVote(Data.unitType, Data.unitMailBox, hourVoteList);
			// ErrorCode is tested as a bool here; on failure the error tip shows and the window
			// stays open so the player can retry.
			if (!errorCode)
			{
				UIHelper.PopErrCodeTips(errorCode);
				return;
			}
			CloseSelf();
			return;
		}

		private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
		#region Auto bind member

		private void OnAutoLoad()
		{
			mGoTimeItem = GameObject.FindByFullPath("Root/Animation/Page/List/View/Content/TimeItem");
			mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_time");
			mTextTimeChange = GameObject.GetComponent<GARBEZOText>("Root/Animation/TimeChange/txt_title");
			mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/List");
			// The out parameters keep the button objects; mBtnConfirm is later shown or hidden by
			// RefreshView.
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnClose", OnBtnCloseTrigger, out mBtnClose);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/TimeChange/txt_title/btn_change", OnBtnChangeTrigger, out mBtnChange);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnConfirm", OnBtnConfirmTrigger, out mBtnConfirm);
		}

		protected GameObject mGoTimeItem;
		protected GARBEZOText mTextTime;
		protected GARBEZOText mTextTimeChange;
		protected LoopVerticalScrollRect mLoopScrollContent;
		protected GameObject mBtnClose;
		protected GameObject mBtnChange;
		protected GameObject mBtnConfirm;
		#endregion
	}
}
