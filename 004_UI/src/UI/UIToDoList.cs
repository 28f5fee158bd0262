/*
 * Builds a to-do window that gathers the player's pending work into sections: soldier recruitment,
 * library, KVK and port research, building upgrade queues, troop queues, daily alliance donation
 * and the Jinhai certificate daily reward. Each list section keeps an ID list. Its Refresh method
 * rebuilds that list from the player's meta data and passes its size to a ChildGroupController as
 * a child count, and the matching Bind callback gets an index into the same list and fills a
 * nested widget. OnLoad must look up the nodes before the bind callbacks are attached. OnShown
 * refreshes every section, and registered game events re-run just the Refresh methods they affect.
 * Widgets kill their tweens and stop their countdowns at the start of each Refresh, so a widget
 * refreshed again does not keep an old timer running.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameCommon.Pool;
using UnityEngine.EventSystems;
using Cysharp.Threading.Tasks;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Utils;
using Object = UnityEngine.Object;
using EventTriggerType = GARBEZO.EventTriggerType;


namespace UI {
/// <summary>
/// Ties the window class to its prefab path; every node path used below is relative to the root of
/// that prefab.
/// </summary>
[Identifier(874280355)]
[UIDescribe("Assets/Res/UI/Prefab/Guide/UIToDoList.prefab", "Window")]
public class UIToDoList : UIBase {
	/// <summary>
	/// Section roots and row templates, looked up by OnAutoLoad. They stay null until OnLoad has
	/// run.
	/// </summary>
	protected GameObject mGoUIToDoTroopUnit;
	protected GameObject mGoSoldierRoot;
	protected GameObject mGoTechRoot;
	protected GameObject mGoTroopRoot;
	protected GameObject mGoTDRecruitItem;
	protected GameObject mGoUIToDoTechUnit;
	protected GameObject mGoBuildingRoot;
	protected GameObject mGoTDBuildingItem;
	protected GameObject mGoGuildDonateRoot;
	protected GameObject mGoPortTechRoot;
	protected GameObject mGoUIToDoPortUnit;
	protected GameObject mGoKVKResearch;
	protected GameObject mGoJinhaiCertificates;
	
	/// <summary>
	/// Controllers that create and size the rows of each list section. The Refresh methods set
	/// their child counts.
	/// </summary>
	protected ChildGroupController mChildControllerSoldier;
	protected ChildGroupController mChildControllerTech;
	protected ChildGroupController mChildControllerTroop;
	protected ChildGroupController mChildControllerBuilding;
	
	/// <summary>
	/// Progress bar and "done/max" label of the daily alliance donation row.
	/// </summary>
	protected Slider mSliderGuildDonate;
	protected GARBEZOText mTextGuildDonateCount;
	
	protected ChildGroupController mChildControllerPort;

	protected ChildGroupController mChildGroupKVKTech;

	/// <summary>
	/// Countdown label and bar of the Jinhai certificate row. RefreshMichelin drives them, and
	/// OnHidden stops this label's timer.
	/// </summary>
	protected GARBEZOText mGARBEZOTextRecruitLeftTime;
	protected Slider mSliderSlider;
	protected GARBEZOText mGARBEZOTextJinhaiStateDesc;
	protected GameObject mBtnClose;
	protected GameObject mBtnGuildDonateGo;
	protected GameObject mBtnJinhai;
	protected GameObject mBtnUIBtnCommonJinhai;
	/// <summary>
	/// Resolves every node by its full path from the prefab root. A renamed or moved node in the
	/// prefab leaves the matching field null. The four AddListener calls also return the clicked
	/// button objects through their out parameters.
	/// </summary>
	private void OnAutoLoad() {
		mGoUIToDoTroopUnit = GameObject.FindByFullPath("Root/List/Viewpoint/Content/TroopRoot/Content/UIToDoTroopUnit");
		mGoSoldierRoot = GameObject.FindByFullPath("Root/List/Viewpoint/Content/SoldierRoot");
		mGoTechRoot = GameObject.FindByFullPath("Root/List/Viewpoint/Content/TechRoot");
		mGoTroopRoot = GameObject.FindByFullPath("Root/List/Viewpoint/Content/TroopRoot");
		mGoTDRecruitItem = GameObject.FindByFullPath("Root/List/Viewpoint/Content/SoldierRoot/Content/TDRecruitItem");
		mGoUIToDoTechUnit = GameObject.FindByFullPath("Root/List/Viewpoint/Content/TechRoot/Content/UIToDoTechUnit");
		mGoBuildingRoot = GameObject.FindByFullPath("Root/List/Viewpoint/Content/BuildingRoot");
		mGoTDBuildingItem = GameObject.FindByFullPath("Root/List/Viewpoint/Content/BuildingRoot/Content/TDBuildingItem");
		mGoGuildDonateRoot = GameObject.FindByFullPath("Root/List/Viewpoint/Content/GuildDonateRoot");
		mGoPortTechRoot = GameObject.FindByFullPath("Root/List/Viewpoint/Content/PortTechRoot");
		mGoUIToDoPortUnit = GameObject.FindByFullPath("Root/List/Viewpoint/Content/PortTechRoot/Content/UIToDoPortUnit");
		mGoKVKResearch = GameObject.FindByFullPath("Root/List/Viewpoint/Content/KVKResearch");
		mGoJinhaiCertificates = GameObject.FindByFullPath("Root/List/Viewpoint/Content/JinhaiCertificates");
		
		mChildControllerSoldier = GameObject.GetComponent<ChildGroupController>("Root/List/Viewpoint/Content/SoldierRoot");
		mChildControllerTech = GameObject.GetComponent<ChildGroupController>("Root/List/Viewpoint/Content/TechRoot");
		mChildControllerTroop = GameObject.GetComponent<ChildGroupController>("Root/List/Viewpoint/Content/TroopRoot");
		mChildControllerBuilding = GameObject.GetComponent<ChildGroupController>("Root/List/Viewpoint/Content/BuildingRoot");
		
		mSliderGuildDonate = GameObject.GetComponent<Slider>("Root/List/Viewpoint/Content/GuildDonateRoot/Content/TDDoDonateItem/Slider");
		mTextGuildDonateCount = GameObject.GetComponent<GARBEZOText>("Root/List/Viewpoint/Content/GuildDonateRoot/Content/TDDoDonateItem/Slider/txt_count");
		
		mChildControllerPort = GameObject.GetComponent<ChildGroupController>("Root/List/Viewpoint/Content/PortTechRoot");
		mChildGroupKVKTech = GameObject.GetComponent<ChildGroupController>("Root/List/Viewpoint/Content/KVKResearch");

		mGARBEZOTextRecruitLeftTime = GameObject.GetComponent<GARBEZOText>("Root/List/Viewpoint/Content/JinhaiCertificates/Content/UIToDoTechUnit/Slider/RecruitLeftTime");
		mSliderSlider = GameObject.GetComponent<Slider>("Root/List/Viewpoint/Content/JinhaiCertificates/Content/UIToDoTechUnit/Slider");
		mGARBEZOTextJinhaiStateDesc = GameObject.GetComponent<GARBEZOText>("Root/List/Viewpoint/Content/JinhaiCertificates/Content/UIToDoTechUnit/TechStateDesc");

		UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/BG/UITitle/Return", OnBtnCloseTrigger, out mBtnClose);
		UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/List/Viewpoint/Content/GuildDonateRoot/Content/TDDoDonateItem/Btn/UIBtnCommon", OnBtnGuildDonateGoTrigger, out mBtnGuildDonateGo);
		UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/List/Viewpoint/Content/JinhaiCertificates/Content/UIToDoTechUnit/Btn/BtnFinish", OnBtnJinhaiTrigger, out mBtnJinhai);
		UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/List/Viewpoint/Content/JinhaiCertificates/Content/UIToDoTechUnit/Btn/UIBtnCommon", OnBtnUIBtnCommonJinhaiTrigger, out mBtnUIBtnCommonJinhai);
	}
	

    /// <summary>
    /// Per-section data lists. Each one is cleared and rebuilt by its Refresh method, and its Count
    /// becomes the child count, so the matching Bind callback can index it safely.
    /// </summary>
    private List<long> mTroopIDs = new List<long>();
    private List<int> mSoldierTypes = new List<int>();
    private List<int> mResearchIDs = new List<int>();
    private List<int> mKVKResearchIDs = new List<int>();
    private List<int> mBuildingIDs = new List<int>();
    private List<int> mPortIDs = new List<int>();

    /// <summary>
    /// The lookups must run first, because the controllers used below are null until OnAutoLoad
    /// assigns them.
    /// </summary>
    protected override void OnLoad()
    {
        OnAutoLoad();

        // Each call attaches the callback that fills one row from the index the controller passes
        // in.
        mChildControllerSoldier.AddRefreshBarEvent<UITDRecruitItem>(BindRecruitData);
        mChildControllerBuilding.AddRefreshBarEvent<UITDBuildingItem>(BindBuildingData);
        mChildControllerTroop.AddRefreshBarEvent<UIToDoTroopUnit>(BindTroopData);
        mChildControllerTech.AddRefreshBarEvent<UIToDoTechUnit>(BindTechData);
        mChildGroupKVKTech.AddRefreshBarEvent<UIToDoTechUnit>(BindKVKTechData);
        mChildControllerPort.AddRefreshBarEvent<UIToDoPortUnit>(BindPortData);
    }

    /// <summary>
    /// Rebuilds every section from current meta data each time the window appears, so it needs no
    /// state from an earlier showing.
    /// </summary>
    protected override void OnShown()
    {
        base.OnShown();

        RefreshRecruit();
        RefreshTech();
        RefreshKVKTech();
        RefreshBuilding();
        RefreshTroop();
        RefreshDonate();
        RefreshPort();
        RefreshMichelin();
    }

    /// <summary>
    /// Stops the Jinhai countdown and shrinks four of the list groups to zero children when the
    /// window hides.
    /// </summary>
    protected override void OnHidden()
    {
        base.OnHidden();

        UIHelper.StopTiming<GARBEZOText>(mGARBEZOTextRecruitLeftTime);
        mChildControllerSoldier.RefreshChildCount(0);
        mChildControllerTroop.RefreshChildCount(0);
        mChildControllerTech.RefreshChildCount(0);
        mChildGroupKVKTech.RefreshChildCount(0);
    }

    #region 事件

    /// <summary>
    /// Every registration passes this window as owner, so the single UnregisterEvent(this) call
    /// below removes all of them together.
    /// </summary>
    protected override void RegisterEvent()
    {
        base.RegisterEvent();

        // Troop updates and removals both rebuild the whole troop section and ignore the payload.
        EventMgr.I.RegisterEvent<List<alteria.TroopInfoData>>(TEventType.OnTroopUpdate, OnTroopUpdate, this);
        EventMgr.I.RegisterEvent<List<long>>(TEventType.OnRemoveTroop, OnRemoveTroop, this);
        EventMgr.I.RegisterEvent(TEventType.SoldierRecruitInfoChanged, OnSoldierRecruitInfoChanged, this);
        EventMgr.I.RegisterEvent<int>(TEventType.ResearchSpeedUpTimeChanged, OnResearchSpeedUpTimeChanged, this);
        // Starting, finishing, updating, cancelling or gem speed-up of any research refreshes the
        // library, KVK and port research sections together, whatever the research ID.
        EventMgr.I.RegisterEvent<int>(TEventType.StartResearchTech, OnRefreshTech, this);
        EventMgr.I.RegisterEvent<int>(TEventType.FinishResearchTech, OnRefreshTech, this);
        EventMgr.I.RegisterEvent<int>(TEventType.UpdateTechInfo, OnRefreshTech, this);
        EventMgr.I.RegisterEvent<int>(TEventType.CancelResearchTech, OnRefreshTech, this);
        EventMgr.I.RegisterEvent<int>(TEventType.GemSpeedUpResearchTech, OnRefreshTech, this);
        EventMgr.I.RegisterEvent<int>(TEventType.ResearchSpeedUpTimeChanged, OnRefreshTech, this);
        // Building events either re-check the sections gated on unlocked buildings or rebuild the
        // building queue.
        EventMgr.I.RegisterEvent<int>(TEventType.BuildingUnlocked, OnBuildingUnlocked, this);
        EventMgr.I.RegisterEvent<int>(TEventType.BuildingUpgradeStarted, OnBuildingUpgradeStarted, this);
        EventMgr.I.RegisterEvent<int, BuildingConst.BuildingUpgradeType>(TEventType.BuildingUpgradeFinished, OnBuildingUpgradeFinished, this);
        EventMgr.I.RegisterEvent<int>(TEventType.BuildingSpeedUpTimeChanged, OnBuildingUpgradeSpeedUpTimeChanged, this);
        // Both donation events re-read the donation count and limit.
        EventMgr.I.RegisterEvent(TEventType.UnionDonate, RefreshDonate, this);
        EventMgr.I.RegisterEvent(TEventType.UnionResDonateNumChanged, RefreshDonate, this);
        EventMgr.I.RegisterEvent(TEventType.CloseToDoList, OnCloseToDoList, this);
        EventMgr.I.RegisterEvent<long>(TEventType.UpdateReceiveMichelinDailyRewardTime, OnUpdateReceiveMichelinDailyRewardTime, this);
    }

    protected override void UnregisterEvent()
    {
        base.UnregisterEvent();

        EventMgr.I.UnregisterEvent(this);
    }

    #endregion

    #region 招募

    /// <summary>
    /// Reads the recruit info fresh from SoldierMeta at bind time instead of caching it. A null
    /// result puts the row into its idle state.
    /// </summary>
    private void BindRecruitData(int idx, UITDRecruitItem item)
    {
        var soldierType = mSoldierTypes[idx];
        var recruitInfo = G.Player.GetMeta<SoldierMeta>().GetSoldierRecruitInfo(soldierType);
        item.Refresh(soldierType, recruitInfo);
    }

    /// <summary>
    /// Keeps a soldier type only when the building mapped to it in CBuilding is unlocked. A type
    /// with no mapping is checked against building ID 0. The section is hidden when no type
    /// qualifies, and its child count is then zero.
    /// </summary>
    private void RefreshRecruit()
    {
        mSoldierTypes.Clear();
        var buildingMeta = G.Player.GetMeta<BuildingMeta>();
        foreach (var soldierType in SoldierConst.SoldierType.AllPlayerSoldierTypes)
        {
            var needBuildingID = CBuilding.Instance.SoldierTypeToBuildingID.GetValueOrDefault(soldierType, 0);
            if (buildingMeta.IsBuildingUnlocked(needBuildingID))
            {
                mSoldierTypes.Add(soldierType);
            }
        }
        mChildControllerSoldier.gameObject.SetActive(mSoldierTypes.Count > 0);
        mChildControllerSoldier.RefreshChildCount(mSoldierTypes.Count);
    }

    /// <summary>
    /// One recruitment row. It has three states: idle when there is no recruit info, counting down
    /// while progress is below 1, and ready to collect once progress reaches 1.
    /// </summary>
    [UINodeDescribe(typeof(UIToDoList), "Root/List/Viewpoint/Content/SoldierRoot/Content/TDRecruitItem")]
    private class UITDRecruitItem : UIWidget
    {
        private GameObject mGoBtnRecruitFinish;
        private GameObject mGoBtnRecruitCommon;
        private Slider mSliderRecruit;
        private GARBEZOText mTextRecruitStateDesc;
        private GARBEZOText mTextRecruitStateTitle;
        private GARBEZOText mTextBtnRecruitCommonTitle;
        private GARBEZOText mTextBtnRecruitFinishTitle;
        private GARBEZOText mTextRecruitLeftTime;
        private GARBEZOImage mImageIcon;
        private GameObject mBtnRecruitFinish;
        private GameObject mBtnRecruitCommon;

        /// <summary>
        /// Soldier type of the entry last passed to Refresh. The button handlers use it to re-query
        /// recruit state.
        /// </summary>
        private int mSoldierType;
        /// <summary>
        /// Linear slider tween of the current countdown, held so it can be killed before the row is
        /// refreshed again or hidden.
        /// </summary>
        private Tweener mSliderRecruitTween;
        
        public UITDRecruitItem()
        {
        }

        public UITDRecruitItem(GameObject go)
        {
            GameObject = go;
        }
        
        public GameObject GoBtnRecruitFinish => mGoBtnRecruitFinish;
        public GameObject GoBtnRecruitCommon => mGoBtnRecruitCommon;
        public Slider SliderRecruit => mSliderRecruit;
        public GARBEZOText TextRecruitStateDesc => mTextRecruitStateDesc;
        public GARBEZOText TextRecruitStateTitle => mTextRecruitStateTitle;
        public GARBEZOText TextBtnRecruitCommonTitle => mTextBtnRecruitCommonTitle;
        public GARBEZOText TextBtnRecruitFinishTitle => mTextBtnRecruitFinishTitle;
        public GARBEZOText TextRecruitLeftTime => mTextRecruitLeftTime;
        public GARBEZOImage ImageIcon => mImageIcon;
        public GameObject BtnRecruitFinish => mBtnRecruitFinish;
        public GameObject BtnRecruitCommon => mBtnRecruitCommon;

        /// <summary>
        /// Both the "Go" fields and the "Btn" fields are looked up from the same two paths, so each
        /// pair refers to the same button objects.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoBtnRecruitFinish = mGo.FindByFullPath("Btn/UIBtnUse");
            mGoBtnRecruitCommon = mGo.FindByFullPath("Btn/UIBtnCommon");
            mSliderRecruit = mGo.GetComponent<Slider>("Slider");
            mTextRecruitStateDesc = mGo.GetComponent<GARBEZOText>("RecruitStateDesc");
            mTextRecruitStateTitle = mGo.GetComponent<GARBEZOText>("RecruitStateTitle");
            mTextBtnRecruitCommonTitle = mGo.GetComponent<GARBEZOText>("Btn/UIBtnCommon/title");
            mTextBtnRecruitFinishTitle = mGo.GetComponent<GARBEZOText>("Btn/UIBtnUse/title");
            mTextRecruitLeftTime = mGo.GetComponent<GARBEZOText>("Slider/RecruitLeftTime");
            mImageIcon = mGo.GetComponent<GARBEZOImage>("Img/Icon");

            mBtnRecruitFinish = mGo.FindByFullPath("Btn/UIBtnUse");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnRecruitFinish, OnBtnRecruitFinishTrigger);
            mBtnRecruitCommon = mGo.FindByFullPath("Btn/UIBtnCommon");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnRecruitCommon, OnBtnRecruitCommonTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Stops the countdown and tween so no callback keeps updating a hidden row.
        /// </summary>
        protected override void OnHide()
        {
            UIHelper.StopTiming<GARBEZOText>(mTextRecruitLeftTime);
            ReleaseTween();
        }

        /// <summary>
        /// Clears any earlier tween and timer first, so that only one countdown drives the row at a
        /// time.
        /// </summary>
        public void Refresh(int soldierType, alteria.SoldierRecruitInfo recruitInfo)
        {
            mSoldierType = soldierType;

            ReleaseTween();
            UIHelper.StopTiming<GARBEZOText>(mTextRecruitLeftTime);

            UIHelper.SetImageWithDisplayKey(mImageIcon, SoldierConst.GetSoldierTypeIconDk(mSoldierType));

            // No recruit info means this soldier type is idle. The row then shows the type name
            // and a go-to-recruit button, and the bar stays hidden.
            if (recruitInfo == null)
            {
                mTextRecruitStateTitle.text = SoldierConst.GetSoldierTypeName(mSoldierType);
                mSliderRecruit.gameObject.SetActive(false);
                mTextRecruitStateDesc.gameObject.SetActive(true);
                mTextRecruitStateDesc.text = "Text_ToDo_Pop_Idle";
                mBtnRecruitFinish.gameObject.SetActive(false);
                mBtnRecruitCommon.gameObject.SetActive(true);
                mTextBtnRecruitCommonTitle.text = "Text_ToDo_Pop_GoTo_Soldier_Recruit";
                return;
            }

            // Progress is a fraction; at 1 or above the recruit is already done, so the row jumps
            // straight to the ready state.
            var progress = recruitInfo.GetPercent();
            if (progress >= 1)
            {
                OnSoldierRecruitTimeEnd(recruitInfo);
                return;
            }

            var cfg = CSoldier.I(recruitInfo.id);
            mTextRecruitStateTitle.text = cfg.Name;
            mSliderRecruit.gameObject.SetActive(true);
            mTextRecruitStateDesc.gameObject.SetActive(false);
            mBtnRecruitFinish.gameObject.SetActive(false);
            mBtnRecruitCommon.gameObject.SetActive(true);
            mTextBtnRecruitCommonTitle.text = "Text_Share_alliance_btn";
            // The bar starts at the current fraction and tweens linearly to 1 over the remaining
            // time. For example, progress 0.4 with leftTime 90000 ms gives a 90-second tween from
            // 0.4 to 1.
            mSliderRecruit.value = progress;
            var leftTime = recruitInfo.GetLeftTime();
            var seconds = leftTime / 1000.0f;
            mSliderRecruitTween = mSliderRecruit.DOValue(1, seconds).SetEase(Ease.Linear);
            mTextRecruitLeftTime.text = UIHelper.GetFormatTime(leftTime);
            // The countdown targets the end time after speed-ups. When it ends, the row switches
            // to the ready state. Each formatted value is recomputed from recruitInfo, so
            // speed-ups applied to that object show up in the label.
            UIHelper.StartTiming(mTextRecruitLeftTime, recruitInfo.GetEndTimeAfterSpeedUp(), null, "Text_CountDown_Finish", true, onEnd: () =>
            {
                OnSoldierRecruitTimeEnd(recruitInfo);
            }, onUpdateFormat: _ =>
            {
                return OnUpdateFormat(recruitInfo);
            }, false);
        }

        /// <summary>
        /// Formats the remaining time read from the recruit info at the moment of the call, not a
        /// value stored when the timer started.
        /// </summary>
        private string OnUpdateFormat(alteria.SoldierRecruitInfo recruitInfo)
        {
            return UIHelper.GetFormatTime(recruitInfo.GetLeftTime());
        }

        /// <summary>
        /// Ready state: stops the tween and timer, hides the bar and shows the finish button in
        /// place of the common button.
        /// </summary>
        private void OnSoldierRecruitTimeEnd(alteria.SoldierRecruitInfo recruitInfo)
        {
            ReleaseTween();
            UIHelper.StopTiming<GARBEZOText>(mTextRecruitLeftTime);

            var cfg = CSoldier.I(recruitInfo.id);
            mTextRecruitStateTitle.text = cfg.Name;
            mSliderRecruit.gameObject.SetActive(false);
            mTextRecruitStateDesc.gameObject.SetActive(true);
            mTextRecruitStateDesc.text = "Text_ToDo_Pop_Soldier_Recruit_Success";
            mBtnRecruitFinish.gameObject.SetActive(true);
            mTextBtnRecruitFinishTitle.text = "Text_Btn_recruit_success";
            mBtnRecruitCommon.gameObject.SetActive(false);
        }

        /// <summary>
        /// Kill stops the tween, and clearing the field lets later calls skip it.
        /// </summary>
        private void ReleaseTween()
        {
            if (mSliderRecruitTween != null)
            {
                mSliderRecruitTween.Kill();
                mSliderRecruitTween = null;
            }
        }

        #region 按钮事件

        /// <summary>
        /// The result is tested as a boolean and also passed to the error-tip popup. A failed
        /// finish shows an error tip, and success changes nothing here because the row is expected
        /// to refresh from events.
        /// </summary>
        private void OnBtnRecruitFinishTrigger(GameObject go, PointerEventData data)
        {
            var result = G.Player.GetMeta<SoldierMeta>().TryFinishRecruitSoldier(mSoldierType);
            if (!result)
            {
                UIHelper.PopErrCodeTips(result);
                return;
            }
        }

        /// <summary>
        /// Re-reads the recruit state at click time. The barracks window opens when the type is
        /// idle or still counting down, with a reason string telling the two cases apart. With no
        /// time left the click does nothing.
        /// </summary>
        private void OnBtnRecruitCommonTrigger(GameObject go, PointerEventData data)
        {
            var recruitInfo = G.Player.GetMeta<SoldierMeta>().GetSoldierRecruitInfo(mSoldierType);

            if (recruitInfo == null)
            {
                WndMgr.Show<UISoldierBarrack>(new UISoldierBarrackData()
                {
                    SoldierType = mSoldierType,
                    Reason = "UITDRecruitItem-RecruitInfoNull"
                });
                return;
            }

            if (recruitInfo.GetLeftTime() > 0)
            {
                WndMgr.Show<UISoldierBarrack>(new UISoldierBarrackData()
                {
                    SoldierType = mSoldierType,
                    Reason = "UITDRecruitItem-LeftTime"
                });
            }
        }

        #endregion
    }

    #endregion

    #region 研究

    /// <summary>
    /// The library section appears once a fixed building ID is unlocked. It then holds exactly one
    /// entry, the library's researching ID, whatever value that ID has, so the child count is 0 or
    /// 1.
    /// </summary>
    private void RefreshTech()
    {
        var techMeta = G.Player.GetMeta<TechMeta>();
        mResearchIDs.Clear();

        if (G.Player.GetMeta<BuildingMeta>().IsBuildingUnlocked(1425001))
        {
            mResearchIDs.Add(techMeta.GetLibraryResearchingIds());
            mChildControllerTech.gameObject.SetActive(true);
        }
        else
        {
            mChildControllerTech.gameObject.SetActive(false);
        }

        mChildControllerTech.RefreshChildCount(mResearchIDs.Count);
    }

    /// <summary>
    /// Passes the library group type so the shared tech widget reads the right research queue.
    /// </summary>
    private void BindTechData(int idx, UIToDoTechUnit item)
    {
        item.Show(mResearchIDs[idx], TechGroupType.LIBRARY);
    }

    #endregion
    
    #region KVKTech

    /// <summary>
    /// The KVK research section is gated on an active expedition season (config ID above zero).
    /// Like the library, it holds at most one researching ID.
    /// </summary>
    private void RefreshKVKTech()
    {
        var techMeta = G.Player.GetMeta<TechMeta>();
        mKVKResearchIDs.Clear();
        if (G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID > 0)
        {
            mKVKResearchIDs.Add(techMeta.GetResearchingIds(TechGroupType.KVK));
            mChildGroupKVKTech.gameObject.SetActive(true);
        }
        else
        {
            mChildGroupKVKTech.gameObject.SetActive(false);
        }

        mChildGroupKVKTech.RefreshChildCount(mKVKResearchIDs.Count);
    }

    private void BindKVKTechData(int idx, UIToDoTechUnit item)
    {
        item.Show(mKVKResearchIDs[idx], TechGroupType.KVK);
    }

    #endregion
    #region 部队

    /// <summary>
    /// The child count is the number of troop queue slots, not the number of troops. The ID list is
    /// still rebuilt so BindTroopData can tell filled slots from empty ones.
    /// </summary>
    private void RefreshTroop()
    {
        mChildControllerTroop.gameObject.SetActive(UIHelper.IsUnlock(FunctionType.WorldMap));

        var troopMeta = G.Player.GetMeta<TroopMeta>();
        mTroopIDs.Clear();
        troopMeta.GetTroopIDs(mTroopIDs);
        mChildControllerTroop.RefreshChildCount((int)troopMeta.TroopQueueNum);
    }

    /// <summary>
    /// Indices past the known troop IDs get a null troop, which marks an empty queue slot. For
    /// example, with 3 queue slots and 1 troop, index 0 gets that troop with number 1, and indices
    /// 1 and 2 get null with numbers 2 and 3. The last argument is true when there is more than one
    /// slot.
    /// </summary>
    private void BindTroopData(int idx, UIToDoTroopUnit item)
    {
        var troopMeta = G.Player.GetMeta<TroopMeta>();
        alteria.TroopInfoData troopInfo = null;
        if (idx < mTroopIDs.Count)
        {
            troopInfo = troopMeta.TryGetTroop(mTroopIDs[idx]);
        }
        item.Refresh(troopInfo, idx + 1, troopMeta.TroopQueueNum > 1);
    }

    #endregion

    #region 金海证

    /// <summary>
    /// The row appears while the player holds at least one certificate. If the daily reward was
    /// already taken today, the row counts down to the next daily reset. When that countdown ends
    /// this method runs again and re-checks the claim state. If the reward has not been taken, the
    /// claim button is shown with a full bar.
    /// </summary>
    private void RefreshMichelin()
    {
        var certificates = G.Player.GetMeta<MichelinMeta>().JinhaiCertificate;
        mGoJinhaiCertificates.SetActive(certificates > 0);

        if (certificates > 0)
        {
            var sameReceiveDailyRewardTime = GameTime.InSameDay(G.Player.GetMeta<MichelinMeta>().ReceiveDailyRewardTime);
            if (sameReceiveDailyRewardTime)
            {
                mBtnJinhai.SetActive(false);
                mBtnUIBtnCommonJinhai.SetActive(true);
                // The bar shows how much of the day has passed: (ONE_DAY - leftTime) / ONE_DAY.
                // For example, with a quarter of ONE_DAY left, the bar sits at 0.75, and it
                // reaches 1 as the reset arrives.
                UIHelper.StartTiming(mGARBEZOTextRecruitLeftTime, G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs, null, null, true, onEnd: RefreshMichelin, onUpdateFormat:(leftTime) =>
                    {
                        mSliderSlider.value = (GameTime.ONE_DAY - leftTime) * 1.0f / GameTime.ONE_DAY;
                        return UIHelper.GetFormatTime(leftTime);
                    }, false
                );
            }
            else
            {
                mBtnJinhai.SetActive(true);
                mBtnUIBtnCommonJinhai.SetActive(false);
                mGARBEZOTextRecruitLeftTime.text = "Text_Building_Star_Item_Gain_Slider";
                mSliderSlider.value = 1;
            }
        }
    }

    /// <summary>
    /// Already claimed today: shows a tip with the time left until the next daily reset
    /// (NextDayUpdateUtcTs minus the current game time). Otherwise it opens the item gain window.
    /// </summary>
    private void OnBtnJinhaiTrigger(GameObject go, PointerEventData data)
    {
        var sameReceiveDailyRewardTime = GameTime.InSameDay(G.Player.GetMeta<MichelinMeta>().ReceiveDailyRewardTime);
        if (sameReceiveDailyRewardTime)
        {
            var leftTime = G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs - GameTime.Time;
            UIHelper.PopTips(LocalizationMgr.Format("Text_Building_Star_Item_Gain",UIHelper.GetFormatTime(leftTime)));
            return;
        }
        WndMgr.Show<UIJinhaiItemGain>();
    }
    /// <summary>
    /// Same checks and outcomes as OnBtnJinhaiTrigger, wired to the second button of the Jinhai
    /// row.
    /// </summary>
    private void OnBtnUIBtnCommonJinhaiTrigger(GameObject go, PointerEventData data)
    {
        var sameReceiveDailyRewardTime = GameTime.InSameDay(G.Player.GetMeta<MichelinMeta>().ReceiveDailyRewardTime);
        if (sameReceiveDailyRewardTime)
        {
            var leftTime = G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs - GameTime.Time;
            UIHelper.PopTips(LocalizationMgr.Format("Text_Building_Star_Item_Gain",UIHelper.GetFormatTime(leftTime)));
            return;
        }
        WndMgr.Show<UIJinhaiItemGain>();
    }
    #endregion

    #region 赠礼

    /// <summary>
    /// Visibility follows the Union function unlock, even when the player has no union. In that
    /// case the label is cleared and the bar is zeroed.
    /// </summary>
    private void RefreshDonate()
    {
        mGoGuildDonateRoot.SetActive(UIHelper.IsUnlock(FunctionType.Union));

        var unionMeta = G.Player.GetMeta<UnionMeta>();
        if (!unionMeta.HaveUnion)
        {
            mTextGuildDonateCount.text = string.Empty;
            mSliderGuildDonate.value = 0;
            return;
        }

        // The donation limit comes from the config keyed by GameTime.Today.Day. For example, 3
        // donations against a limit of 10 gives "3/10" and a bar at 0.3. If no config exists for
        // that day, the earlier label and bar values stay.
        var unionDonateCfg = CUnionDonate.I(GameTime.Today.Day);
        if (unionDonateCfg != null)
        {
            mTextGuildDonateCount.text = $"{unionMeta.UnionResDonateNum}/{unionDonateCfg.MaxDonateCount}";
            mSliderGuildDonate.value = unionMeta.UnionResDonateNum * 1.0f / unionDonateCfg.MaxDonateCount;
        }
    }
    
    /// <summary>
    /// Without a union the click only shows a tip. Otherwise it opens the alliance warehouse with
    /// its donate view requested.
    /// </summary>
    private void OnBtnGuildDonateGoTrigger(GameObject go, PointerEventData data)
    {
        if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
        {
            UIHelper.PopTips("Text_union_not_joined_union");
            return;
        }
        WndMgr.Show<UIAllianceWarehouse>(new UIAllianceWarehouseData()
        {
            openDonate = true,
        });
    }
    
    #endregion

    #region 港口科技

    /// <summary>
    /// Gated on another fixed building ID. When unlocked, the list holds the single researching ID
    /// of the port group. When locked, the list is empty and the child count drops to zero.
    /// </summary>
    private void RefreshPort()
    {
        var unlock = G.Player.GetMeta<BuildingMeta>().IsBuildingUnlocked(1427001);
        mGoPortTechRoot.SetActive(unlock);
        mPortIDs.Clear();
        if (unlock)
        {
            var techMeta = G.Player.GetMeta<TechMeta>();
            var researchingID = techMeta.GetResearchingIds(TechGroupType.PORT);
            mPortIDs.Add(researchingID);
        }

        mChildControllerPort.RefreshChildCount(mPortIDs.Count);
    }

    /// <summary>
    /// Each port row gets its research ID directly; the widget reads the rest from TechMeta.
    /// </summary>
    private void BindPortData(int idx, UIToDoPortUnit item)
    {
        item.Show(mPortIDs[idx]);
    }

    /// <summary>
    /// One port research row. Research ID 0 is shown as an idle slot. A non-zero ID shows a running
    /// countdown with a go button, or a finished state with a finish button.
    /// </summary>
    [UINodeDescribe(typeof(UIToDoList), "Root/List/Viewpoint/Content/PortTechRoot/Content/UIToDoPortUnit")]
    private class UIToDoPortUnit : UIWidget
    {
        private GARBEZOImage mImagePortIcon;
        private GARBEZOText mTextPortStateTitle;
        private GARBEZOText mTextPortStateDesc;
        private Slider mSliderResearchPort;
        private GARBEZOText mTextSliderPort;
        private GameObject mBtnPortFinish;
        private GameObject mBtnPortGo;
        private GameObject mBtnPortUse;
        /// <summary>
        /// Research shown by this row, stored by Show and used by Refresh and the finish button.
        /// </summary>
        private int mResearchID;

        public UIToDoPortUnit()
        {
        }

        public UIToDoPortUnit(GameObject go)
        {
            GameObject = go;
        }
        public GARBEZOImage ImagePortIcon => mImagePortIcon;
        public GARBEZOText TextPortStateTitle => mTextPortStateTitle;
        public GARBEZOText TextPortStateDesc => mTextPortStateDesc;
        public Slider SliderResearchPort => mSliderResearchPort;
        public GARBEZOText TextSliderPort => mTextSliderPort;
        public GameObject BtnPortFinish => mBtnPortFinish;
        public GameObject BtnPortGo => mBtnPortGo;
        public GameObject BtnPortUse => mBtnPortUse;

        private void OnAutoLoad()
        {
            mImagePortIcon = mGo.GetComponent<GARBEZOImage>("Img/Icon");
            mTextPortStateTitle = mGo.GetComponent<GARBEZOText>("PortStateTitle");
            mTextPortStateDesc = mGo.GetComponent<GARBEZOText>("PortStateDesc");
            mSliderResearchPort = mGo.GetComponent<Slider>("Slider");
            mTextSliderPort = mGo.GetComponent<GARBEZOText>("Slider/RecruitLeftTime");
            mBtnPortFinish = mGo.FindByFullPath("Btn/BtnFinish");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnPortFinish, OnBtnPortFinishTrigger);
            mBtnPortGo = mGo.FindByFullPath("Btn/UIBtnCommon");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnPortGo, OnBtnPortGoTrigger);
            mBtnPortUse = mGo.FindByFullPath("Btn/UIBtnUse");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnPortUse, OnBtnPortUseTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        public void Show(int researchID)
        {
            mResearchID = researchID;
            Refresh();
        }
        protected override void OnHide()
        {
            base.OnHide();
        }
        
        /// <summary>
        /// Hides every button, the description and the bar, and stops the timer, so each branch
        /// below only turns on what its state needs.
        /// </summary>
        public void Refresh()
        {
            mBtnPortGo.SetActive(false);
            mBtnPortFinish.SetActive(false);
            mBtnPortUse.SetActive(false);
            mTextPortStateDesc.gameObject.SetActive(false);
            mSliderResearchPort.gameObject.SetActive(false);
            UIHelper.StopTiming<GARBEZOText>(mTextSliderPort);
            
            // ID 0 means nothing is researching in the port group: the row shows the slot title,
            // the idle description and a go button.
            if (mResearchID == 0)
            {
                mTextPortStateTitle.text = "Text_slotname_research";
                mTextPortStateDesc.gameObject.SetActive(true);
                mBtnPortGo.SetActive(true);
                return;
            }
            
            var ResearchName = TechUtils.GetResearchName(mResearchID);
            mTextPortStateTitle.text = ResearchName;
            var techMeta = G.Player.GetMeta<TechMeta>();
            var researchLeftTime = techMeta.GetLeftTime(mResearchID);
            mSliderResearchPort.gameObject.SetActive(true);

            // Positive left time means the research is still running. Zero or less is treated as
            // finished.
            if (researchLeftTime > 0)
            {
                mBtnPortGo.SetActive(true);
                mTextSliderPort.text = UIHelper.GetFormatTime(researchLeftTime);
                var researchingInfo = techMeta.GetTechResearchingInfo(mResearchID);
                var researchStartTime = researchingInfo?.researchStartTime ?? 0;
                // Total duration is end minus start. For example, start 1000 and end 61000 give
                // 60000, the span the timer uses to move the bar. The countdown target is the end
                // time minus researchUpTime, so speed-ups bring the finish earlier.
                var TotalTimems = (researchingInfo?.researchEndTime ?? 0) - researchStartTime;
                UIHelper.StartTiming(mTextSliderPort, researchingInfo.researchEndTime - researchingInfo.researchUpTime, null, "Text_CountDown_Finish", true, null, null, true, slider: mSliderResearchPort, sliderDuration:TotalTimems );
            }
            else
            {
                mTextSliderPort.text = "Text_CountDown_Finish";
                mSliderResearchPort.value = 1;
                mBtnPortFinish.SetActive(true);
            }
        }
        #region 按钮回调
        /// <summary>
        /// Any code other than success is shown as an error tip.
        /// </summary>
        private void OnBtnPortFinishTrigger(GameObject go, PointerEventData data)
        {
            var ret = G.Player.GetMeta<TechMeta>().FinishResearchTech(mResearchID);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
            }
        }
        private void OnBtnPortGoTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UITechPort>();
        }
        private void OnBtnPortUseTrigger(GameObject go, PointerEventData data)
        {
        }

        #endregion
    }
    #endregion
    

    #region 建造

    /// <summary>
    /// Builds one entry per upgrade queue slot. Free slots come first as 0, then the IDs being
    /// upgraded. For example, with a queue size of 2 and one upgrade in progress on ID 5, the list
    /// is [0, 5]. If more IDs are upgrading than the queue size, the loop adds no zeros.
    /// </summary>
    private void RefreshBuilding()
    {
        mBuildingIDs.Clear();
        var buildingMeta = G.Player.GetMeta<BuildingMeta>();
        // The pooled list is returned when the method ends, so its IDs must be copied into
        // mBuildingIDs by AddRange before that.
        using var _ = ListPool<int>.Get(out var upgradingBuildingIDs);
        buildingMeta.GetUpgradingBuildingIDs(upgradingBuildingIDs);
        for (var i = 0; i < buildingMeta.GetUpgradeQueueSize() - upgradingBuildingIDs.Count; i++)
        {
            mBuildingIDs.Add(0);
        }
        mBuildingIDs.AddRange(upgradingBuildingIDs);
        mChildControllerBuilding.gameObject.SetActive(mBuildingIDs.Count > 0);
        mChildControllerBuilding.RefreshChildCount(mBuildingIDs.Count);
    }

    /// <summary>
    /// Passes the slot's building ID; 0 makes the widget show an idle slot.
    /// </summary>
    private void BindBuildingData(int idx, UITDBuildingItem item)
    {
        var buildingID = mBuildingIDs[idx];
        item.Refresh(buildingID);
    }

    #endregion 

    /// <summary>
    /// One building queue row. It has the same idle, counting and ready states as the recruit row,
    /// keyed by building ID, with 0 meaning a free slot.
    /// </summary>
    [UINodeDescribe(typeof(UIToDoList), "Root/List/Viewpoint/Content/BuildingRoot/Content/TDBuildingItem")]
    private class UITDBuildingItem : UIWidget
    {
        private GameObject mGoBtnBuildingCommon;
        private GameObject mGoBtnBuildingFinish;
        private GARBEZOImage mImageIconBuilding;
        private GARBEZOText mTextBuildingStateTitle;
        private GARBEZOText mTextBuildingStateDesc;
        private Slider mSliderBuilding;
        private GARBEZOText mTextBuildingLeftTime;
        private GameObject mBtnBuildingCommon;
        private GameObject mBtnBuildingFinish;
        /// <summary>
        /// Building ID of the slot last passed to Refresh. The countdown format callback and both
        /// buttons read it.
        /// </summary>
        private int mBuildingID;
        private Tweener mSliderBuildingTween;

        public UITDBuildingItem()
        {
        }

        public UITDBuildingItem(GameObject go)
        {
            GameObject = go;
        }
        
        public GameObject GoBtnBuildingCommon => mGoBtnBuildingCommon;
        public GameObject GoBtnBuildingFinish => mGoBtnBuildingFinish;
        public GARBEZOImage ImageIconBuilding => mImageIconBuilding;
        public GARBEZOText TextBuildingStateTitle => mTextBuildingStateTitle;
        public GARBEZOText TextBuildingStateDesc => mTextBuildingStateDesc;
        public Slider SliderBuilding => mSliderBuilding;
        public GARBEZOText TextBuildingLeftTime => mTextBuildingLeftTime;
        public GameObject BtnBuildingCommon => mBtnBuildingCommon;
        public GameObject BtnBuildingFinish => mBtnBuildingFinish;

        private void OnAutoLoad()
        {
            mGoBtnBuildingCommon = mGo.FindByFullPath("Btn/UIBtnCommon");
            mGoBtnBuildingFinish = mGo.FindByFullPath("Btn/UIBtnUse");
            mImageIconBuilding = mGo.GetComponent<GARBEZOImage>("Img/Icon");
            mTextBuildingStateTitle = mGo.GetComponent<GARBEZOText>("BuildingStateTitle");
            mTextBuildingStateDesc = mGo.GetComponent<GARBEZOText>("BuildingStateDesc");
            mSliderBuilding = mGo.GetComponent<Slider>("Slider");
            mTextBuildingLeftTime = mGo.GetComponent<GARBEZOText>("Slider/BuildingLeftTime");

            mBtnBuildingCommon = mGo.FindByFullPath("Btn/UIBtnCommon");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBuildingCommon, OnBtnBuildingCommonTrigger);
            mBtnBuildingFinish = mGo.FindByFullPath("Btn/UIBtnUse");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBuildingFinish, OnBtnBuildingFinishTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnHide()
        {
            UIHelper.StopTiming<GARBEZOText>(mTextBuildingLeftTime);
            ReleaseTween();
        }

        /// <summary>
        /// Stops any earlier tween and timer and hides all parts before picking a state, so a row
        /// that changes from busy to free shows no leftover countdown.
        /// </summary>
        public void Refresh(int buildingID)
        {
            mBuildingID = buildingID;

            ReleaseTween();
            UIHelper.StopTiming<GARBEZOText>(mTextBuildingLeftTime);
            mBtnBuildingCommon.gameObject.SetActive(false);
            mBtnBuildingFinish.gameObject.SetActive(false);
            mTextBuildingStateDesc.gameObject.SetActive(false);
            mSliderBuilding.gameObject.SetActive(false);

            // A free queue slot gets the generic slot title and icon and a common button, which
            // leads to the town.
            if (buildingID == 0)
            {
                mTextBuildingStateTitle.text = "Text_Slot_Name_Building";
                mSliderBuilding.gameObject.SetActive(false);
                mTextBuildingStateDesc.gameObject.SetActive(true);
                mTextBuildingStateDesc.text = "Text_ToDo_Pop_Idle";
                mBtnBuildingFinish.gameObject.SetActive(false);
                mBtnBuildingCommon.gameObject.SetActive(true);
                UIHelper.SetImageWithDisplayKey(mImageIconBuilding, "DK_icon_building_slot");
                return;
            }

            var buildingMeta = G.Player.GetMeta<BuildingMeta>();
            // The icon is set before the progress check, so both the counting and ready states
            // show the hero head icon of the building's config.
            var progress = buildingMeta.GetBuildingUpgradeProgress(mBuildingID);
            var cfg = buildingMeta.GetBuildingCfg(mBuildingID);
            UIHelper.SetImageWithDisplayKey(mImageIconBuilding, CHero.I(cfg.HeroID).DKHeadIcon);

            if (progress >= 1)
            {
                OnBuildingUpgradeTimeEnd();
                return;
            }

            mTextBuildingStateTitle.text = cfg.Name;
            mSliderBuilding.gameObject.SetActive(true);
            mTextBuildingStateDesc.gameObject.SetActive(false);
            mBtnBuildingFinish.gameObject.SetActive(false);
            mBtnBuildingCommon.gameObject.SetActive(true);

            // As with recruiting, the bar tweens linearly from the current progress to 1 over the
            // remaining milliseconds divided by 1000.
            var leftTime = buildingMeta.GetBuildingUpgradeLeftTime(mBuildingID);
            mSliderBuilding.value = progress;
            var seconds = leftTime / 1000f;
            mSliderBuildingTween = mSliderBuilding.DOValue(1, seconds).SetEase(Ease.Linear);

            mTextBuildingLeftTime.text = UIHelper.GetFormatTime(leftTime);
            // The countdown targets the upgrade end time minus the building's speed-up time. When
            // it ends, the row switches to the ready state.
            var endTime = buildingMeta.GetBuildingUpgradeEndTime(mBuildingID);
            var speedUpTime = buildingMeta.GetBuildingSpeedUpTime(mBuildingID);
            UIHelper.StartTiming(mTextBuildingLeftTime, endTime - speedUpTime, null, "Text_CountDown_Finish", true, onEnd: OnBuildingUpgradeTimeEnd, onUpdateFormat: _ =>
            {
                return OnUpdateFormat();
            }, false);
        }

        /// <summary>
        /// Re-reads the remaining time from BuildingMeta at each call, so speed-ups applied
        /// elsewhere appear in the label before any refresh event.
        /// </summary>
        private string OnUpdateFormat()
        {
            var leftTime = G.Player.GetMeta<BuildingMeta>().GetBuildingUpgradeLeftTime(mBuildingID);
            return UIHelper.GetFormatTime(leftTime);
        }

        /// <summary>
        /// Ready state: the bar is hidden and the finish button replaces the common button.
        /// </summary>
        private void OnBuildingUpgradeTimeEnd()
        {
            ReleaseTween();
            UIHelper.StopTiming<GARBEZOText>(mTextBuildingLeftTime);
            var cfg = G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(mBuildingID);
            mTextBuildingStateTitle.text = cfg.Name;
            mSliderBuilding.gameObject.SetActive(false);
            mTextBuildingStateDesc.gameObject.SetActive(true);
            mTextBuildingStateDesc.text = "Text_ToDo_Pop_Soldier_Recruit_Success";
            mBtnBuildingFinish.gameObject.SetActive(true);
            mBtnBuildingCommon.gameObject.SetActive(false);
        }

        private void ReleaseTween()
        {
            if (mSliderBuildingTween != null)
            {
                mSliderBuildingTween.Kill();
                mSliderBuildingTween = null;
            }
        }

        #region 按钮事件

        /// <summary>
        /// Free slot: starts the async move to town, tied to a token that is cancelled when the
        /// player is destroyed, without awaiting it. Busy slot: opens the popup for that building.
        /// </summary>
        private void OnBtnBuildingCommonTrigger(GameObject go, PointerEventData data)
        {
            if (mBuildingID == 0)
            {
                UIHelper.GoToTownAsync(G.GetCancellationTokenOnPlayerDestroyed()).Forget();
                return;
            }

            WndMgr.Show<UIBuildingPopup>(new UIBuildingData()
            {
                BuildingID = mBuildingID
            });
        }

        /// <summary>
        /// Passes false as the second argument. A failed result is shown as an error tip.
        /// </summary>
        private void OnBtnBuildingFinishTrigger(GameObject go, PointerEventData data)
        {
            var result = G.Player.GetMeta<BuildingMeta>().FinishUpgradeBuilding(mBuildingID, false);
            if (!result)
            {
                UIHelper.PopErrCodeTips(result);
                return;
            }
        }

        #endregion
    }

    #region 赞助

    /// <summary>
    /// Research speed-ups can change any research group, so all three research sections are rebuilt
    /// whatever the ID.
    /// </summary>
    private void OnResearchSpeedUpTimeChanged(int researchID)
    {
        RefreshTech();
        RefreshKVKTech();
        RefreshPort();
    }
    #endregion
    
    /// <summary>
    /// Shared handler of the research lifecycle events. The ID is ignored and all research sections
    /// are rebuilt.
    /// </summary>
    private void OnRefreshTech(int researchID)
    {
        RefreshTech();
        RefreshKVKTech();
        RefreshPort();
    }
    
    /// <summary>
    /// The claim time changed, so the Jinhai row re-checks whether today's reward is taken and
    /// restarts or stops its countdown state.
    /// </summary>
    private void OnUpdateReceiveMichelinDailyRewardTime(long time)
    {
        RefreshMichelin();
    }

    /// <summary>
    /// The list of removed IDs is not used; the whole troop section is rebuilt from TroopMeta.
    /// </summary>
    private void OnRemoveTroop(List<long> obj)
    {
        RefreshTroop();
    }

    private void OnTroopUpdate(List<alteria.TroopInfoData> obj)
    {
        RefreshTroop();
    }

    /// <summary>
    /// Recruit changes can affect any soldier type, so every recruit row is rebuilt.
    /// </summary>
    private void OnSoldierRecruitInfoChanged()
    {
        RefreshRecruit();
    }

    /// <summary>
    /// A newly unlocked building can open the recruit types, library and port sections gated on
    /// building unlocks. The Jinhai row is refreshed with them; the building queue is not.
    /// </summary>
    private void OnBuildingUnlocked(int buildingID)
    {
        RefreshMichelin();
        RefreshRecruit();
        RefreshTech();
        RefreshPort();
    }

    /// <summary>
    /// Starting, finishing or speeding up an upgrade changes the queue, so the full slot list is
    /// rebuilt each time.
    /// </summary>
    private void OnBuildingUpgradeStarted(int buildingID)
    {
        RefreshBuilding();
    }

    private void OnBuildingUpgradeFinished(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
    {
        RefreshBuilding();
    }

    private void OnBuildingUpgradeSpeedUpTimeChanged(int buildingID)
    {
        RefreshBuilding();
    }

    /// <summary>
    /// Lets other code close this window through the CloseToDoList event, the same way the return
    /// button does.
    /// </summary>
    private void OnCloseToDoList()
    {
        CloseSelf();
    }

    private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
    {
        CloseSelf();
    }
}
}
