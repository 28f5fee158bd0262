/*
 * Shows an activity invitation in two views, a reel and a mail. Clicking the reel's background
 * hides the reel and shows the mail. The mail's button opens the panel of the activity given in
 * the window data and then closes this window. OnShown stores that activity id and fills the mail
 * title with the player's name. OnAutoLoad wires both click handlers during OnLoad.
 */
using System;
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
[Identifier(-1561829205)]
[UIDescribe("Assets/Res/UI/Prefab/ActvVoyage/UIActvVoyageInvite.prefab", "Window", UILabel.ModelNone)]
public class UIActvVoyageInvite : UIBase<UIActivityData>
{
	#region 自动标记的属性
	/// <summary>
	/// Copied from the window data on every show and read by OnBtnBtnTrigger, so the button acts on
	/// the activity of the latest show.
	/// </summary>
	long mActivityId;


	protected GameObject mGoMail;
	protected GameObject mGoReel;

	protected GARBEZOText mGARBEZOTextTips1;

	protected GameObject mBtnBG;
	protected GameObject mBtnBtn;
	#endregion
	
	#region 自动标记的函数
	protected override void OnLoad()
	{
		this.OnAutoLoad();
	}
	
	protected override void OnShown()
	{
		base.OnShown();

		mActivityId = base.Data.ActivityId;
		
		// The localized title template gets one format argument, the player's name read from
		// BasicMeta.
		mGARBEZOTextTips1.text = LocalizationMgr.Format("Text_ActvVoyage_Mail_Title", Logic.G.Player.GetMeta<Logic.BasicMeta>().Name);
	}
	
	protected override void OnHidden()
	{
		base.OnHidden();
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
	
	private void OnBtnBGTrigger(GameObject go, PointerEventData data)
	{
		// Only visibility changes here. The mail text was already filled in OnShown, so nothing is
		// recomputed.
		this.mGoMail.SetActive(true);
		this.mGoReel.SetActive(false);
	}

	private void OnBtnBtnTrigger(GameObject go, PointerEventData data)
	{
		// The activity panel is opened before this window closes itself.
		UIHelper.OpenActivityPanel(this.mActivityId, false);
		base.CloseSelf();
	}

	private void OnAutoLoad()
	{
		mGoMail = this.GameObject.FindByFullPath("Root/Mail");
		mGoReel = this.GameObject.FindByFullPath("Root/Reel");
		this.mGARBEZOTextTips1 = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Mail/Content/Txt/Tips1");
		UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Reel/BG", this.OnBtnBGTrigger, out this.mBtnBG );
		UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Mail/Content/Btn", this.OnBtnBtnTrigger, out this.mBtnBtn );
	}

	#endregion
}
// BlockContentEnd
}
