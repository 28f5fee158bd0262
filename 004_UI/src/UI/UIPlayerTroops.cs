/*
 * A full-screen troop window that totals the player's soldiers and lets three tabs switch its body
 * between all soldiers, in-city soldiers with suggested heroes, and a list of outgoing troops.
 * Each troop counts both healthy and minor-hurt soldiers. A summary bar shows soldier, free troop
 * slot and hospital counts, and a depot panel compares each soldier type with a minimum.
 * RefreshView runs on show and on the RefreshTotalSoldierCount event, and it rebuilds the two
 * soldier dictionaries that the tab handlers only read. The outer list is driven by
 * mChildGroupOuterContent, which calls RefreshOuterTroopUnit per index over mToopIds, and each row
 * is a nested widget that computes its troop's combat power.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;
using GameEvent;
using GameState;
using alteria;
using System;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.Events;
using GameCommon;
using GameCommon.Pool;
using Logic;

namespace UI
{
    [Identifier(-575491191)]
    [UIDescribeAttribute("Assets/Res/UI/Prefab/Player/UIPlayerTroops.prefab", "Window", UILabel.FullScreen)]
    public class UIPlayerTroops : UIBase
    {
        #region auto generate
        protected GameObject mGoOuterTroopPage;
        protected GameObject mGoTroopTemplate;
        protected GameObject mGoTotal;
        protected GameObject mGoSoliderInfoRoot;
        protected GameObject mGoTroopTop;
        protected GameObject mGoUICityTroopMember;
        protected GameObject mGoEmptyTips;
        protected GameObject mGoTroopDepot;
        protected ChildGroupController mChildGroupOuterContent;
        protected TabGroupController mGroupControllerTabs;
        protected GARBEZOText mSoliderTotalNum;
        protected GARBEZOText mFreeTroopNum;
        protected GARBEZOText mHospitalCapacity;
        protected GARBEZOText mCitySoliderTotal;
        protected GARBEZOText mGARBEZOTextTroopDepotNum1;
        protected GARBEZOText mGARBEZOTextTroopDepotNum2;
        protected GARBEZOText mGARBEZOTextTroopDepotNum3;
        protected GARBEZOText mGARBEZOTroopDepotTextTitle;
        protected GameObject mBtnBtnFormation;
        protected GameObject mBtnReturnBtn;
        protected GameObject mBtnBtnHelp;
        /// <summary>
        /// Resolves every node by a fixed path inside the prefab, so moving or renaming a node
        /// there breaks the lookup. OnLoad calls it first because everything else reads these
        /// fields.
        /// </summary>
        void OnAutoLoad()
        {
            mGoOuterTroopPage = GameObject.FindByFullPath("Root/Animation/OuterTroopPage");
            mGoTroopTemplate = GameObject.FindByFullPath("Root/Animation/OuterTroopPage/TroopListScroll/ViewPort/Content/TroopTemplate");
            mGoTotal = GameObject.FindByFullPath("Root/Animation/Total");
            mGoSoliderInfoRoot = GameObject.FindByFullPath("Root/Animation/CitySoliderInfoRoot");
            mGoTroopTop = GameObject.FindByFullPath("Root/Animation/CitySoliderInfoRoot/TroopTemplate/Top");
            mGoUICityTroopMember = GameObject.FindByFullPath("Root/Animation/CitySoliderInfoRoot/TroopTemplate/UITroopMember");
            mGoEmptyTips = GameObject.FindByFullPath("Root/Animation/EmptyTips");
            mGoTroopDepot = GameObject.FindByFullPath("Root/Animation/TroopDepot");
            mChildGroupOuterContent = GameObject.GetComponent<ChildGroupController>("Root/Animation/OuterTroopPage/TroopListScroll/ViewPort/Content");
            mGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            mSoliderTotalNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Total/Content/Solider/SoliderTotalNum");
            mFreeTroopNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Total/Content/Troop/FreeTroopNum");
            mHospitalCapacity = GameObject.GetComponent<GARBEZOText>("Root/Animation/Total/Content/Hospital/HospitalCapacity");
            mCitySoliderTotal = GameObject.GetComponent<GARBEZOText>("Root/Animation/CitySoliderInfoRoot/TroopTemplate/Top/Title");
            mGARBEZOTextTroopDepotNum1 = GameObject.GetComponent<GARBEZOText>("Root/Animation/TroopDepot/Content/Solider1/SoliderTotalNum");
            mGARBEZOTextTroopDepotNum2 = GameObject.GetComponent<GARBEZOText>("Root/Animation/TroopDepot/Content/Solider2/SoliderTotalNum");
            mGARBEZOTextTroopDepotNum3 = GameObject.GetComponent<GARBEZOText>("Root/Animation/TroopDepot/Content/Solider3/SoliderTotalNum");
            mGARBEZOTroopDepotTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/TroopDepot/bg/Title");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, gameObject, "Root/BtnFormation", OnBtnBtnFormationTrigger, out mBtnBtnFormation );
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, gameObject, "Root/Bottom/ReturnBtn", OnBtnReturnBtnTrigger, out mBtnReturnBtn );
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, gameObject, "Root/Animation/TroopDepot/BtnHelp", OnBtnBtnHelpTrigger, out mBtnBtnHelp );
        }
        #endregion

        /// 即时部队士兵数量
        private Dictionary<int, int> mAllSoldierNumDic = new Dictionary<int, int>();
        /// 城内部队士兵数量
        private Dictionary<int, int> mInnerSoldierNumDic = new Dictionary<int, int>();
        /// <summary>
        /// Troop IDs in display order: row i of the outer list shows mToopIds[i].
        /// </summary>
        private List<long> mToopIds = new List<long>();
        /// <summary>
        /// Shared member view for the all-soldiers and in-city tabs, bound to the city node in
        /// OnLoad.
        /// </summary>
        private UITroopMember mTroopMember;

        #region 生命周期
        protected override void OnLoad()
        {
            OnAutoLoad();
            // These hookups use fields found by OnAutoLoad, so they must follow it.
            mGroupControllerTabs.AddAnyButtonClickEvent(OnClickAnyTab);
            mChildGroupOuterContent.AddRefreshBarEvent<UIPlayerTroopMemberInfo>(RefreshOuterTroopUnit);
            mTroopMember = new UITroopMember(mGoUICityTroopMember);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        /// <summary>
        /// Order matters: CalculateSoldierNum fills the dictionaries that RefreshPlayerOverview
        /// sums. The tab body is not redrawn here; it keeps what it last drew until a tab is
        /// clicked.
        /// </summary>
        private void RefreshView()
        {
            CalculateSoldierNum();
            RefreshPlayerOverview();
            RefreshTroopDepotView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();

        }
        /// <summary>
        /// Index 0 shows all soldiers, 1 shows in-city soldiers and 2 shows outgoing troops; any
        /// other index changes nothing.
        /// </summary>
        private void OnClickAnyTab(int index)
        {
            switch (index)
            {
                case 0:
                    RefreshSoldierAll();
                    break;
                case 1:
                    RefreshSoldierInner();
                    break;
                case 2:
                    RefreshOuterTroop();
                    break;
            }
        }

        /// <summary>
        /// Builds per-key soldier totals. Example: one troop with 10 healthy and 2 minor-hurt
        /// soldiers of key 1, plus 5 of key 1 in the city, gives mAllSoldierNumDic[1] = 17 and
        /// mInnerSoldierNumDic[1] = 5.
        /// </summary>
        private void CalculateSoldierNum()
        {
            // Pooled scratch dictionary for troop totals only; it returns to the pool when the
            // method ends, so no reference to it may be kept.
            using var d = DictionaryPool<int, int>.Get(out var allDic);

            foreach (var troopData in G.Player.GetMeta<TroopMeta>().EnumerateData())
            {
                foreach (var kv in troopData.soldiers)
                {
                    int num = allDic.GetValueOrDefault(kv.Key);
                    allDic[kv.Key] = num + kv.Value;
                }

                // Minor-hurt soldiers are added into the same per-key troop total as healthy ones.
                foreach (var kv in troopData.minorHurtSoldiers)
                {
                    int num = allDic.GetValueOrDefault(kv.Key);
                    allDic[kv.Key] = num + kv.Value;
                }
            }

            // Cleared first because this reruns on every refresh, and Add throws on a key left
            // over from the previous run.
            mInnerSoldierNumDic.Clear();
            foreach (var kv in G.Player.GetMeta<SoldierMeta>().GetSoldierInfo())
            {
                mInnerSoldierNumDic.Add(kv.Key, kv.Value);
            }

            // The total is troop soldiers plus city soldiers, merged per key so a key found in
            // both ends up as one summed entry.
            mAllSoldierNumDic.Clear();
            foreach (var kv in allDic)
            {
                int num = mAllSoldierNumDic.GetValueOrDefault(kv.Key);
                mAllSoldierNumDic[kv.Key] = num + kv.Value;
            }

            foreach (var kv in mInnerSoldierNumDic)
            {
                int num = mAllSoldierNumDic.GetValueOrDefault(kv.Key);
                mAllSoldierNumDic[kv.Key] = num + kv.Value;
            }
        }

        /// <summary>
        /// Hidden when the minimum is zero or below. Otherwise the title shows the minimum and
        /// soldier types 1 to 3 each show their count, coloured by whether that count reaches the
        /// minimum; for example, a minimum of 500 with a count of 499 passes false.
        /// </summary>
        private void RefreshTroopDepotView()
        {
            var soldierMeta = G.Player.GetMeta<SoldierMeta>();
            var minTroops = soldierMeta.GetMinimumTroops();
            mGoTroopDepot.SetActive(minTroops > 0);
            if (minTroops <= 0)
                return;

            mGARBEZOTroopDepotTextTitle.text = GARBEZO.Localization.LocalizationMgr.Format("Text_TroopDepot_Title",minTroops);
            var count1 = soldierMeta.GetAllSoldierCountByType(1);
            var count2 = soldierMeta.GetAllSoldierCountByType(2);
            var count3 = soldierMeta.GetAllSoldierCountByType(3);
            mGARBEZOTextTroopDepotNum1.text = UIHelper.ThreeDigitsCommaSeparated(count1);
            mGARBEZOTextTroopDepotNum2.text = UIHelper.ThreeDigitsCommaSeparated(count2);
            mGARBEZOTextTroopDepotNum3.text = UIHelper.ThreeDigitsCommaSeparated(count3);
            UIHelper.SetColorToWhiteOrRed(mGARBEZOTextTroopDepotNum1, count1 >= minTroops);
            UIHelper.SetColorToWhiteOrRed(mGARBEZOTextTroopDepotNum2, count2 >= minTroops);
            UIHelper.SetColorToWhiteOrRed(mGARBEZOTextTroopDepotNum3, count3 >= minTroops);
        }


        private void RefreshPlayerOverview()
        {
            var soldierMeta = G.Player.GetMeta<SoldierMeta>();
            int totalSoldierNum = mAllSoldierNumDic.Values.Sum();
            int innerSoldierNum = mInnerSoldierNumDic.Values.Sum();
            // Shown as in-city over total, e.g. 5/17 for the example in CalculateSoldierNum.
            mSoliderTotalNum.text = UIHelper.ThreeDigitsCommaSeparated(innerSoldierNum) + "/" + UIHelper.ThreeDigitsCommaSeparated(totalSoldierNum);

            var troopMeta = G.Player.GetMeta<TroopMeta>();
            // Clamped at zero, so more occupied troops than queue slots shows 0 rather than a
            // negative; e.g. 3 slots with 4 occupied displays 0/3.
            long freeTroopNum = Math.Max(troopMeta.TroopQueueNum - troopMeta.TroopOccupiedCount, 0L);
            mFreeTroopNum.text = UIHelper.ThreeDigitsCommaSeparated(freeTroopNum) + "/" + UIHelper.ThreeDigitsCommaSeparated(troopMeta.TroopQueueNum);

            // Hospital line shows current patients over capacity.
            mHospitalCapacity.text = UIHelper.ThreeDigitsCommaSeparated(soldierMeta.GetHospitalSoldierTotalCount()) + "/" + UIHelper.ThreeDigitsCommaSeparated(soldierMeta.GetHospitalCapacity());
        }

        /// <summary>
        /// The body shows only when at least one key exists, otherwise the empty tip shows. The
        /// in-city header and outer list are hidden because this tab uses neither.
        /// </summary>
        private void RefreshSoldierAll()
        {
            mGoSoliderInfoRoot.SetActive(mAllSoldierNumDic.Count > 0);
            mGoEmptyTips.SetActive(mAllSoldierNumDic.Count == 0);

            mGoTroopTop.SetActive(false);
            mGoOuterTroopPage.SetActive(false);
            mTroopMember.Refresh(mAllSoldierNumDic, null);
        }

        private void RefreshSoldierInner()
        {
            mGoSoliderInfoRoot.SetActive(mInnerSoldierNumDic.Count > 0);
            mGoEmptyTips.SetActive(mInnerSoldierNumDic.Count == 0);

            // The in-city tab adds a header with the summed city soldier count.
            mGoTroopTop.SetActive(true);
            mGoOuterTroopPage.SetActive(false);
            mCitySoliderTotal.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Player_troop_soldier_count",UIHelper.ThreeDigitsCommaSeparated(mInnerSoldierNumDic.Values.Sum()));

            // Pooled list that goes back to the pool when the method ends.
            using var _ = ListPool<HeroData>.Get(out var list);
            // The number of suggested free heroes is capped by the hero count of the ship
            // GetHighLvShip returns for these arguments; with no ship the cap is 0.
            var ship = G.Player.GetMeta<ShipMeta>().GetHighLvShip(0, G.Player.GetMeta<TroopMeta>().ShipIsInTroop);
            int shipHeroNum = ship == null ? 0 : G.Player.GetMeta<ShipMeta>().GetHeroNum(ship.ID);
            G.Player.GetMeta<HeroMeta>().GetHighPowerFreeHeroData(list, shipHeroNum);
            // An empty suggestion list is passed as null rather than as an empty list.
            mTroopMember.Refresh(mInnerSoldierNumDic, null, heroDatas: list.Count > 0 ? list : null);
        }

        private void RefreshOuterTroop()
        {
            mGoSoliderInfoRoot.SetActive(false);
            mGoOuterTroopPage.SetActive(true);

            // Cleared before GetTroopIDs writes the current troop IDs into it.
            mToopIds.Clear();
            G.Player.GetMeta<TroopMeta>().GetTroopIDs(mToopIds);

            // RefreshOuterTroopUnit, the row callback registered in OnLoad, reads mToopIds, so the
            // list is filled before the count is set.
            mChildGroupOuterContent.RefreshChildCount(mToopIds.Count);
            mGoEmptyTips.SetActive(mToopIds.Count == 0);
        }

        /// <summary>
        /// Leaves the row unchanged when the index lies beyond mToopIds or the troop can no longer
        /// be found by its ID.
        /// </summary>
        private void RefreshOuterTroopUnit(int index, UIPlayerTroopMemberInfo unit)
        {
            if (index >= mToopIds.Count)
                return;

            long id = mToopIds[index];
            var data = G.Player.GetMeta<TroopMeta>().TryGetTroop(id);
            if (data == null)
                return;
            unit.Refresh(data, index);
        }

        #endregion

        #region 事件
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // A soldier total change reruns RefreshView, which recomputes the counts and summary
            // panels.
            EventMgr.I.RegisterEvent(TEventType.RefreshTotalSoldierCount, OnRefreshTotalSoldierCount, this);
        }

        void OnRefreshTotalSoldierCount()
        {
            RefreshView();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every event registration owned by this window.
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        void OnBtnBtnFormationTrigger(GameObject go, PointerEventData data)
        {

        }
        /// <summary>
        /// 返回
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnReturnBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        void OnBtnBtnHelpTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(7005);
        }


        /// <summary>
        /// One outgoing-troop row, bound to the list template node and filled through Refresh.
        /// </summary>
        [UINodeDescribe(typeof(UIPlayerTroops), "Root/Animation/OuterTroopPage/TroopListScroll/ViewPort/Content/TroopTemplate")]
        private class UIPlayerTroopMemberInfo : UIWidget
        {
            public UIPlayerTroopMemberInfo()
            {

            }
            public UIPlayerTroopMemberInfo(GameObject go)
            {
                this.GameObject = go;
            }

            #region auto generate
            private GameObject mGoUITroopMember;
            public GameObject GoUITroopMember { get { return mGoUITroopMember; } }
            private GameObject mGoOpen;
            public GameObject GoOpen { get { return mGoOpen; } }
            private GameObject mGoClose;
            public GameObject GoClose { get { return mGoClose; } }
            private GameObject mGoTips;
            public GameObject GoTips { get { return mGoTips; } }
            private GARBEZOText mGARBEZOTextOrder;
            public GARBEZOText GARBEZOTextOrder { get { return mGARBEZOTextOrder; } }
            private GARBEZOText mPowerText;
            public GARBEZOText PowerText { get { return mPowerText; } }
            private GARBEZOText mSoliderNum;
            public GARBEZOText SoliderNum { get { return mSoliderNum; } }
            private GameObject mBtnExpand;
            public GameObject BtnExpand { get { return mBtnExpand; } }
            void OnAutoLoad()
            {
                mGoUITroopMember = mGo.FindByFullPath("UITroopMember");
                mGoOpen = mGo.FindByFullPath("Top/Expand/Open");
                mGoClose = mGo.FindByFullPath("Top/Expand/Close");
                mGoTips = mGo.FindByFullPath("UITroopMember/Tips");
                mGARBEZOTextOrder = mGo.GetComponent<GARBEZOText>("Top/Order");
                mPowerText = mGo.GetComponent<GARBEZOText>("Top/Power/Text");
                mSoliderNum = mGo.GetComponent<GARBEZOText>("Top/title");
                mBtnExpand = mGo.FindByFullPath("Top/Expand");
                // The expand button toggles this row's soldier detail.
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnExpand, OnBtnExpandTrigger, false);
            }
            #endregion
            /// <summary>
            /// Expanded state of this row. It starts false, and Refresh does not reset it, so it is
            /// kept across rebinding.
            /// </summary>
            bool bExpand;
            UITroopMember mTroopMember;


            protected override void OnLoad()
            {
                OnAutoLoad();
                mTroopMember = new UITroopMember(mGoUITroopMember);
            }

            /// <summary>
            /// The title counts only the soldiers in data.soldiers, and the order label is 1-based,
            /// so index 0 shows 1.
            /// </summary>
            public void Refresh(TroopInfoData data, int index)
            {
                mTroopMember.Refresh(data);
                int num = data.soldiers.Values.Sum();
                mSoliderNum.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Player_troop_soldier_count", num);
                mGARBEZOTextOrder.text = (index + 1).ToString();
                // Temporary troops compute power from their inherited ID, others from hero IDs and
                // ship ID. Both use the skill scene derived from the troop target and the stored
                // recommend scene type.
                var skillTriggerScene = GameCommon.Troop.TroopUtils.GetTroopSkillTriggerScene(data.target);
                var recommendSceneType = (GameCommon.Const.HeroRecommendSceneType)data.recommendSceneType;
                long power;
                if (data.isTemporary)
                {
                    power = G.Player.GetMeta<TroopMeta>().CalcTroopCombatPower(data.temporaryInheritID, data.soldiers, skillTriggerScene, recommendSceneType);
                }
                else
                {
                    power = G.Player.GetMeta<TroopMeta>().CalcTroopCombatPower(data.heroIDs, data.soldiers, data.ship.ID, skillTriggerScene, recommendSceneType);
                }

                mPowerText.text = UIHelper.ThreeDigitsCommaSeparated(power);
                // The tips node marks temporary troops.
                mGoTips.SetActive(data.isTemporary);
                RefreshExpand();
            }

            /// <summary>
            /// Expanded shows soldier details and the Open node; collapsed shows the Close node.
            /// </summary>
            private void RefreshExpand()
            {
                mTroopMember.SetSoliderVisible(bExpand);
                mGoClose.SetActive(!bExpand);
                mGoOpen.SetActive(bExpand);
            }

            private void OnBtnExpandTrigger(GameObject go, PointerEventData data)
            {
                bExpand = !bExpand;
                RefreshExpand();
            }
        }
    }
}
