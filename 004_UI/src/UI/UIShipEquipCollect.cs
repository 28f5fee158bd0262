/*
 * Shows the ship equipment collection milestones as a vertical looping list, one cell for each ID
 * in CShipEquipCollect.AllIDs, with the player's current collection score above it. OnLoad binds
 * the loop scroll to the nested UIShipEquipCollectUnit widget, and OnShown sets the cell count and
 * scrolls to the last milestone whose reward was received. Each cell reads the score and received
 * state from ShipMeta and draws its own progress bar segment. A click on a cell's reward asks
 * ShipMeta to claim it, and the claim or new-equipment events refresh the score and the visible
 * cells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Linq;
using GameCommon;
using GARBEZO;
using GameEvent;
using GARBEZO.UI;
using alteria;
using Game.Extensions;
using Logic;
using Cfg = GameCommon.Cfg;

namespace UI
{
[UIDescribe("Assets/Res/UI/Prefab/Ship/ShipEquip/UIShipEquipCollect.prefab")]
[Identifier(765346941)]
public class UIShipEquipCollect : UIBase
{
    protected GameObject mGoUIShipEquipCollectUnit;
    protected GARBEZOText mGARBEZOTextCurrentPoints;
    protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectLoop;
    protected GameObject mBtnReturn;

    private void OnAutoLoad()
    {
        mGoUIShipEquipCollectUnit = GameObjectExtensions.FindByFullPath(GameObject, "Root/PointsList/Loop/ViewPoint/Content/UIShipEquipCollectUnit");
        mGARBEZOTextCurrentPoints = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/PointsList/CurrentPoints/CurrentPoints");
        mLoopVerticalScrollRectLoop = GameObjectExtensions.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>(GameObject, "Root/PointsList/Loop");
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
    }

    protected override void OnLoad()
    {
        OnAutoLoad();
        // Cells are built from the template child under the scroll content, and OnRefreshItem
        // fills each one as it comes into view.
        LoopScrollFactory.Create<UIShipEquipCollectUnit>(mLoopVerticalScrollRectLoop, mGoUIShipEquipCollectUnit, OnRefreshItem);
    }

    protected override void OnShown()
    {
        base.OnShown();
        RefreshList();
    }

    protected override void OnHidden()
    {
        base.OnHidden();
    }

    void OnRefreshItem(UIShipEquipCollectUnit unit, int index)
    {
		// This guards against a cell index outside the config list so that AllIDs[index] cannot
		// throw.
		if(index < 0 || index >= GameCommon.Cfg.CShipEquipCollect.Instance.AllIDs.Count)
		{
			return;
		}
		var cfgId = GameCommon.Cfg.CShipEquipCollect.Instance.AllIDs[index];
        unit.Refresh(cfgId);
        // Cells are reused by the loop scroll, so the click callback is assigned again on every
        // fill.
        unit.onClick = OnClickItem;
    }

    void RefreshCurScore()
    {
        UIHelper.SetLongText(mGARBEZOTextCurrentPoints, Logic.G.Player.GetMeta<ShipMeta>().EquipCollectScore);
    }
    void RefreshList()
    {
        RefreshCurScore();
        // IndexOf returns -1 when the stored ID is not in AllIDs, for example before any reward
        // has been received, so the next line clamps it to 0 and the list starts at the top.
        var lastReceiveCfgId = G.Player.GetMeta<ShipMeta>().CollectRewardReceivedIndex;
        var index = Cfg.CShipEquipCollect.Instance.AllIDs.IndexOf(lastReceiveCfgId);
        index = index < 0 ? 0 : index;
        mLoopVerticalScrollRectLoop.totalCount = GameCommon.Cfg.CShipEquipCollect.Instance.AllIDs.Count;
        // The list is positioned at the last received milestone, so a player with the first three
        // claimed sees the fourth entry (index 3) near the top.
        mLoopVerticalScrollRectLoop.RefreshCells(index);
    }

    /// <summary>
    /// Its int parameter only matches the ShipEquipCollectReceive event signature; every visible
    /// cell is redrawn whatever the value.
    /// </summary>
    void RefreshCells(int cfgID)
    {
        mLoopVerticalScrollRectLoop.RefreshCells();
    }

	/// <summary>
	/// New equipment can raise the collection score, which can change reached states and bar fills,
	/// so both the score text and the cells are redrawn.
	/// </summary>
	void GetNewShipEquip(List<ShipEquipData> obj)
	{
        RefreshCurScore();
        RefreshCells(0);	
    }

    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.ShipEquipCollectReceive, RefreshCells, this);
        GameEvent.EventMgr.I.RegisterEvent<List<ShipEquipData>>(GameEvent.TEventType.GetNewShipEquip, GetNewShipEquip, this);
    }
    protected override void UnregisterEvent()
    {
        base.UnregisterEvent();
        // This removes every handler registered with this view as owner, which covers both events
        // added in RegisterEvent.
        GameEvent.EventMgr.I.UnregisterEvent(this);
    }

    void OnBtnReturnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
    {
        CloseSelf();
    }

    void OnClickItem(UIShipEquipCollectUnit obj)
    {
        // Clicks on milestones already received do nothing; otherwise the claim goes to ShipMeta,
        // and the list updates when ShipEquipCollectReceive fires.
        if(G.Player.GetMeta<ShipMeta>().EquipCollectHasReceive(obj.CfgId))
        {
            return;
        }
        G.Player.GetMeta<ShipMeta>().ReqReceiveShipEquipCollect(obj.CfgId);
    }

	/// <summary>
	/// A single milestone cell, which shows its point threshold, reward icon, reached or received
	/// state, and its part of the progress bar.
	/// </summary>
	class UIShipEquipCollectUnit : UIWidget
	{
		private GameObject mGoNotReached;
		private GameObject mGoReached;
		private GameObject mGoNormalNotReached;
		private GameObject mGoSpecialNotReached;
		private GameObject mGoNormalReached;
		private GameObject mGoSpecialReached;
		private GameObject mGoBattlePassRwdItem;
		private GameObject mGoReceive;
		private GameObject mGoEffect;
		private GameObject mGoDesc;
		private Slider mSliderSlider;
		private GARBEZO.UI.GARBEZOText mGARBEZOTextScore;
		private GARBEZO.UI.GARBEZOText mGARBEZOTextDesc;
		private ItemUnitView mItemUnitViewUIItemTemplate;
		public System.Action<UIShipEquipCollectUnit> onClick;
		public UIShipEquipCollectUnit (){}
		public UIShipEquipCollectUnit(GameObject go)
		{
			GameObject = go;
		}

		public GameObject GoNotReached {get {return mGoNotReached;}}
		public GameObject GoReached {get {return mGoReached;}}
		public GameObject GoNormalNotReached {get {return mGoNormalNotReached;}}
		public GameObject GoSpecialNotReached {get {return mGoSpecialNotReached;}}
		public GameObject GoNormalReached {get {return mGoNormalReached;}}
		public GameObject GoSpecialReached {get {return mGoSpecialReached;}}
		public GameObject GoBattlePassRwdItem {get {return mGoBattlePassRwdItem;}}
		public GameObject GoReceive {get {return mGoReceive;}}
		public GameObject GoEffect {get {return mGoEffect;}}
		public GameObject GoDesc {get {return mGoDesc;}}
		public Slider SliderSlider {get {return mSliderSlider;}}
		public GARBEZO.UI.GARBEZOText GARBEZOTextScore {get {return mGARBEZOTextScore;}}
		public GARBEZO.UI.GARBEZOText GARBEZOTextDesc {get {return mGARBEZOTextDesc;}}
		public ItemUnitView ItemUnitViewUIItemTemplate {get {return mItemUnitViewUIItemTemplate;}}

		private void OnAutoLoad()
        {
            mGoNotReached = GameObjectExtensions.FindByFullPath(mGo, "Root/State/Point/NotReached");
            mGoReached = GameObjectExtensions.FindByFullPath(mGo, "Root/State/Point/Reached");
            mGoNormalNotReached = GameObjectExtensions.FindByFullPath(mGo, "Root/State/Point/NotReached/NormalNotReached");
            mGoSpecialNotReached = GameObjectExtensions.FindByFullPath(mGo, "Root/State/Point/NotReached/SpecialNotReached");
            mGoNormalReached = GameObjectExtensions.FindByFullPath(mGo, "Root/State/Point/Reached/NormalReached");
            mGoSpecialReached = GameObjectExtensions.FindByFullPath(mGo, "Root/State/Point/Reached/SpecialReached");
            mGoBattlePassRwdItem = GameObjectExtensions.FindByFullPath(mGo, "Root/State/BattlePassRwdItem");
            mGoReceive = GameObjectExtensions.FindByFullPath(mGo, "Root/State/BattlePassRwdItem/Receive");
            mGoEffect = GameObjectExtensions.FindByFullPath(mGo, "Root/State/BattlePassRwdItem/Effect");
            mGoDesc = GameObjectExtensions.FindByFullPath(mGo, "Root/State/Desc");
            mSliderSlider = GameObjectExtensions.GetComponent<UnityEngine.UI.Slider>(mGo, "Root/Slider");
            mGARBEZOTextScore = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Root/State/Score");
            mGARBEZOTextDesc = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Root/State/Desc/Desc");
            mItemUnitViewUIItemTemplate = GameObjectExtensions.GetComponent<ItemUnitView>(mGo, "Root/State/BattlePassRwdItem/UIItemTemplate");
        }

		protected override void OnLoad()
		{
			OnAutoLoad();
            // A click on the reward icon is passed on through onClick to the owning list.
            mItemUnitViewUIItemTemplate.onClick = OnClickItemView;
		}

        public int CfgId {get;private set;}
        /// <summary>
        /// The slider is set before the config check, so an unknown ID still leaves the bar at 0
        /// and skips the rest of the display update.
        /// </summary>
        public void Refresh(int collectCfgId)
        {
            CfgId = collectCfgId;

            var meta = G.Player.GetMeta<ShipMeta>();
            var curScore = meta.EquipCollectScore;
            var hasReceive = meta.EquipCollectHasReceive(collectCfgId);
            RefreshSliderValue(collectCfgId, curScore);
            if(Cfg.CShipEquipCollect.Instance.AllIDs.IndexOf(collectCfgId) == -1)
            {
                mSliderSlider.value = 0f;
                return;
            }
            var cfg = Cfg.CShipEquipCollect.I(collectCfgId);
            UIHelper.SetLongText(mGARBEZOTextScore, cfg.Ponits);
            
            // A milestone counts as reached once the score is at least its Ponits. The glow effect
            // shows only when it is reached and not yet received, marking it as claimable.
            var hasReached = curScore >= cfg.Ponits;
            mGoReached.SetActive(hasReached);
            mGoEffect.SetActive(hasReached && !hasReceive);
            mGoNotReached.SetActive(!hasReached);

            // RewardType 1 selects the special style. The special or normal child is toggled under
            // both the reached and the not-reached parents, so whichever parent is active shows
            // the matching style.
            var isSpecialReward = cfg.RewardType == 1;
            mGoSpecialReached.SetActive(isSpecialReward);
            mGoSpecialNotReached.SetActive(isSpecialReward);
            mGoNormalReached.SetActive(!isSpecialReward);
            mGoNormalNotReached.SetActive(!isSpecialReward);

            mGoDesc.SetActive(isSpecialReward);
            if(isSpecialReward)
            {
                mGARBEZOTextDesc.text = cfg.Des;
            }
            
            mGoReceive.SetActive(hasReceive);
            // Item tips stay on unless the milestone is reached and not yet received.
            mItemUnitViewUIItemTemplate.showTips = hasReceive || !hasReached;
            mItemUnitViewUIItemTemplate.Refresh(cfg.Reward);    
        }

        /// <summary>
        /// Each cell's bar runs from the midpoint with the previous milestone (0 for the first) to
        /// the midpoint with the next one, with this milestone at 0.5. With previous 100, this 200
        /// and next 400, the bar spans 150 to 300. A score of 175 gives (175-150)/(200-150)*0.5 =
        /// 0.25, and a score of 250 gives 0.5+(50/100)*0.5 = 0.75.
        /// </summary>
        void RefreshSliderValue(int collectCfgId, long curScore)
        {
            var cfgIndex = Cfg.CShipEquipCollect.Instance.AllIDs.IndexOf(collectCfgId);
            if(cfgIndex == -1)
            {
                mSliderSlider.value = 0f;
                return;
            }
            var cfg = Cfg.CShipEquipCollect.I(collectCfgId);
            float sliderValue = 0f;
            if(curScore <= cfg.Ponits)
            {
                float left = 0f;
                if(cfgIndex > 0)
                {
                    var cfgLast = Cfg.CShipEquipCollect.I(Cfg.CShipEquipCollect.Instance.AllIDs[cfgIndex - 1]);
                    left = (cfg.Ponits - cfgLast.Ponits) * 0.5f + cfgLast.Ponits;
                }
                // Because left is a float, this is float division. A score below left gives a
                // negative value, which the fill check below hides.
                sliderValue = (curScore - left) / (cfg.Ponits - left) * 0.5f;
            }
            else
            {
                float right = cfg.Ponits;
                // For the last milestone right stays at Ponits, so any score above it fills the
                // bar to 1.
                if(cfgIndex != Cfg.CShipEquipCollect.Instance.AllIDs.Count - 1)
                {
                    var cfgNext = Cfg.CShipEquipCollect.I(Cfg.CShipEquipCollect.Instance.AllIDs[cfgIndex + 1]);
                    right =  (cfgNext.Ponits - cfg.Ponits) * 0.5f + cfg.Ponits;
                }
                if(curScore >= right)
                {
                    sliderValue = 1f;
                }
                else
                {
                    sliderValue = 0.5f + ((curScore - cfg.Ponits) / (right - cfg.Ponits)) * 0.5f;
                }
            }
            // The fill graphic is turned off when the value is zero or negative, so an unreached
            // segment shows no fill.
            mSliderSlider.fillRect.gameObject.SetActive(sliderValue > 0);
            mSliderSlider.value = sliderValue;
        }

        private void OnClickItemView(ItemUnitView obj)
        {
            onClick?.Invoke(this);
        }
	}
}
}
