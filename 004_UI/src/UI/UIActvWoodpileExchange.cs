/*
 * A window where the player picks counts of configured items, each worth a fixed score, and
 * watches the total fill a segmented progress bar before sending the choice. RefreshData loads the
 * item-to-score map from activity config and the owned counts from storage, and the child group
 * controller builds one unit per sorted item id. A click on a unit's icon adds one and its delete
 * button removes one. Each change recomputes the total, retargets the one-second count animation
 * that Update drives, and pops a floating plus or minus tip. A storage change for any listed item
 * reloads everything, while selections are cleared only in OnShown. The quick button fills
 * selections greedily up to the next segment boundary, and the use button submits the selection
 * and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Framework;
using GameCommon;
using GameCommon.Activity;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [GameCommon.Identifier(301211231)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvWoodpileExchange.prefab", nameof(UILayer.Window))]
    public class UIActvWoodpileExchange : UIBase<UIActvWoodpileExchangeData>, GameCommon.IUpdate
    {
        
        /// <summary>
        /// Row widget for one item, showing the selected and owned amounts. Its clicks only raise
        /// onClickAdd or onClickDelete, which the window assigns each time it refreshes the row.
        /// </summary>
        class UIActvWoodpileExchangeUnit : UIWidget
        {
            /// <summary>
            /// Set by RefreshItem. The window's click handlers read it to know which selection
            /// entry to change.
            /// </summary>
            public int ItemId { get; private set; }

            public Action<UIActvWoodpileExchangeUnit> onClickAdd;
            public Action<UIActvWoodpileExchangeUnit> onClickDelete;

            public UIActvWoodpileExchangeUnit()
            {
            }

            public UIActvWoodpileExchangeUnit(GameObject go)
            {
                GameObject = go;
            }
            
            /// <summary>
            /// OnAutoLoad must run first so that the item template reference exists before its
            /// onClick is assigned.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
                mItemUnitViewUIItemTemplate.onClick = OnClickItem;
            }

            public void RefreshItem(int itemId)
            {
                ItemId = itemId;
                mItemUnitViewUIItemTemplate.Refresh(itemId);
            }

            /// <summary>
            /// For example, num 3 and hasNum 10 show "3/10" with the 3 in green and the delete
            /// button visible. With num 0 the label shows just "10" and delete is hidden.
            /// </summary>
            public void SetSelectNum(long num, long hasNum)
            {
                mBtnDelete.SetActive(num > 0);
                if (num > 0)
                {
                    mItemUnitViewUIItemTemplate.SetAmountLabelText($"{UIHelper.WrapHtmlColor(num.ToString(), "#45A51F")}/{hasNum}");
                }
                else
                {
                    mItemUnitViewUIItemTemplate.SetAmountLabelText(hasNum.ToString());
                }
            }

            void OnBtnDeleteTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                onClickDelete?.Invoke(this);
            }

            void OnClickItem(ItemUnitView obj)
            {
                onClickAdd?.Invoke(this);
            }

            void OnAutoLoad()
            {
                mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
                mBtnDelete = mGo.FindByFullPath("Delete");
                UIHelper.AddListener(EventTriggerType.Click,mBtnDelete, OnBtnDeleteTrigger, false);
            }
            private ItemUnitView mItemUnitViewUIItemTemplate;
            private GameObject mBtnDelete;
            public ItemUnitView ItemUnitViewUIItemTemplate => mItemUnitViewUIItemTemplate;
            public GameObject BtnDelete => mBtnDelete;
            
        }

        /// <summary>
        /// Length of the count animation in seconds, in the same units as the deltaTime passed to
        /// Update.
        /// </summary>
        const float TOTAL_ANIMATION_TIME = 1;

        /// <summary>
        /// Time elapsed since the animation was last started or retargeted.
        /// </summary>
        float mCurrentAnimationTime;
        /// <summary>
        /// The value the score bar currently shows. PlayerScoreChange uses it as the start of the
        /// next animation.
        /// </summary>
        long mCurScore;
        long mLastScore;
        long mTargetScore;
        bool mIsPlayingAnimation;

        /// <summary>
        /// Registers the unit refresh callback before OnShown calls RefreshChildCount, because the
        /// controller fills units through it.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mChildGroupControllerContent.AddRefreshBarEvent<UIActvWoodpileExchangeUnit>(OnRefreshBarUnit);
        }

        /// <summary>
        /// Selections and animation state are reset on every show, so a reopened window starts with
        /// nothing chosen. RefreshData has to run before RefreshAll, which reads ItemIds.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            ItemSelectNumDic.Clear();
            mCurScore = 0;
            mIsPlayingAnimation = false;
            mLastScore = 0;
            mTargetScore = 0;
            RefreshData();
            RefreshAll();
            // The static camera is set while the window is visible, and OnHidden clears it again.
            FollowUnitPosition.sViewWorldCamera = WndMgr.UICamera;
        }
        
        protected override void OnHidden()
        {
            base.OnHidden();
            FollowUnitPosition.sViewWorldCamera = null;
        }

        /// <summary>
        /// When the animation is running, the displayed score is interpolated from mLastScore to
        /// mTargetScore. For example, going from 40 to 90, at 0.5 s t is 0.5 and 65 is shown. Once
        /// a full second has passed, the exact target is shown and the animation stops.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (!mIsPlayingAnimation)
            {
                return;
            }

            mCurrentAnimationTime += deltaTime;

            // 动画结束
            if (mCurrentAnimationTime >= TOTAL_ANIMATION_TIME)
            {
                mIsPlayingAnimation = false;
                RefreshScoreInfo(mTargetScore);
                return;
            }
            // 计算当前进度 (0.0 - 1.0)
            float t = mCurrentAnimationTime / TOTAL_ANIMATION_TIME;

            // Lerp 计算当前数值
            float currentVal = Mathf.Lerp(mLastScore, mTargetScore, t);

            RefreshScoreInfo((int)currentVal);
        }

        /// <summary>
        /// The window reloads only if at least one changed id is in the score map. The break keeps
        /// it to a single reload per event.
        /// </summary>
        void OnStorageChanged(HashSet<int> itemIds)
        {
            foreach (var itemId in itemIds)
            {
                if (mItemScoreDic.Keys.Contains(itemId))
                {
                    RefreshData();
                    RefreshAll();
                    break;
                }
            }
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Maps a unit position to ItemIds[index]. Both the controller and RefreshSingleUnit call
        /// it. A missing owned or selected entry counts as 0.
        /// </summary>
        void OnRefreshBarUnit(int index, UIActvWoodpileExchangeUnit unit)
        {
            var itemId = ItemIds[index];
            var num = ItemNumDic.GetValueOrDefault(itemId, 0);
            var selectNum = ItemSelectNumDic.GetValueOrDefault(itemId, 0);
            unit.RefreshItem(itemId);
            unit.SetSelectNum(selectNum, num);
            unit.onClickAdd = OnClickItemAdd;
            unit.onClickDelete = OnClickItemDelete;

        }

        /// <summary>
        /// Owned counts, stored only for items the player has more than zero of. A missing key
        /// means none are owned.
        /// </summary>
        private readonly Dictionary<int, long> ItemNumDic = new Dictionary<int, long>();
        
        /// <summary>
        /// Ids of every item in the score map, owned or not, sorted ascending. The order sets the
        /// unit indexes and the order in which the quick button fills.
        /// </summary>
        private readonly List<int> ItemIds = new List<int>();
        
        /// <summary>
        /// Selected count per item. An entry can go down to 0 and stay in the dictionary.
        /// </summary>
        private readonly Dictionary<int, long> ItemSelectNumDic = new Dictionary<int, long>();
        
        /// <summary>
        /// Score per single item, keyed by item id. RefreshData replaces it from activity config.
        /// </summary>
        private Dictionary<int, long> mItemScoreDic = new Dictionary<int, long>();

        /// <summary>
        /// Rebuilds the id list, the score map and the owned counts from the current config and
        /// storage. Existing selections are left unchanged.
        /// </summary>
        void RefreshData()
        {
            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.activityId);
            mItemScoreDic = ActivityUtils.GetShipEquipSellItemIds(activityData.cfgID);
            ItemIds.Clear();
            ItemIds.AddRange(mItemScoreDic.Keys);
            ItemIds.Sort();
            ItemNumDic.Clear();
            var stoarageMeta = G.Player.GetMeta<StorageMeta>();
            foreach (var kv in mItemScoreDic)
            {
                var num = stoarageMeta.GetItemNum(kv.Key);
                if (num > 0)
                {
                    ItemNumDic[kv.Key] = num;
                }
            }
        }
        
        void RefreshAll()
        {
            RefreshItemGroup();
            RefreshScoreInfo(GetCurrentScore());
        }
        
        void RefreshItemGroup()
        {
            mChildGroupControllerContent.RefreshChildCount(ItemIds.Count);
        }

        /// <summary>
        /// Redraws a single unit without rebuilding the list. Ids that are not in ItemIds are
        /// ignored.
        /// </summary>
        void RefreshSingleUnit(int itemId)
        {
            var index = ItemIds.IndexOf(itemId);
            if (index < 0)
            {
                return;
            }
            var unit = mChildGroupControllerContent.GetChildBindObject<UIActvWoodpileExchangeUnit>(index);
            OnRefreshBarUnit(index, unit);
        }

        /// <summary>
        /// The total is the challenge count from the activity meta plus score times selected count
        /// for each item. For example, a count of 30, two items of score 20 and one of score 5 give
        /// 30 + 40 + 5 = 75.
        /// </summary>
        long GetCurrentScore()
        {
            long challengeCount;
            G.Player.GetMeta<ActivityMeta>().GetShipEquipExerciseChallengeCount(Data.activityId, out challengeCount);
            var newScore = challengeCount;
            foreach (var pair in ItemSelectNumDic)
            {
                var num = pair.Value;
                newScore += mItemScoreDic.GetValueOrDefault(pair.Key, 0) * num;
            }

            return newScore;
        }
        
        /// <summary>
        /// The animation restarts from the value currently shown toward the new total. If it is
        /// already playing, only the target and the timer change, so the bar continues from where
        /// it is.
        /// </summary>
        void PlayerScoreChange()
        {
            mTargetScore = GetCurrentScore();
            mCurrentAnimationTime = 0;
            mLastScore = mCurScore;
            if (mIsPlayingAnimation)
            {
                return;
            }
            mIsPlayingAnimation = true;
        }

        /// <summary>
        /// Splits the score into finished segments and a remainder. The segment size is
        /// ItemIntegral, or 100 when no config is found. For example, 250 with size 100 gives level
        /// 2, text "50/100" and slider 0.5. The shown value is stored as the start of the next
        /// animation.
        /// </summary>
        void RefreshScoreInfo(long showScoreInfo)
        {
            mCurScore = showScoreInfo;
            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.activityId);
            var subScoreCount = ActivityUtils.GetShipEquipSellCfg(activityData.cfgID)?.ItemIntegral ?? 100;
            var currentLevel = showScoreInfo / subScoreCount;
            var current = showScoreInfo % subScoreCount;
            mGARBEZOTextSliderNum.text = $"{current}/{subScoreCount}";
            mSlider.value = current / (float)subScoreCount;
            mGARBEZOTextTime.text = $"{LocalizationMgr.Format("Text_Actv_EquipSell_Get_Times", UIHelper.ThreeDigitsCommaSeparated(currentLevel))}";
        }
        
        /// <summary>
        /// Adds one of the item. With none owned, the obtain popup opens instead. When the
        /// selection already equals the owned count, the limit error is shown and nothing changes.
        /// </summary>
        void OnClickItemAdd(UIActvWoodpileExchangeUnit unit)
        {
            var itemId = unit.ItemId;
            var num = ItemNumDic.GetValueOrDefault(itemId, 0);
            if (num <= 0)
            {
                UIHelper.ShowItemObtain(itemId, 0, 0, true, default, false, null);
                return;
            }
            var selectNum = ItemSelectNumDic.GetValueOrDefault(itemId, 0);
            if (num <= selectNum)
            {
                UIHelper.CheckErrorCode(ErrCode.ErrCodeActivityShipEquipExerciseItemLimit, true);
                return;
            }

            var addNum = 1;
            ItemSelectNumDic[itemId] = selectNum + addNum;
            RefreshSingleUnit(itemId);
            PlayerScoreChange();
            ShowFloatTips(mItemScoreDic.GetValueOrDefault(itemId, 0) * addNum);
        }

        /// <summary>
        /// Removes one of the item. It does nothing when the item has no positive selection.
        /// </summary>
        void OnClickItemDelete(UIActvWoodpileExchangeUnit unit)
        {
            var itemId = unit.ItemId;
            if (!ItemSelectNumDic.TryGetValue(itemId, out var curNum) || curNum <= 0)
            {
                return;
            }

            ItemSelectNumDic[itemId] = curNum - 1;
            RefreshSingleUnit(itemId);
            PlayerScoreChange();
            ShowFloatTips(-mItemScoreDic.GetValueOrDefault(itemId, 0));
        }
        
        void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
        /// <summary>
        /// Quick fill, which needs at least one owned item. It walks ItemIds in order and adds
        /// enough of each item to cover the gap to the next segment boundary. For example, with
        /// size 100 and total 250 the gap is 50. An item of score 20 with 5 owned and 1 selected
        /// needs ceil(50/20) = 3, capped at 4 spare, which leaves the gap at -10 and ends the loop.
        /// An exact multiple gives a gap of a full segment.
        /// </summary>
        void OnBtnUIBtnCommonTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (ItemNumDic.Count == 0)
            {
                UIHelper.PopTips("Text_Actv_EquipSell_Not_Item");
                return;
            }

            var currentScore = GetCurrentScore();
            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.activityId);
            var itemIntegral = ActivityUtils.GetShipEquipSellCfg(activityData.cfgID)?.ItemIntegral ?? 100;
            var remainScore = itemIntegral - currentScore % itemIntegral;
            for (int i = 0; i < ItemIds.Count; i++)
            {
                var selectNum = ItemSelectNumDic.GetValueOrDefault(ItemIds[i], 0);
                var itemNum = ItemNumDic.GetValueOrDefault(ItemIds[i], 0);
                if (itemNum <= selectNum)
                {
                    continue;
                }

                var itemScore = mItemScoreDic.GetValueOrDefault(ItemIds[i], 0);
                var needNum = Math.Min(Mathf.CeilToInt(remainScore / (float)itemScore), itemNum - selectNum);
                remainScore -= needNum * itemScore;
                ItemSelectNumDic[ItemIds[i]] = selectNum + needNum;
                
                if(remainScore <= 0)
                    break;
            }

            // If every item was already at its limit, nothing was added, and no animation or tip
            // is shown.
            var scoreAdd = GetCurrentScore() - currentScore;
            if (scoreAdd <= 0)
            {
                return;
            }

            PlayerScoreChange();
            ShowFloatTips(scoreAdd);
            // The whole list is redrawn because the loop may have changed several selections.
            RefreshItemGroup();
        }
        /// <summary>
        /// Requires at least one positive selection. The whole dictionary, including any zero
        /// entries, is sent, and the window closes only when CheckErrorCode reports success.
        /// </summary>
        void OnBtnUIBtnUseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (!ItemSelectNumDic.Values.Any(num => num > 0))
            {
                UIHelper.PopTips("Text_Actv_EquipSell_Not_Choose");
                return;
            }

            if (!UIHelper.CheckErrorCode(G.Player.GetMeta<ActivityMeta>().ReqExchangeActivityShipEquipExercise(Data.activityId, ItemSelectNumDic)))
            {
                return;
            }
            CloseSelf();
        }

        /// <summary>
        /// Positive values show as green "+N". Zero or negative values show their own text in red.
        /// </summary>
        void ShowFloatTips(long scoreNum)
        {
            var damageData = new BattleDamageData();
            if (scoreNum > 0)
            {
                string scoreTips = $"+{scoreNum}";
                damageData.damageShowStr = UIHelper.WrapHtmlColor(scoreTips, "#75bb30");
            }
            else
            {
                damageData.damageShowStr = UIHelper.WrapHtmlColor(scoreNum.ToString(), "#E71A1A");
            }
            
            damageData.typ = DamageType.Normal;
            // The tip is anchored on the slider number text.
            damageData.position = mGARBEZOTextSliderNum.transform.position;
            damageData.randomType = BattleFloatRandomType.Tween;
            damageData.scaleFactor = 2f;

            HUDEventMonitor.Instance.PopDamage<UIActvWoodpileExchange>(damageData);
        }

        /// <summary>
        /// The paths are relative to the window root and must match the prefab hierarchy.
        /// </summary>
        void OnAutoLoad()
        {
            mGoUIActvWoodpileExchangeUnit = GameObject.FindByFullPath("Animation/Content/LoopScrollRect/Viewport/Content/UIActvWoodpileExchangeUnit");
            mSlider = GameObject.GetComponent<Slider>("Animation/Top/Slider");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Animation/Top/Time");
            mGARBEZOTextSliderNum = GameObject.GetComponent<GARBEZOText>("Animation/Top/SliderNum");
            mTextQuickTitle = GameObject.GetComponent<GARBEZOText>("Animation/Btn/UIBtnCommon/title");
            mChildGroupControllerContent = GameObject.GetComponent<ChildGroupController>("Animation/Content/LoopScrollRect/Viewport/Content");
            UIHelper.AddListener(EventTriggerType.Click,GameObject, "Animation/btn_close", OnBtnBtnCloseTrigger, out  mBtnBtnClose);
            UIHelper.AddListener(EventTriggerType.Click,GameObject, "Animation/Btn/UIBtnCommon", OnBtnUIBtnCommonTrigger, out  mBtnUIBtnCommon);
            UIHelper.AddListener(EventTriggerType.Click,GameObject, "Animation/Btn/UIBtnUse", OnBtnUIBtnUseTrigger, out  mBtnUIBtnUse);
        }
        protected GameObject mGoUIActvWoodpileExchangeUnit;
        protected Slider mSlider;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextSliderNum;
        protected GARBEZOText mTextQuickTitle;
        protected ChildGroupController mChildGroupControllerContent;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnUIBtnCommon;
        protected GameObject mBtnUIBtnUse;
    }
}
