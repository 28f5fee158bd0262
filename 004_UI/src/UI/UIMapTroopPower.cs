/*
 * Shows a troop's combat power broken into a total and hero, soldier, ship and "other" shares. On
 * each show, CalculatePowerData fills three caches: per-hero shares, per-soldier-type powers and
 * the ship share. It uses soldier power caps and separate TroopMeta.CalcTroopCombatPower calls,
 * and RefreshPower then reads those caches. RefreshPower works out the full total, writes the text
 * fields and sets row counts on the hero and soldier ChildGroupControllers. Those controllers call
 * OnRefreshHeroBar and OnRefreshSoldierBar, registered once in OnLoad, to fill each
 * UITroopItemUnit and UITroopSoldierUnit row from the same caches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;
using GameEvent;
using Logic;
using UnityEngine.EventSystems;
using GameCommon;
using GameCommon.Cfg;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon.Hero;
using GameCommon.Pool;
using GameCommon.Troop;
using GARBEZO;
using GARBEZO.UI;
using EventTriggerType = GARBEZO.EventTriggerType;
using Const = GameCommon.Const;

namespace UI
{
    /// <summary>
    /// Breaks a troop's total power into hero, soldier, ship and other shares. Each share is found
    /// by subtracting one power calculation from another.
    /// </summary>
    [Identifier(-1031957589)]
    [UIDescribe("Assets/Res/UI/Prefab/Map/UIMapTroopPower.prefab", "Window", UILabel.Window)]
    public class UIMapTroopPower : UIBase<UIMapTroopPowerData>
    {
        /// <summary>
        /// Hero ID to that hero's share after the soldier power is taken off; cleared and rebuilt
        /// in CalculatePowerData on every show.
        /// </summary>
        private readonly Dictionary<long, long> mHeroPower = new Dictionary<long, long>();
        /// <summary>
        /// Rows of the soldier list, filled from Data.soldiers; its order and count decide the
        /// soldier rows, and OnRefreshSoldierBar indexes it by row.
        /// </summary>
        private readonly List<UISoldierShowData> mSoldierShowDatas = new List<UISoldierShowData>();
        /// <summary>
        /// Soldier ID to per-soldier power cap times soldier count, only for IDs that have a
        /// CSoldier config.
        /// </summary>
        private readonly Dictionary<long, long> mSoldierPowers = new Dictionary<long, long>();

        /// <summary>
        /// Ship share, never below zero after CalculatePowerData.
        /// </summary>
        private long mShipPower;

		/// <summary>
		/// Node references assigned in OnAutoLoad from fixed paths under the window's GameObject,
		/// so the paths must match the prefab hierarchy.
		/// </summary>
		protected GameObject mGoUITroopItemUnit;
		protected GameObject mGoUITroopSoldierUnit;
		protected GameObject mGoContent;
		protected GARBEZOText mAllTotalPower;
		protected ChildGroupController mChildGroupControllerHeroContent;
		protected GARBEZOText mHeroTotalPower;
		protected GARBEZOText mSoldierTotalPower;
		protected ChildGroupController mControllerSoldierContent;
		protected GARBEZOText mOtherTotalPower;
		protected GARBEZOText mShipTotalPower;
		protected GameObject mBtnCloseBtn;
        
        #region 自动生成

        /// <summary>
        /// Runs first in OnLoad; the two ChildGroupControllers it finds are used right after to
        /// register the row callbacks.
        /// </summary>
        private void OnAutoLoad()
        {
			mGoUITroopItemUnit = this.GameObject.FindByFullPath("Root/Content/Loop Vertical Scroll Rect/Viewport/Content/Hero/Details/Content/UITroopItemUnit");
			mGoUITroopSoldierUnit = this.GameObject.FindByFullPath("Root/Content/Loop Vertical Scroll Rect/Viewport/Content/Soldier/Details/Content/UITroopSoldierUnit");
			mGoContent = this.GameObject.FindByFullPath("Root/Content/Loop Vertical Scroll Rect/Viewport/Content");
			mAllTotalPower = this.GameObject.GetComponent<GARBEZOText>("Root/Power/TotalPower");
			mChildGroupControllerHeroContent = this.GameObject.GetComponent<ChildGroupController>("Root/Content/Loop Vertical Scroll Rect/Viewport/Content/Hero/Details/Content");
			mHeroTotalPower = this.GameObject.GetComponent<GARBEZOText>("Root/Content/Loop Vertical Scroll Rect/Viewport/Content/Hero/TotalPower/Power");
			mSoldierTotalPower = this.GameObject.GetComponent<GARBEZOText>("Root/Content/Loop Vertical Scroll Rect/Viewport/Content/Soldier/TotalPower/Power");
			mControllerSoldierContent = this.GameObject.GetComponent<ChildGroupController>("Root/Content/Loop Vertical Scroll Rect/Viewport/Content/Soldier/Details/Content");
			mOtherTotalPower = this.GameObject.GetComponent<GARBEZOText>("Root/Content/Loop Vertical Scroll Rect/Viewport/Content/Other/TotalPower/Power");
			mShipTotalPower = this.GameObject.GetComponent<GARBEZOText>("Root/Content/Loop Vertical Scroll Rect/Viewport/Content/Ship/TotalPower/Power");
			// Clicking Root/CloseBtn calls OnBtnCloseBtnTrigger; the button object itself comes
			// back through the out parameter.
			UIHelper.AddListener (EventTriggerType.PointerClick, this.GameObject, "Root/CloseBtn" , OnBtnCloseBtnTrigger ,out mBtnCloseBtn);

        }

        /// <summary>
        /// One hero row, filled by OnRefreshHeroBar through the hero controller's refresh callback.
        /// </summary>
        [UINodeDescribe(typeof(UIMapTroopPower), "Root/Content/Loop Vertical Scroll Rect/Viewport/Content/Hero/Details/Content/UITroopItemUnit")]
		private class UITroopItemUnit : UIWidget
        {
			private GARBEZOImage mGARBEZOImageIcon;
			private GARBEZOImage mGARBEZOImageHeroType;
			private GARBEZOText mGARBEZOTextPower;
			private GARBEZOText mGARBEZOTextName;

            public UITroopItemUnit() { }

            public UITroopItemUnit(GameObject go)
            {
                GameObject = go;
            }

			public GARBEZOImage GARBEZOImageIcon
			{
				get { return mGARBEZOImageIcon; }
			}
			public GARBEZOImage GARBEZOImageHeroType
			{
				get { return mGARBEZOImageHeroType; }
			}
			public GARBEZOText GARBEZOTextPower
			{
				get { return mGARBEZOTextPower; }
			}
			public GARBEZOText GARBEZOTextName
			{
				get { return mGARBEZOTextName; }
			}
			/// <summary>
			/// Paths are relative to this row's own GameObject.
			/// </summary>
			private void OnAutoLoad()
            {
				mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Hero/Icon");
				mGARBEZOImageHeroType = mGo.GetComponent<GARBEZOImage>("HeroType");
				mGARBEZOTextPower = mGo.GetComponent<GARBEZOText>("Power");
				mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("Name");

            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Heroes the player does not own are drawn from their max-level data only when try-out
            /// heroes are allowed; otherwise the cell is left as it was.
            /// </summary>
            public void Refresh(long heroId, long power, bool includeTryOutHero)
            {
                // Owned heroes are looked up first, so their own data wins over the max-level
                // data.
                var hero = G.Player.GetMeta<HeroMeta>().GetHeroWithID(heroId);
                if (hero == null && !includeTryOutHero)
                {
                    return;
                }

                if (hero == null)
                {
                    hero = HeroUtils.GetMaxHeroData((int) heroId, includeTryOutHero);
                }
                // Without a CHero config row nothing is written, so the row keeps whatever it
                // showed before.
                if (GameCommon.Cfg.CHero.I(hero.cfgID) == null)
                {
                    return;
                }
                
                // 这里应用英雄皮肤，让英雄战力通过皮肤显示
                UIHelper.SetHeroSkinBasicInfo(hero.DressID, mGARBEZOTextName, false, mGARBEZOImageIcon, null, null, false, null, null);
                
                // Shows the share passed in, not a value read from the hero record.
                mGARBEZOTextPower.text = power.ThreeDigitsCommaSeparated();
                // The type icon comes from the hero's SoldierType display key and is switched on
                // each time a row is drawn.
                UIHelper.SetImageWithDisplayKey(this.mGARBEZOImageHeroType, UIHelper.GetSoldierTypeDk(hero.SoldierType), false);
                mGARBEZOImageHeroType.gameObject.SetActive(true);
            }
        }
        
        /// <summary>
        /// One soldier-type row, filled by OnRefreshSoldierBar.
        /// </summary>
        [UINodeDescribe(typeof(UIMapTroopPower), "Root/Content/Loop Vertical Scroll Rect/Viewport/Content/Soldier/Details/Content/UITroopSoldierUnit")]
		private class UITroopSoldierUnit : UIWidget
        {
			private GameObject mGoSoldierHeadTemplate;
			private GARBEZOText mGARBEZOTextPower0;
			private SoldierHeadTemplate mSoldierHeadTemplate;

            public UITroopSoldierUnit() { }

            public UITroopSoldierUnit(GameObject go)
            {
                GameObject = go;
            }

			public GameObject GoSoldierHeadTemplate
			{
				get { return mGoSoldierHeadTemplate; }
			}
			public GARBEZOText GARBEZOTextPower0
			{
				get { return mGARBEZOTextPower0; }
			}
			private void OnAutoLoad()
            {
				mGoSoldierHeadTemplate = mGo.FindByFullPath("SoldierHeadTemplate");
				mGARBEZOTextPower0 = mGo.GetComponent<GARBEZOText>("Power");

            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                // Built after OnAutoLoad because it wraps the node that call finds.
                mSoldierHeadTemplate = new SoldierHeadTemplate(mGoSoldierHeadTemplate);


            }

            /// <summary>
            /// power is the whole row's power (cap times count) from mSoldierPowers, while count
            /// only goes to the head template.
            /// </summary>
            public void Refresh(int soldierId, int count, long power)
            {
                mSoldierHeadTemplate.Refresh(soldierId, count);
                mGARBEZOTextPower0.text = power.ThreeDigitsCommaSeparated();
            }
        }
        
        #endregion

        /// <summary>
        /// 初始化。
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            // Registered once per load; the data these callbacks read is rebuilt on each show.
            mChildGroupControllerHeroContent.AddRefreshBarEvent<UITroopItemUnit>(OnRefreshHeroBar);
            mControllerSoldierContent.AddRefreshBarEvent<UITroopSoldierUnit>(OnRefreshSoldierBar);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // CalculatePowerData must fill the caches before RefreshPower reads them.
            CalculatePowerData();
            RefreshPower();
        }

        /// <summary>
        /// Must run before RefreshPower, which reads mHeroPower, mSoldierPowers and mShipPower.
        /// Example: soldiers worth 1,000 and a calculation with no heroes plus the ship giving
        /// 1,300 make the ship share 300.
        /// </summary>
        private void CalculatePowerData()
        {
            // mSoldierPowers is cleared further down, just before it is refilled.
            mHeroPower.Clear();
            var troopMeta = G.Player.GetMeta<TroopMeta>();
            var numericMeta = G.Player.GetMeta<NumericMeta>();
            // One pooled list is reused for every power call below and released at the end.
            ListPool<long>.Get(out var list);
            int skillTriggerScene = Data.skillTriggerScene;
            Const.HeroRecommendSceneType recommendSceneType = Data.recommendSceneType;
            
            // 单独计算兵种战力
            mSoldierPowers.Clear();
            UISoldierShowData.TranslateShowData(Data.soldiers, null, mSoldierShowDatas);
            foreach (var soldierShowData in mSoldierShowDatas)
            {
                var soldierCfg = CSoldier.I(soldierShowData.soldierID);
                if (soldierCfg != null)
                {
                    // Cap for a single soldier from the player's numeric data; for example a cap
                    // of 50 with 20 soldiers stores 1,000.
                    var tempPower = TroopUtils.GetSoldierPowerCap(soldierCfg, numericMeta.NumericData);
                    // Add throws if a soldier ID appears twice, so TranslateShowData must give
                    // unique IDs.
                    mSoldierPowers.Add(soldierShowData.soldierID, tempPower * soldierShowData.soldierNum);
                }
            }

            // This soldier total is the baseline taken off both the ship calculation and each hero
            // calculation.
            var allSoldierPowerCap = mSoldierPowers.Values.Sum();
            
            // 战船战力
            list.Clear();
            // Calculated with an empty hero list, so subtracting the soldier power leaves only
            // what the ship adds. The result is clamped at zero.
            mShipPower = troopMeta.CalcTroopCombatPower(list, Data.soldiers, 
                Data.shipId, skillTriggerScene, recommendSceneType, includeTryOutHero:Data.includeTryOutHero, 
                useSeasonNumeric:Data.useSeasonNumeric) 
                         - allSoldierPowerCap;
            mShipPower = Math.Max(0, mShipPower);
            // Each hero is calculated alone with the same soldiers and no ship, and the soldier
            // power is subtracted. Example: 1,800 with 1,000 from soldiers gives 800. A duplicate
            // hero ID would make Add throw.
            foreach (var id in Data.heroIDs)
            {
                // Cleared so each calculation holds only the current hero.
                list.Clear();
                list.Add(id);

                // 只显示英雄本身战力
                var heroPower = troopMeta.CalcTroopCombatPower(list, Data.soldiers, 
                        0, skillTriggerScene, recommendSceneType, false, useSeasonNumeric:Data.useSeasonNumeric);
  
                // The share is clamped at zero after the subtraction.
                heroPower = Math.Max(0, heroPower - allSoldierPowerCap);
                mHeroPower.Add(id, heroPower);
            }
            
            // Returns the list taken from the pool at the start.
            GARBEZO.Utility.ListPool<long>.Release(list);
        }

        private void RefreshPower()
        {
            // The total is one call with all heroes, soldiers and the ship. Unlike the ship
            // calculation, it never counts try-out heroes and passes includeOtherNumeric and
            // extraData.
            var totalPower = G.Player.GetMeta<TroopMeta>()
                .CalcTroopCombatPower(Data.heroIDs, Data.soldiers, Data.shipId, 
                    Data.skillTriggerScene, Data.recommendSceneType, includeTryOutHero:false, includeOtherNumeric:Data.includeOtherNumeric,
                    useSeasonNumeric:Data.useSeasonNumeric, extraData:Data.extraData);
            mAllTotalPower.text = totalPower.ThreeDigitsCommaSeparated();
            
            // Uses the value cached by CalculatePowerData; nothing is worked out again here.
            mShipTotalPower.text = mShipPower.ThreeDigitsCommaSeparated();
            
            // These set the row counts; the callbacks registered in OnLoad fill the rows.
            RefreshHero();
            RefreshSoldier();
            
            // Whatever is not hero, soldier or ship goes into Other. The total may use extra
            // numeric data and extraData, which the shares never see. Clamped at zero when the
            // shares add up to more than the total.
            var otherPower = Math.Max(0, totalPower - mHeroPower.Values.Sum() - mSoldierPowers.Values.Sum() - mShipPower);
            // Example: total 5,000, heroes 1,800, soldiers 1,000, ship 300 gives other 1,900.
            mOtherTotalPower.text = otherPower.ThreeDigitsCommaSeparated();
        }

        private void RefreshHero()
        {
            // The row count is the hero ID count, so row i shows Data.heroIDs[i].
            mChildGroupControllerHeroContent.RefreshChildCount(Data.heroIDs.Count);
            // The sum of shares already clamped at zero, not the whole hero power.
            mHeroTotalPower.text = mHeroPower.Values.Sum().ThreeDigitsCommaSeparated();
        }

        private void OnRefreshHeroBar(int index, UITroopItemUnit unit)
        {
            var heroId = Data.heroIDs[index];
            // Every entry in Data.heroIDs has a key in mHeroPower, since both come from the same
            // loop in CalculatePowerData.
            var power = mHeroPower[heroId];
            
            // Passing includeTryOutHero lets rows for heroes the player does not own be drawn from
            // max-level data.
            unit.Refresh(heroId, power, Data.includeTryOutHero);
        }

        private void RefreshSoldier()
        {
            // The row count comes from mSoldierShowDatas, while the total below comes from
            // mSoldierPowers, which can hold fewer entries.
            mControllerSoldierContent.RefreshChildCount(mSoldierShowDatas.Count);
            mSoldierTotalPower.text = mSoldierPowers.Values.Sum().ThreeDigitsCommaSeparated();
        }

        private void OnRefreshSoldierBar(int index, UITroopSoldierUnit unit)
        {
            var soldierData = mSoldierShowDatas[index];
            
            // Assumes every shown soldier has a power entry. A soldier ID with no CSoldier config
            // is skipped in CalculatePowerData, so it would be missing here.
            unit.Refresh(soldierData.soldierID, soldierData.soldierNum, mSoldierPowers[soldierData.soldierID]);
        }

        #region Event Support

        /// <summary>
        /// Registers nothing beyond the base class.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every EventMgr registration made for this window.
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion
        #region 事件处理

        private void OnBtnCloseBtnTrigger(GameObject go, PointerEventData data)
        {
            // The close button only closes this window.
            CloseSelf();
        }

        #endregion
    }
}
