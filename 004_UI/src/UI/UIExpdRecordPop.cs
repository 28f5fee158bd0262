/*
 * Shows a popup with three tabs of transport-activity mail records. Each tab is a list of mail
 * briefs filtered to the current activity and shown newest first in a looping vertical scroll
 * list. Choosing a tab shows its panel, rebuilds that tab's list from the mail cache and updates
 * the shared empty-state tip. The loop lists pull rows by index through the Provide callbacks, so
 * each list's Count and its scroll rect's totalCount must stay in step. A mail-deletion notice
 * rebuilds the visible tab only when one of its rows was deleted.
 */
using UI;
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Activity;
using Logic;
using GameEvent;
using TGS;

namespace UI
{
[Identifier(-1211750665)]
[UIDescribe("Assets/Res/UI/Prefab/ActvExpdTransport/UIExpdRecordPop.prefab", "Window", (UILabel)0)]
public class UIExpdRecordPop : UIBase<UIExpdRecordPopData>
{
	/// <summary>
	/// Per-tab row sources, refilled on each refresh: tab 0 reads mPlunderList, tab 1 mEscortList
	/// and tab 2 mPlunderOtherList.
	/// </summary>
	private List<MailBriefEx> mEscortList = new List<MailBriefEx>();
	private List<MailBriefEx> mPlunderList = new List<MailBriefEx>();
	private List<MailBriefEx> mPlunderOtherList = new List<MailBriefEx>();
	
	/// <summary>
	/// Copied from the window data on each show, used to filter mails and passed on to row widgets
	/// and the hatred popup.
	/// </summary>
	private long mActivityId;
	/// <summary>
	/// Index of the tab last clicked; OnDelMailNtf uses it to pick which list to check.
	/// </summary>
	private int mTableIndex;

	protected GameObject mGoPlunder;
	protected GameObject mGoEscort;
	protected GameObject mGoUIPlunderReward;
	protected GameObject mGoUIEscortReward;
	protected GameObject mGoNullTip;
	protected GameObject mGoPlunderNull;
	protected GameObject mGoEscortNull;
	protected GameObject mGoPlunderOther;
	protected GameObject mGoUIPlunderOther;
	protected GameObject mGoPlunderOtherNull;
	protected TabGroupController mTabGroupControllerTab;
	protected LoopVerticalScrollRect mLoopVerticalScrollRectPlunder;
	protected LoopVerticalScrollRect mLoopVerticalScrollRectEscort;
	protected LoopVerticalScrollRect mLoopVerticalScrollRectPlunderOther;
	protected GameObject mBtnBtnHatred;
	protected GameObject mBtnBtnClose;
	
	protected override void OnLoad()
	{
		OnAutoLoad();

		mTabGroupControllerTab.AddAnyButtonClickEvent(OnClickTab);
		// Each loop list gets its row template and a provider that binds a row index to a mail
		// from the matching list.
		LoopScrollFactory.Create<UIPlunderReward>(mLoopVerticalScrollRectPlunder, mGoUIPlunderReward, ProvidePlunderedData);
		LoopScrollFactory.Create<UIEscortReward>(mLoopVerticalScrollRectEscort, mGoUIEscortReward, ProvideEscortData);
		LoopScrollFactory.Create<UIPlunderOther>(mLoopVerticalScrollRectPlunderOther, mGoUIPlunderOther, ProvidePlunderOtherData);
	}
	
	protected override void OnShown()
	{
		base.OnShown();
		// Set before switching tabs, since any refresh the switch triggers filters mails by this
		// id.
		mActivityId = Data.activityId;
		mTabGroupControllerTab.SwitchTab(0, true);
	}

	protected override void OnHidden()
	{
		base.OnHidden();
	}

	protected override void RegisterEvent()
	{
		base.RegisterEvent();
		
		EventMgr.I.RegisterEvent<List<long>>(TEventType.DelMailNtf, OnDelMailNtf, this);
	}

	protected override void UnregisterEvent()
	{
		base.UnregisterEvent();
		
		EventMgr.I.UnregisterEvent(this);
	}

	private void OnClickTab(int tabIndex)
	{
		mTableIndex = tabIndex;
		mGoEscort.SetActive(tabIndex == 1);
		mGoPlunder.SetActive(tabIndex == 0);
		mGoPlunderOther.SetActive(tabIndex == 2);
		// Every tab click rebuilds that tab's list from the mail cache, so hidden tabs need not
		// track deletions.
		switch (tabIndex)
		{
			case 0:
				RefreshPlunderedInfo();
				break;
			case 1:
				RefreshEscortInfo();
				break;
			case 2:
				RefreshPlunderInfo();
				break;
		}
	}

	/// <summary>
	/// Builds the tab 2 list from mail type 12. It keeps mails whose template number is in
	/// TableConst.TransportPlunderAttackMailIds and whose transport info names this activity. If
	/// the mail map or the activity data is missing, it returns before clearing, leaving the
	/// previous list and tips in place.
	/// </summary>
	private void RefreshPlunderInfo()
	{
		var mailBriefExs = GetMailBriefExs(12);
		if (mailBriefExs == null)
		{
			return;
		}

		var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
		if (activityData == null)
		{
			return;
		}
		
		mPlunderOtherList.Clear();
		mPlunderOtherList.AddRange(mailBriefExs.Values.Where(mailBrief =>
		{
			// A missing TitleExtraInfo maps to template 0, and a missing transportExtraInfo makes
			// the activity comparison false, so such mails are dropped.
			if (TableConst.TransportPlunderAttackMailIds.Contains(mailBrief.TitleExtraInfo?.mailTemplateNo ?? 0))
			{
				return mailBrief.TitleExtraInfo?.transportExtraInfo?.activityId == mActivityId;
			}
			return false;
		}));
		// Sorts descending by CreateTime: rows created at 200 and 100 come out as 200 then 100.
		mPlunderOtherList.Sort((a,b)=> { return b.CreateTime.CompareTo(a.CreateTime); });
		
		// The shared NullTip parent shows whenever the active list is empty, and only this tab's
		// child tip is enabled under it.
		mGoNullTip.SetActive(mPlunderOtherList.Count <= 0);
		mGoPlunderNull.SetActive(false);
		mGoEscortNull.SetActive(false);
		mGoPlunderOtherNull.SetActive(mPlunderOtherList.Count <= 0);
		// totalCount is set from the fresh list before RefreshCells, so the provider's bounds
		// check matches the rows requested.
		mLoopVerticalScrollRectPlunderOther.totalCount = mPlunderOtherList.Count;
		mLoopVerticalScrollRectPlunderOther.RefreshCells(true);
	}

	/// <summary>
	/// Builds the tab 0 list from the same mail type 12, keeping only template 2006011 mails for
	/// this activity, with the same early returns and newest-first order.
	/// </summary>
	private void RefreshPlunderedInfo()
	{
		var mailBriefExs = GetMailBriefExs(12);
		if (mailBriefExs == null)
		{
			return;
		}

		var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
		if (activityData == null)
		{
			return;
		}
		
		mPlunderList.Clear();
		mPlunderList.AddRange(mailBriefExs.Values.Where(mailBrief =>
		{
			if ((mailBrief.TitleExtraInfo?.mailTemplateNo ?? 0) == 2006011)
			{
				return mailBrief.TitleExtraInfo?.transportExtraInfo?.activityId == mActivityId;
			}
			return false;
		}));
		mPlunderList.Sort((a,b)=> { return b.CreateTime.CompareTo(a.CreateTime); });
		
		mGoNullTip.SetActive(mPlunderList.Count <= 0);
		mGoPlunderNull.SetActive(mPlunderList.Count <= 0);
		mGoEscortNull.SetActive(false);
		mGoPlunderOtherNull.SetActive(false);
		mLoopVerticalScrollRectPlunder.totalCount = mPlunderList.Count;
		mLoopVerticalScrollRectPlunder.RefreshCells(true);
	}
	
	/// <summary>
	/// Builds the tab 1 list from mail type 13, filtering by activity id alone with no template
	/// check.
	/// </summary>
	private void RefreshEscortInfo()
	{
		var mailBriefExs = GetMailBriefExs(13);
		if (mailBriefExs == null)
		{
			return;
		}

		var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
		if (activityData == null)
		{
			return;
		}
		
		mEscortList.Clear();
		mEscortList.AddRange(mailBriefExs.Values.Where(mailBrief =>
		{
			return mailBrief.TitleExtraInfo?.transportExtraInfo?.activityId == mActivityId;
		}));
		mEscortList.Sort((a,b)=> { return b.CreateTime.CompareTo(a.CreateTime); });
		
		mGoNullTip.SetActive(mEscortList.Count <= 0);
		mGoPlunderNull.SetActive(false);
		mGoPlunderOtherNull.SetActive(false);
		mGoEscortNull.SetActive(mEscortList.Count <= 0);
		mLoopVerticalScrollRectEscort.totalCount = mEscortList.Count;
		mLoopVerticalScrollRectEscort.RefreshCells(true);
	}

	/// <summary>
	/// Refreshes only the visible tab, and only when one of its listed mail ids is in the deleted
	/// set. For example, deleting id 5 while tab 1 lists ids 3 and 5 rebuilds the escort list.
	/// </summary>
	private void OnDelMailNtf(List<long> deletedMailIds)
	{
		switch (mTableIndex)
		{
			case 0:
				if (mPlunderList.Any(mailBriefEx => deletedMailIds.Contains(mailBriefEx.MailId)))
				{
					RefreshPlunderedInfo();
				}
				break;
			case 1:
				if (mEscortList.Any(mailBriefEx => deletedMailIds.Contains(mailBriefEx.MailId)))
				{
					RefreshEscortInfo();
				}
				break;
			case 2:
				if (mPlunderOtherList.Any(mailBriefEx => deletedMailIds.Contains(mailBriefEx.MailId)))
				{
					RefreshPlunderInfo();
				}
				break;
		}
	}

	private IReadOnlyDictionary<long, MailBriefEx> GetMailBriefExs(int mailType)
	{
		// Each refresh handles a null result by returning early.
		return Singleton<TgsHelper>.Instance.GetMailBriefs(mailType);
	}

	private void ProvidePlunderedData(UIPlunderReward reward, int index)
	{
		// Ignores indexes outside the list, such as a cell requested after the list shrank.
		if (index < 0 || index >= mPlunderList.Count)
		{
			return;
		}

		reward.RefreshReward(mPlunderList[index], mActivityId);
	}
	
	private void ProvideEscortData(UIEscortReward reward, int index)
	{
		if (index < 0 || index >= mEscortList.Count)
		{
			return;
		}

		reward.RefreshReward(mEscortList[index], mActivityId);
	}
	
	private void ProvidePlunderOtherData(UIPlunderOther reward, int index)
	{
		if (index < 0 || index >= mPlunderOtherList.Count)
		{
			return;
		}

		reward.RefreshReward(mPlunderOtherList[index], mActivityId);
	}
	
	private void OnBtnBtnHatredTrigger(GameObject go, PointerEventData data)
	{
		WndMgr.Show<UIExpdHatredPop>(new UIExpdHatredPopData() { activityId = mActivityId });
	}
	private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
	{
		CloseSelf();
	}
	private void OnAutoLoad()
	{
		mGoPlunder = GameObject.FindByFullPath("Root/Plunder");
		mGoEscort = GameObject.FindByFullPath("Root/Escort");
		mGoUIPlunderReward = GameObject.FindByFullPath("Root/Plunder/Viewport/UIPlunderReward");
		mGoUIEscortReward = GameObject.FindByFullPath("Root/Escort/Viewport/Content/UIEscortReward");
		mGoNullTip = GameObject.FindByFullPath("Root/NullTip");
		mGoPlunderNull = GameObject.FindByFullPath("Root/NullTip/Plunder");
		mGoEscortNull = GameObject.FindByFullPath("Root/NullTip/Escort");
		mGoPlunderOther = GameObject.FindByFullPath("Root/PlunderOther");
		mGoUIPlunderOther = GameObject.FindByFullPath("Root/PlunderOther/Viewport/Content/UIPlunderOther");
		mGoPlunderOtherNull = GameObject.FindByFullPath("Root/NullTip/PlunderOther");
		mTabGroupControllerTab = GameObject.GetComponent<TabGroupController>("Root/Tab");
		mLoopVerticalScrollRectPlunder = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Plunder");
		mLoopVerticalScrollRectEscort = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Escort");
		mLoopVerticalScrollRectPlunderOther = GameObject.GetComponent<LoopVerticalScrollRect>("Root/PlunderOther");
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/BtnHatred", OnBtnBtnHatredTrigger, out mBtnBtnHatred);
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
	}
}
}
