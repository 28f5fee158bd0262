/*
 * Shows the draw records of a wishing-pool activity. Each show requests the records from
 * ActivityMeta and starts with only the no-winner text visible. The
 * PullActivityWishingPoolDrawRecords reply fills the cache, switches between the empty text and
 * the list, and resets the row count. Each row is a LineItem that shows the draw time and sizes a
 * child group to one TxtdescItem per rewarded player. Each TxtdescItem fills its text with the
 * player's info, and its callback adds the item name and amount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.Localization;
using DG.Tweening;
using UI;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO.UI;
using Color = UnityEngine.Color;
using Random = UnityEngine.Random;
using EventTriggerType = GARBEZO.EventTriggerType;


namespace UI
{
// BlockContentStart
[Identifier(-2140320032)]
[UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvWinnerList.prefab", "Window", UILabel.ModelNone)]
public class UIActvWinnerList : UIBase<UIActivityData>
{
	#region 自动标记的属性
	long mActivityId;
	int mActivityCfgId;

	/// <summary>
	/// Cache read by RefreshDrawRecordItem; every reply clears and refills it completely.
	/// </summary>
	List<ActivityWishingPoolDrawRecord> mDrawRecords = new List<ActivityWishingPoolDrawRecord>();
	
	protected GameObject mGoTextNoPerosonWin;

	protected GameObject mGoLoopScrollRect;

	protected GameObject mGoLine;

	protected GameObject mGoTxtdesc;

	protected LoopVerticalScrollRect mLoopVerticalScrollRectLoopScrollRect;

	protected GARBEZOText mGARBEZOTextTxtdesc;
	protected GameObject mBtnBtnClose;
	#endregion
	

	#region 自动标记的函数
	protected override void OnLoad()
	{
		this.OnAutoLoad();
		// The Line node under the viewport is the row template; each row is a LineItem filled by
		// index from mDrawRecords.
		LoopScrollFactory.Create<LineItem>(mLoopVerticalScrollRectLoopScrollRect, mGoLine, RefreshDrawRecordItem, this.WidgetContainer);
	}
	
	protected override void OnShown()
	{
		base.OnShown();

		mActivityId = base.Data.ActivityId;
		mActivityCfgId = base.Data.CfgId;
		
		Logic.G.Player.GetMeta<ActivityMeta>().ReqPullActivityWishingPoolDrawRecordsReq(mActivityId);
		
		// The description is formatted with a name list from the constant config. It stays hidden
		// until a reply with at least one record arrives.
		mGARBEZOTextTxtdesc.text = LocalizationMgr.Format("Text_Actv_WishingPool_RecordDesc",CConstCfg.Instance.ActvWishingPoolNameList);
		mGoTxtdesc.SetActive(false);
		mLoopVerticalScrollRectLoopScrollRect.gameObject.SetActive(false);
		// Until the reply arrives only the no-winner text is visible, so rows cached during an
		// earlier show are not displayed in the meantime.
		mGoTextNoPerosonWin.SetActive(true);
	}
	
	protected override void OnHidden()
	{
		base.OnHidden();
	}
	
	protected override void RegisterEvent()
	{
		base.RegisterEvent();
		EventMgr.I.RegisterEvent<List<ActivityWishingPoolDrawRecord>>(TEventType.PullActivityWishingPoolDrawRecords,
			this.OnPullActivityWishingPoolDrawRecords, this);
	}

	
	protected override void UnregisterEvent()
	{
		base.UnregisterEvent();
		EventMgr.I.UnregisterEvent(this);
	}

	
	//<<--编辑器标记开始，请不要删除或修改此行
	private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
	{
		base.CloseSelf();
	}
	
	private void OnAutoLoad()
	{
		this.mGoTextNoPerosonWin = this.GameObject.FindByFullPath("Animation/Text_NoPerosonWin");
		this.mGoLoopScrollRect = this.GameObject.FindByFullPath("Animation/LoopScrollRect");
		this.mGoLine = this.GameObject.FindByFullPath("Animation/LoopScrollRect/Viewport/Line");
		this.mGoTxtdesc = this.GameObject.FindByFullPath("Animation/txtdesc");
		this.mLoopVerticalScrollRectLoopScrollRect = this.GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Animation/LoopScrollRect");
		this.mGARBEZOTextTxtdesc = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Animation/txtdesc");
		UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Animation/btn_close", this.OnBtnBtnCloseTrigger, out this.mBtnBtnClose );
	}

	#endregion

	#region 数据刷新、点击

	private void OnPullActivityWishingPoolDrawRecords(List<ActivityWishingPoolDrawRecord> drawRecords)
	{
		mDrawRecords.Clear();
		mDrawRecords.AddRange(drawRecords);
		// All three visibility flags depend only on the record count. With 0 records only the
		// no-winner text shows; with 3 records the description and the list show and the no-winner
		// text is hidden.
		mGoTextNoPerosonWin.SetActive(mDrawRecords.Count <= 0);
		mGoTxtdesc.SetActive(mDrawRecords.Count > 0);
		mLoopVerticalScrollRectLoopScrollRect.gameObject.SetActive(mDrawRecords.Count > 0);

		mLoopVerticalScrollRectLoopScrollRect.totalCount = mDrawRecords.Count;
		mLoopVerticalScrollRectLoopScrollRect.RefreshCells();
	}

	private void RefreshDrawRecordItem(LineItem lineItem, int index)
	{
		// Rows whose index falls outside the cache are skipped and keep their previous content.
		if (index < 0 || index >= mDrawRecords.Count)
		{
			return;
		}
		
		lineItem.BindData(mDrawRecords[index]);
	}
	//>>--编辑器标记结束，请不要删除或修改此行
	#endregion
	#region UI子模块类
	[UINodeDescribe(typeof(UIActvWinnerList), "Animation/LoopScrollRect/Viewport/Line")]
	class LineItem: UIWidget
	{
		#region 自动标记的属性
		/// <summary>
		/// Pairs of player id and reward, one per child text row, rebuilt from drawRecord.rewards
		/// on every bind.
		/// </summary>
		List<KeyValuePair<long, EndowItemData>> mRewardInfo = new List<KeyValuePair<long, EndowItemData>>();
		
		private GameObject mGoContent;

		private GameObject mGoTxtdesc;

		private GARBEZOText mGARBEZOTextTitle;

		private ChildGroupController mChildGroupControllerContent;
		#endregion


		#region 自动标记的函数
		protected override void OnLoad()
		{
			this.OnAutoLoad();
			// Connects the child group's refresh callback to BindTxtData, so each child text is
			// filled from mRewardInfo by its index.
			mChildGroupControllerContent.AddRefreshBarEvent<TxtdescItem>(BindTxtData);
		}
		//<<--编辑器标记开始，请不要删除或修改此行
		private void BindTxtData(int index, TxtdescItem item)
		{
			if (index < 0 || index >= mRewardInfo.Count)
			{
				return;
			}
			item.BindData(mRewardInfo[index].Key, mRewardInfo[index].Value);
		}

		public void BindData(ActivityWishingPoolDrawRecord drawRecord)
		{
			
			mGARBEZOTextTitle.text =  LocalizationMgr.Format("Text_Actv_WishingPool_RecordTime", UIHelper.FormatTimestamp(drawRecord.drawTime, "/"));
			mRewardInfo.Clear();
			// The child count follows the reward count, so a record with 2 rewarded players gets 2
			// text rows, each bound through BindTxtData.
			mRewardInfo.AddRange(drawRecord.rewards.ToList());
			mChildGroupControllerContent.RefreshChildCount(mRewardInfo.Count);
		}

		public LineItem()
		{
		}
		public LineItem(GameObject go)
		{
			this.GameObject = go;
		}
		public GameObject GoContent
		{
			get { return this.mGoContent; }
		}
		
		public GameObject GoTxtdesc
		{
			get { return this.mGoTxtdesc; }
		}
		
		public GARBEZOText GARBEZOTextTitle
		{
			get { return this.mGARBEZOTextTitle; }
		}
		
		public ChildGroupController ChildGroupControllerContent
		{
			get { return this.mChildGroupControllerContent; }
		}
		
		private void OnAutoLoad()
		{
			this.mGoContent = this.mGo.FindByFullPath("Content");
			this.mGoTxtdesc = this.mGo.FindByFullPath("Content/txtdesc");
			this.mGARBEZOTextTitle = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("BgNormal/Title");
			this.mChildGroupControllerContent = this.mGo.GetComponent<ChildGroupController>("Content");
		}

		#endregion
	}

	[UINodeDescribe(typeof(UIActvWinnerList), "Animation/LoopScrollRect/Viewport/Line/Content/txtdesc")]
	class TxtdescItem: UIWidget
	{
		#region 自动标记的属性
		
		private GARBEZOText mGARBEZOTextTxtdesc;
		#endregion


		#region 自动标记的函数
		protected override void OnLoad()
		{
			this.OnAutoLoad();
		}

		public void BindData(long playerId,EndowItemData endowItemData)
		{
			// The text component is passed to ShowPlayerBasicCacheInfo. The callback then reuses
			// whatever text the component holds at that point as the first format argument,
			// followed by the localized item name and the digit-grouped amount.
			UIHelper.ShowPlayerBasicCacheInfo(playerId, mGARBEZOTextTxtdesc, null, null, null, "", true, cache =>
			{
				CItemCfg cItemCfg = CItem.I(endowItemData.itemID);
				// An item id with no config leaves the text without the reward part.
				if (cItemCfg != null)
				{
					var itemName = LocalizationMgr.Get(cItemCfg.Name);
					mGARBEZOTextTxtdesc.text = LocalizationMgr.Format("Text_Actv_WishingPool_RewardList",mGARBEZOTextTxtdesc.text,
						itemName, UIHelper.ThreeDigitsCommaSeparated(endowItemData.num));
				}
			});
		}

		public TxtdescItem()
		{
		}
		public TxtdescItem(GameObject go)
		{
			this.GameObject = go;
		}
		public GARBEZOText GARBEZOTextTxtdesc
		{
			get { return this.mGARBEZOTextTxtdesc; }
		}
		
		private void OnAutoLoad()
		{
			this.mGARBEZOTextTxtdesc = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("");
		}

		#endregion
	}
	#endregion
}
// BlockContentEnd
}
