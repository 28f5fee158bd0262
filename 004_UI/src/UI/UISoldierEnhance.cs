/*
 * A soldier-enhance window that shows a scrolling column of seven enhance stages around the
 * player's current level, the soldier power total and an enhance button with its cost. OnLoad
 * finds the child objects and wires the loop scroll so that each recycled DrillUnit cell is bound
 * through BindUnitData. RefreshView rebuilds the stage ID window from SoldierEnhanceMeta, redraws
 * the cells and power, then calls RefreshCostButton, which in turn calls RefreshCostValue.
 * Registered events re-run these refreshes when resources, enhance state or free times change.
 * Pressing enhance only calls meta.Enhance; the screen updates through those events, not through
 * the click handler.
 */
using System;
using System.Collections.Generic;
using Entity.Player;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UI
{
    [Identifier(-1812160627)]
    [UIDescribe("Assets/Res/UI/Prefab/Soldier/UISoldierEnhance.prefab", "Window")]
    public class UISoldierEnhance : UIBase
    {
        #region Auto UI
        protected GameObject mGoItem;
        protected GameObject mGoLevelLimit;
        protected GameObject mGoFree;
        protected GameObject mGoCostItem;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GARBEZOImage mImageCostIcon;
        protected GARBEZOText mTextCostValue;
        protected GARBEZOText mTextSoldierPower;
        protected GARBEZOText mTextLevelLimit;
        protected GameObject mBtnInfo;
        protected GameObject mBtnOverall;
        protected GameObject mBtnReturn;
        protected GameObject mBtnEnhance;
        /// <summary>
        /// Finds each child by a fixed path under the window root and hooks the four click
        /// handlers, storing each button object through the out argument; a renamed or moved prefab
        /// node leaves its field unset.
        /// </summary>
        void OnAutoLoad()
        {
            mGoItem = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/StageList/ViewPort/Content/Item");
            mGoLevelLimit = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/BtnEnhance/Levellimit");
            mGoFree = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/BtnEnhance/Free");
            mGoCostItem = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/BtnEnhance/CostItem");
            mLoopScrollContent = GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(GameObject, "Root/Animation/StageList");
            mImageCostIcon = GameObjectExtensions.GetComponent<GARBEZOImage>(GameObject, "Root/Animation/BtnEnhance/CostItem/Icon");
            mTextCostValue = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/BtnEnhance/CostItem/Value");
            mTextSoldierPower = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Power/SoldierPower");
            mTextLevelLimit = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/BtnEnhance/Levellimit/tip/TipLevel/level");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnInfo", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BG/TxtTitle/BtnOverall", OnBtnOverallTrigger, out mBtnOverall);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnEnhance", OnBtnEnhanceTrigger, out mBtnEnhance);
        }
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Runs after OnAutoLoad because it needs mLoopScrollContent and mGoItem; every cell
            // the scroll creates or reuses is routed through BindUnitData.
            LoopScrollFactory.Create<DrillUnit>(mLoopScrollContent, mGoItem, BindUnitData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Attaches the SoldierEnhance red point to the enhance button in point mode each time
            // the window is shown, before the first refresh.
            RedPointComponentHelper.AddRedPoint(mBtnEnhance, Red.RedPointType.SoldierEnhance, redPointMode: Red.RedPointMode.Point);
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // All three subscriptions are tied to this window as owner, so the single
            // UnregisterEvent(this) call below removes them together.
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent(TEventType.SoldierEnhanceChanged, OnSoldierEnhanceChanged, this);
            EventMgr.I.RegisterEvent(TEventType.SoldierEnhanceFreeTimesChanged, OnSoldierEnhanceFreeTimesChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        void OnResChanged(int resID, long count, string reason)
        {
            // Only resource 1025 triggers an update, and only the cost text and its colour are
            // redrawn, not the whole view.
            if (resID == 1025)
            {
                RefreshCostValue();
            }
        }

        /// <summary>
        /// Any change in enhance state rebuilds the full view: stage window, power and cost button.
        /// </summary>
        void OnSoldierEnhanceChanged()
        {
            RefreshView();
        }

        void OnSoldierEnhanceExpChanged(int oldLevel, int oldExp, int newLevel, int newExp)
        {
            if (mLevelExpect != newLevel || mExpExpect != newExp)
            {
                mLevelExpect = newLevel;
                mExpExpect = newExp;

                UIResourceFly.FlyPositionData from = new UIResourceFly.FlyPositionData
                {
                    pos = mBtnEnhance.transform.position,
                    isWorldSpace = false
                };
                UIResourceFly.FlyPositionData to = new UIResourceFly.FlyPositionData
                {
                    pos = mTextSoldierPower.transform.position,
                    isWorldSpace = false
                };
                if (mDrillUnits.TryGetValue(oldLevel, out var component))
                {
                    to.pos = component.GetFlySliderPos();
                }
                UIResourceFly.Fly(1025, 3, from, to, null, ()=>
                {
                    RefreshView();
                });
            }
        }

        /// <summary>
        /// Free times affect only the button area, so the stage list is left as it is.
        /// </summary>
        void OnSoldierEnhanceFreeTimesChanged()
        {
            RefreshCostButton();
        }

        int mExpExpect;
        int mLevelExpect;
        /// <summary>
        /// Enhance IDs shown by the scroll, indexed by cell position; index 0 holds the highest ID
        /// after the reverse below.
        /// </summary>
        List<int> mEnhanceIDs = new List<int>();
        /// <summary>
        /// Maps each enhance ID to the cell currently bound to it; filled by BindUnitData as cells
        /// bind and emptied on each full refresh.
        /// </summary>
        Dictionary<int, DrillUnit> mDrillUnits = new Dictionary<int, DrillUnit>();
        /// <summary>
        /// Builds a window of seven consecutive enhance IDs starting just above startLevel. For
        /// example, at Level 5 startLevel is 3 and the IDs are 4 to 10, stored as 10 down to 4. At
        /// Level 0, 1 or 2, startLevel stays 0 and the IDs are 1 to 7. Near the top, startLevel
        /// becomes MaxLevel-4, so with MaxLevel 30 and Level 29 the IDs run 27 to 33. IDs with no
        /// config appear as unknown cells.
        /// </summary>
        void RefreshView()
        {
            SoldierEnhanceMeta meta = Logic.G.Player.GetMeta<SoldierEnhanceMeta>();
            mLevelExpect = meta.Level + 1;
            mExpExpect = meta.Exp;
            
            mEnhanceIDs.Clear();
            int startLevel = 0;
            if (meta.Level > 2)
            {    
                startLevel = meta.Level - 2;
            }
            // This check runs after the first one, so near the cap it overrides the Level-2 start.
            if(meta.Level>CSoldierEnhance.Instance.MaxLevel-2)
            {
                startLevel = CSoldierEnhance.Instance.MaxLevel-4;
            }
            for (int i = 1;i<=7;i++)
            {
                int enhanceID = startLevel + i;
                mEnhanceIDs.Add(enhanceID);
            }
            // Reversed so the list runs from the highest ID at index 0 down to the lowest.
            mEnhanceIDs.Reverse();
            // Cleared before the scroll refresh because RefreshCells rebinds the visible cells and
            // BindUnitData refills the map with the new ID-to-cell pairs.
            mDrillUnits.Clear();
            mLoopScrollContent.totalCount = mEnhanceIDs.Count;
            mLoopScrollContent.RefreshCells(6);

            meta.GetNumericData(out var dic1, out var dic2);
            // Reads key 11007 from the entry at key 1 of the first numeric dictionary, falling
            // back to the default when the key is absent; the same key is the one the stage cells
            // leave out of their buff lists.
            long power = dic1[1].GetValueOrDefault(11007);
            UIHelper.SetLongText(mTextSoldierPower, power);
            
            RefreshCostButton();

        }

        /// <summary>
        /// Shows the enhance button only while Level is below MaxLevel. Free, cost and level-limit
        /// children are all hidden first, and at most one state is then switched on. If there is no
        /// config for the next level, all of them stay hidden.
        /// </summary>
        void RefreshCostButton()
        {
            SoldierEnhanceMeta meta = Logic.G.Player.GetMeta<SoldierEnhanceMeta>();
            mBtnEnhance.gameObject.SetActive(meta.Level < CSoldierEnhance.Instance.MaxLevel);
            mGoFree.SetActive(false);
            mGoCostItem.SetActive(false);
            mGoLevelLimit.SetActive(false);
            CSoldierEnhanceCfg cfg = CSoldierEnhance.I(meta.Level + 1);
            if (cfg != null)
            {
                CItemCfg itemCfg = CItem.I(cfg.ItemID);
                if (itemCfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageCostIcon, itemCfg.DKIcon);
                }
                // The cost icon and value are filled even when the free state is shown, so they
                // are already correct once the free times run out.
                RefreshCostValue();
                int playerLevel = G.Player.GetMeta<BasicMeta>().Level;                
                // Free times take precedence: when any remain, only the free marker shows, even if
                // the player level is below the requirement.
                if(meta.FreeTimes>0)
                {
                    mGoFree.SetActive(true);
                    return;
                }
                // When the next stage needs a higher player level, the cost stays visible next to
                // the limit tip, which shows the required level number.
                if (cfg.PlayerLv > playerLevel)
                {
                    mGoCostItem.SetActive(true);
                    mGoLevelLimit.SetActive(true);
                    mTextLevelLimit.text = $"{cfg.PlayerLv}";
                    return;
                }
                mGoCostItem.SetActive(true);
            }

        }

        /// <summary>
        /// Shows the per-enhance cost for the next level and colours it using the StorageMeta check
        /// of whether enough of cfg.ItemID is held; does nothing when that level has no config.
        /// </summary>
        void RefreshCostValue()
        {
            SoldierEnhanceMeta meta = Logic.G.Player.GetMeta<SoldierEnhanceMeta>();
            CSoldierEnhanceCfg cfg = CSoldierEnhance.I(meta.Level + 1);
            if (cfg != null)
            {
                mTextCostValue.text = $"{cfg.PerDrillCost}";
                ErrorCode result = G.Player.GetMeta<StorageMeta>().CheckItemEnough(cfg.ItemID, cfg.PerDrillCost);
                UIHelper.SetColorToWhiteOrRed(mTextCostValue, result);
            }
        }

        /// <summary>
        /// Called by the loop scroll for each visible cell; index is the cell position in
        /// mEnhanceIDs, which RefreshView must fill before the scroll count is set.
        /// </summary>
        void BindUnitData(DrillUnit model, int index)
        {
            model.BindData(mEnhanceIDs[index]);
            mDrillUnits[mEnhanceIDs[index]] = model;
        }

        void OnBtnEnhanceTrigger(GameObject go, PointerEventData data)
        {          
            var meta = G.Player.GetMeta<SoldierEnhanceMeta>();
            // The view is not refreshed here; on success the enhance and free-times events drive
            // the redraw, and a false ErrorCode is only shown as an error tip.
            ErrorCode result = meta.Enhance(true);
            if (!result)
            {
                UIHelper.PopErrCodeTips(result);
            }
        }

        void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(1008);
        }


        void OnBtnOverallTrigger(GameObject go, PointerEventData data)
        {
            // Opens the attribute overview filtered to the SoldierEnhance attribute type.
            WndMgr.Show<UIAttributeAll>(new UIAttributeAllData()
            {
                attrType = AttrType.SoldierEnhance
            });
        }

        void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }        

        /// <summary>
        /// One buff row inside a stage cell, showing the localized affix name and its display value
        /// for a given affix ID and amount.
        /// </summary>
        private class BuffItem: UIWidget
        {
            public BuffItem() { }
            public BuffItem(GameObject go) => GameObject = go;
            
            private GARBEZOText mTextBuffName;
            public GARBEZOText TextBuffName => mTextBuffName;
            private GARBEZOText mTextBuffValue;
            public GARBEZOText TextBuffValue => mTextBuffValue;
            
            private void OnAutoLoad(){
                mTextBuffName = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Name");
                mTextBuffValue = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "ValueAfter");
            }
            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            
            public void BindData(int buffID, long buffVal)
            {
                // The affix ID is turned into a localization key by UIHelper and then resolved to
                // text.
                string buffName = LocalizationMgr.Get(UIHelper.GetAffixName(buffID));
                mTextBuffName.text = buffName;
                string showVal = UIHelper.GetAffixShowVal(buffID, buffVal, true);
                mTextBuffValue.text = showVal;
            }
        }

        /// <summary>
        /// One stage cell in the scroll: connector line pieces, completion marks, an exp slider and
        /// a buff list for a single enhance ID. Cells are recycled, so every bind resets and
        /// redraws all parts from the current meta.
        /// </summary>
        class DrillUnit : UIWidget
        {
            public DrillUnit() { }
            public DrillUnit(GameObject go) => GameObject = go;
            
            
            private GameObject mGoUnknow;
            public GameObject GoUnknow => mGoUnknow;
            private GameObject mGoRoot;
            public GameObject GoRoot => mGoRoot;
            private GameObject mGoLineTop;
            public GameObject GoLineTop => mGoLineTop;
            private GameObject mGoRight;
            public GameObject GoRight => mGoRight;
            private GameObject mGoLineMiddle;
            public GameObject GoLineMiddle => mGoLineMiddle;
            private GameObject mGoLineMiddleOn;
            public GameObject GoLineMiddleOn => mGoLineMiddleOn;
            private GameObject mGoLineBottomOn;
            public GameObject GoLineBottomOn => mGoLineBottomOn;
            private GameObject mGoCurrent;
            public GameObject GoCurrent => mGoCurrent;
            private GameObject mGoFinish;
            public GameObject GoFinish => mGoFinish;
            private GameObject mGoBuff;
            public GameObject GoBuff => mGoBuff;
            private GameObject mGoLineBottom;
            public GameObject GoLineBottom => mGoLineBottom;
            private GARBEZOText mTextStage;
            public GARBEZOText TextStage => mTextStage;
            private GARBEZOImage mImageEvent;
            public GARBEZOImage ImageEvent => mImageEvent;
            private GARBEZOText mTextUnitTitle;
            public GARBEZOText TextUnitTitle => mTextUnitTitle;
            private Slider mSliderScore;
            public Slider SliderScore => mSliderScore;
            private ChildGroupController mChildGroupBuff;
            public ChildGroupController ChildGroupBuff => mChildGroupBuff;
            private GARBEZOText mTextExp;
            public GARBEZOText TextExp => mTextExp;
            private int mEnhanceID;
            void OnAutoLoad(){            
                mGoUnknow = GameObjectExtensions.FindByFullPath(mGo, "Root/Unknow");
                mGoRoot = GameObjectExtensions.FindByFullPath(mGo, "Root");
                mGoLineTop = GameObjectExtensions.FindByFullPath(mGo, "Root/Line/Top");
                mGoRight = GameObjectExtensions.FindByFullPath(mGo, "Root/Right");
                mGoLineMiddle = GameObjectExtensions.FindByFullPath(mGo, "Root/Line/Middle");
                mGoLineMiddleOn = GameObjectExtensions.FindByFullPath(mGo, "Root/Line/Middle/MiddleOn");
                mGoLineBottomOn = GameObjectExtensions.FindByFullPath(mGo, "Root/Line/Bottom/LineOn");
                mGoCurrent = GameObjectExtensions.FindByFullPath(mGo, "Root/Right/Current");
                mGoFinish = GameObjectExtensions.FindByFullPath(mGo, "Root/Right/Finish");
                mGoBuff = GameObjectExtensions.FindByFullPath(mGo, "Root/Right/BuffList/Buff");
                mGoLineBottom = GameObjectExtensions.FindByFullPath(mGo, "Root/Line/Bottom");
                mTextStage = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Root/Right/TxtStage");
                mImageEvent = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Root/Right/Img");
                mTextUnitTitle = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Root/Right/TxtTitle");
                mSliderScore = GameObjectExtensions.GetComponent<Slider>(mGo, "Root/Right/Slider");
                mChildGroupBuff = GameObjectExtensions.GetComponent<ChildGroupController>(mGo, "Root/Right/BuffList");
                mTextExp = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Root/Right/Slider/Text");
            }
            protected override void OnLoad()
            {
                OnAutoLoad();
                
                // Registers BindBuffItemData so that each RefreshChildCount call binds the buff
                // rows from mBuffs by index.
                mChildGroupBuff.AddRefreshBarEvent<UISoldierEnhance.BuffItem>(BindBuffItemData);
            }

            public void BindData(int enhanceID)
            {
                mEnhanceID = enhanceID;
                RefreshView();
            }

            /// <summary>
            /// Affix ID and value pairs for this cell's buff rows, rebuilt on every refresh before
            /// the child count is set.
            /// </summary>
            List<(int, long)> mBuffs = new List<(int, long)>();

            /// <summary>
            /// Everything is hidden first because a recycled cell may still show the state of a
            /// previous ID. Exactly one connector piece is then chosen: the bottom piece for
            /// MinLevel, the top piece for MaxLevel+1, and the middle piece for every other ID. The
            /// bottom and middle pieces light up once the player level reaches the ID.
            /// </summary>
            void RefreshView()
            {
                mGoUnknow.SetActive(false);
                mGoRight.SetActive(false);
                mGoLineTop.SetActive(false);
                mGoLineMiddle.SetActive(false);
                mGoLineMiddleOn.SetActive(false);
                mGoLineBottom.SetActive(false);
                mGoLineBottomOn.SetActive(false);
                SoldierEnhanceMeta meta = Logic.G.Player.GetMeta<SoldierEnhanceMeta>();
                int level = meta.Level;
                
                if (mEnhanceID == CSoldierEnhance.Instance.MinLevel)
                {
                    mGoLineBottom.SetActive(true);
                    mGoLineBottomOn.SetActive(level >= mEnhanceID);
                }
                else if (mEnhanceID == CSoldierEnhance.Instance.MaxLevel + 1)
                {
                    mGoLineTop.SetActive(true);
                }
                else
                {
                    mGoLineMiddle.SetActive(true);
                    mGoLineMiddleOn.SetActive(level >= mEnhanceID);
                }
                
                // A stage is finished once Level is at least its ID, so at Level 5 the IDs 1 to 5
                // are marked finished and ID 6 is the current stage.
                mGoFinish.SetActive(level >= mEnhanceID);
                CSoldierEnhanceCfg cfg = CSoldierEnhance.I(mEnhanceID);
                if (cfg != null)
                {
                    mGoRight.SetActive(true);
                    // Only the stage directly after the current level is flagged as current.
                    mGoCurrent.SetActive(level + 1 == mEnhanceID);
                    mTextStage.text = $"{cfg.Stage}";
                    // Slider fill depends on the stage: finished stages are full and show
                    // cost/cost, the current one shows progress, and later ones show zero. For
                    // example, Exp 30 against ActivateCost 120 gives 0.25 and the text "30/120".
                    if (level >= mEnhanceID)
                    {
                        mSliderScore.value = 1;
                        mTextExp.text = $"{cfg.ActivateCost}/{cfg.ActivateCost}";
                    }
                    else if (level+ 1 == mEnhanceID)
                    {
                        mSliderScore.value = (float)meta.Exp / (float)cfg.ActivateCost;
                        mTextExp.text = $"{meta.Exp}/{cfg.ActivateCost}";
                    }
                    else
                    {
                        mSliderScore.value = 0;
                        mTextExp.text = $"0/{cfg.ActivateCost}";
                    }
                    CSoldierEnhanceEventCfg evCfg = CSoldierEnhanceEvent.I(cfg.EventID);
                    if (evCfg != null)
                    {
                        UIHelper.SetImageWithDisplayKey(mImageEvent, evCfg.Img);
                        mTextUnitTitle.text = evCfg.Name;
                    }

                    // Affix key 11007 is skipped, so the row count can be lower than the number of
                    // config affixes; the list must be complete before RefreshChildCount binds
                    // rows from it.
                    mBuffs.Clear();
                    foreach (var affixInfo in cfg.AffixInfos)
                    {
                        if (affixInfo.Key != 11007)//战力不展示
                        {
                            mBuffs.Add((affixInfo.Key, affixInfo.Value));
                        }
                    }
                    mChildGroupBuff.RefreshChildCount(mBuffs.Count);
                }
                else
                {
                    // IDs with no config, such as those past the last stage, show only the unknown
                    // placeholder and a dotted stage label.
                    mGoUnknow.SetActive(true);
                    mTextStage.text = "......";
                }
            }
            
            void BindBuffItemData(int index, UISoldierEnhance.BuffItem model)
            {
                model.BindData(mBuffs[index].Item1,mBuffs[index].Item2);
            }

            /// <summary>
            /// Returns a world point on the slider at its current fill. The x value is lerped
            /// between the rect's x bounds by slider.value, so with bounds 100 and 300 and a value
            /// of 0.25 it gives 150, while y and z stay at the slider's position. If the transform
            /// is not a RectTransform, the slider's own position is returned unchanged.
            /// </summary>
            public Vector3 GetFlySliderPos()
            {
                var pos = mSliderScore.transform.position;
                if (mSliderScore.transform is RectTransform rt)
                {
                    RectTransformHelper.GetXBounds(rt, out var minX, out var maxX);
                    pos.x = Mathf.Lerp(minX, maxX, mSliderScore.value);
                }

                return pos;
            }
        }
    }
}
