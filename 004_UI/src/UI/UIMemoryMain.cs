/*
 * Drives the full-screen memory detail window. On show it loads the per-role upgrade-hint flag and
 * picks a preview default from the memory's state. RefreshView then hides every optional widget
 * and turns back on only what that state needs. Level, star and resource events, and the hint,
 * preview and left/right buttons, each end in another RefreshView. SaveUpgradeHint writes the hint
 * flag back on hide and before a memory switch, so the flag is stored under the ID it belongs to.
 * mPreview changes only what is displayed: it shows the maximum level and 7 stars on a separate
 * record.
 */
using UnityEngine;
using UnityEngine.UI;
using GameCommon;
using UnityEngine.EventSystems;
using GameCommon.Cfg;
using GameCommon.DateMemory;
using DataModel;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using TMPro;

namespace UI
{
    [Identifier(1941076143)]
    [UIDescribe("Assets/Res/UI/Prefab/Memory/UIMemoryMain.prefab", "Window", UILabel.FullScreen)]
    public partial class UIMemoryMain : UIBase<UIMemoryMainData>
    {
        #region 生命周期
        /// <summary>
        /// OnAutoLoad must run first because it binds mGoUIMemoryStars and mBtnGroup, which the
        /// next two lines use.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIMemoryStars = new UIMemoryStars(mGoUIMemoryStars);
            RedPointComponentHelper.AddRedPoint(mBtnGroup, RedPointType.MemoryGroup, RedPointMode.Point, true);
        }
        
        protected override void OnShown()
        {
            base.OnShown();
            // InitParams runs before RefreshView because the view reads mUpgradeHint and mPreview
            // for the current memory ID.
            InitParams();
            RefreshView();
        }
        
        protected override void OnHidden()
        {
            // A changed hint flag is saved before the base hide logic runs.
            SaveUpgradeHint();
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.DateMemoryLevelChanged, OnDateMemoryLevelChanged, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.DateMemoryStarChanged, OnDateMemoryStarChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // This one call drops all three handlers that RegisterEvent added with this window as
            // owner.
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        //本地保存升级提示信息
        private void SaveUpgradeHint()
        {
            // The flag is written only when it differs from the last loaded or saved value, so
            // hiding without a toggle writes nothing and fires no red-point refresh.
            if (mUpgradeHint != mLastUpgradeHint)
            {
                bool bReed = mUpgradeHint;
                // The key is the prefix plus the memory ID, so memory 12 gives upgrade_hint_12;
                // with no Data the ID falls back to 0.
                GamePlayerPrefs.SetByRole(string.Format("{0}_{1}", kUpgradeHint, Data?.memoryID ?? 0), bReed);
                mLastUpgradeHint = bReed;
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.MemoryUpgrade);
            }
        }
        
        private void InitParams()
        {
            var memoryID = Data?.memoryID ?? 0;
            // A memory with no stored value defaults to hints on. mLastUpgradeHint is synced here
            // so SaveUpgradeHint writes only after a toggle.
            mUpgradeHint = GamePlayerPrefs.GetBoolByRole(string.Format("{0}_{1}", kUpgradeHint, memoryID), true);
            mLastUpgradeHint = mUpgradeHint;
            var state = G.Player.GetMeta<DateMemoryMeta>().GetMemoryState(memoryID);
            // Preview starts on for CanClaim and Unclaimed memories and off for Claimed or any
            // other state. It is recomputed on every show and every switch, so a toggle is not
            // kept.
            mPreview = state switch
            {
                DateMemoryState.Claimed => false,
                DateMemoryState.CanClaim => true,
                DateMemoryState.Unclaimed => true,
                _ => false
            };
        }
        
        private void OnResChanged(int resID, long count, string reason)
        {
            // Only these two resource IDs trigger a redraw; all other resource changes are
            // ignored.
            if (resID == 1020 || resID == 1021)
            {
                RefreshView();
            }
        }

        private void OnDateMemoryLevelChanged(int memoryID, int level)
        {
            // Events for other memories are ignored, because the window shows one memory at a
            // time.
            if (memoryID == Data.memoryID)
            {
                RefreshView();
            }
        }

        private void OnDateMemoryStarChanged(int memoryID, int star)
        {
            if (memoryID == Data.memoryID)
            {
                RefreshView();
            }
        }

        #region 刷新避免裸操作
        
        private void RefreshView()
        {
            //隐藏
            mGoUpgradeHint.SetActive(false);
            // Optional widgets start hidden and these texts start blank. Each state branch below
            // then switches on only its own parts, and an early return leaves them off.
            mGoScoreBar.SetActive(false);
            mGoMaxLv.SetActive(false);
            mBtnAddStar.SetActive(false);
            mBtnUpgrade.SetActive(false);
            mBtnBreak.SetActive(false);
            mTextPower.text = string.Empty;
            mTextPowerAdd.text = string.Empty;
            mTextProperty.text = string.Empty;
            mTextPropertyAdd.text = string.Empty;
            //红点
            RedPointComponentHelper.AddRedPoint(mBtnUpgrade, RedPointType.MemoryUpgradeLevel, Data.memoryID, RedPointMode.Point, true);
            // Red points for the level, star and break buttons are re-added on each refresh with
            // the current memory ID, because the left/right arrows change which memory they track.
            RedPointComponentHelper.AddRedPoint(mBtnAddStar, RedPointType.MemoryUpgradeStar, Data.memoryID, RedPointMode.Point, true);
            RedPointComponentHelper.AddRedPoint(mBtnBreak, RedPointType.MemoryUpgradeStar, Data.memoryID, RedPointMode.Point, true);
            //基本数据
            var cMemory = CMemory.I(Data.memoryID);
            // With no config row the view stops here, and every optional widget stays hidden from
            // the reset above.
            if (cMemory == null)
            {
                return;
            }

            UIHelper.SetImageWithDisplayKey(mImageMemoryImage, cMemory.DKImageBig);
            //左右按钮
            RefreshLrButtons();
            //升级提示
            RefreshToggleUpgradeHint();
            //数值预览
            RefreshTogglePreview();
            mTextMemoryTitle.text = cMemory.Name;
            mTextMemoryDesc.text = cMemory.Desc;
            //基础数据(上半部分)
            var meta = G.Player.GetMeta<DateMemoryMeta>();
            // The group button is shown only when the meta returns at least one related memory ID.
            var showMemoryIDs = meta.GetAllShowMemoryIDsWithMemoryID(Data.memoryID);
            mBtnGroup.SetActive(showMemoryIDs.Count > 0);
            var memory = meta.GetMemory(Data.memoryID);
            var state = meta.GetMemoryState(Data.memoryID);
            // Replay is offered only after the memory is Claimed.
            mBtnReplay.SetActive(state == DateMemoryState.Claimed);
            mTextMemoryLevel.text = string.Empty;
            var maxMemoryLevel = DateMemoryUtils.GetMaxMemoryLevel(Data.memoryID);
            // The level and star overrides below are made on the result of Clone. When the player
            // has no record, they are made on a new record that holds only the ID.
            var showMemory = memory == null ? new DateMemory { id = Data.memoryID } : memory.Clone();
            // Unopened memories display level-1 values: a missing record has level 0 here and
            // becomes 1.
            if (showMemory.level == 0)
            {
                //未开启的数值以等级1处理
                showMemory.level = 1;
            }
            // Preview shows the top level from DateMemoryUtils and 7 stars. This is the same 7
            // used by the add-star check and by the star widget's child count.
            if (mPreview)
            {
                //开启预览,显示满星满级数值
                showMemory.level = maxMemoryLevel;
                showMemory.star = 7;
            }
            // The break row follows the displayed star, so in preview it is the 7-star row, and
            // its LevelCap feeds the level text.
            var breakID = DateMemoryUtils.GenMemoryBreakID(cMemory.BreakData, showMemory.star);
            mUIMemoryStars.Refresh(showMemory.star);
            var cMemoryBreakCost = CMemoryBreakCost.I(breakID);
            // With no break row the level text stays empty and no state branch runs.
            if(cMemoryBreakCost == null){ return; }
            var key = "Text_MemoryMain_LevelText_Nomal";        //当前等级/对应突破等级上限
            // Outside preview, a real level equal to the current break cap switches to the max
            // key. For example, level 40 with LevelCap 40 formats (40, 40) with the max text, and
            // level 35 uses the normal text. Preview always uses the normal key.
            if (!mPreview)
            {
                if (memory?.level == cMemoryBreakCost.LevelCap)
                {
                    key = "Text_MemoryMain_LevelText_Max";  //满级标记
                }
            }
            mTextMemoryLevel.text = LocalizationMgr.Format(key, showMemory.level, cMemoryBreakCost.LevelCap);
            // Claimed shows the upgrade controls and next-level gains. CanClaim and Unclaimed show
            // the shard score bar and the current stats only.
            switch (state)
            {
                case DateMemoryState.Claimed:       //已领取
                {
                    mGoUpgradeHint.SetActive(true);
                    // isLevelMax compares the displayed level, so in preview it is true. Both the
                    // upgrade and break buttons then hide and MaxLv shows, while add-star still
                    // follows the real star count.
                    bool isLevelMax = showMemory.level == maxMemoryLevel;
                    bool isStarMax = memory.level == cMemoryBreakCost.LevelCap;
                    // Break is offered when the real level equals the current break cap but the
                    // displayed level is below the maximum. Upgrade is offered when neither holds.
                    mBtnBreak.SetActive(!isLevelMax && isStarMax);
                    mBtnUpgrade.SetActive(!isLevelMax && !isStarMax);
                    mGoMaxLv.SetActive(isLevelMax);
                    mBtnAddStar.SetActive(memory.star < 7);

                    // Current stats come from the data row for the displayed level.
                    var attrData = DateMemoryUtils.GenMemoryDataID(cMemory.AttriData, showMemory.level);
                    //战力 等级 属性
                    var cMemoryDataCfg = CMemoryData.I(attrData);
                    if (cMemoryDataCfg != null)
                    {
                        // The power text uses the record's PowerCap, while the gain below is a
                        // difference of config Power values.
                        UIHelper.SetLongText(mTextPower, showMemory.PowerCap);

                        var affixName = LocalizationMgr.Get(UIHelper.GetAffixName(cMemoryDataCfg.BuffTemplate));
                        var affixVal = UIHelper.GetAffixShowVal(cMemoryDataCfg.BuffTemplate, cMemoryDataCfg.BuffParam);
                        mTextProperty.text = affixName + affixVal; //属性名 + 属性值
                        // Next-level gains and costs are filled only while the displayed level is
                        // below the maximum.
                        if (!isLevelMax)
                        {
                            //下一等级属性数值
                            var nextAttrData = DateMemoryUtils.GenMemoryDataID(cMemory.AttriData, showMemory.level + 1);
                            var nextMemoryDataCfg = CMemoryData.I(nextAttrData);
                            if (nextMemoryDataCfg != null)
                            {
                                // For example, Power 1200 now and 1350 next shows +150. The buff
                                // gain is the BuffParam difference, formatted the same way as the
                                // base value.
                                var add = nextMemoryDataCfg.Power - cMemoryDataCfg.Power;
                                mTextPowerAdd.text = "+" + UIHelper.ThreeDigitsCommaSeparated(add);
                                var addProperty = nextMemoryDataCfg.BuffParam - cMemoryDataCfg.BuffParam;
                                mTextPropertyAdd.text = UIHelper.GetAffixShowVal(nextMemoryDataCfg.BuffTemplate,addProperty);
                            }
                            
                            //下一等级升级消耗
                            var nextLevelCostID = DateMemoryUtils.GenMemoryLevelID(cMemory.LevelData, showMemory.level + 1);
                            // The next level's cost appears in the item view under the upgrade
                            // button.
                            var cMemoryLevelCost = CMemoryLevelCost.I(nextLevelCostID);
                            if (cMemoryLevelCost != null)
                            {
                                mItemUnitViewUpLevel.Refresh(cMemoryLevelCost.CostItem, cMemoryLevelCost.ItemNum);
                            }

                            //下一个星级等级上限和突破消耗
                            var nextBreakCostID = DateMemoryUtils.GenMemoryBreakID(cMemory.BreakData, showMemory.star + 1);
                            // The next star's break row supplies the cost and the new level cap
                            // shown on the break button. When CMemoryBreakCost.I returns null,
                            // both are skipped.
                            var cMemoryBreakCostNext = CMemoryBreakCost.I(nextBreakCostID);
                            if (cMemoryBreakCostNext != null)
                            {
                                mItemUnitViewUpStar.Refresh(cMemoryBreakCostNext.CostItem, cMemoryBreakCostNext.ItemNum);
                                mTextLevelMax.text = LocalizationMgr.Format("Text_Max_Level", cMemoryBreakCostNext.LevelCap);
                            }
                        }
                    }
                } break;
                // Both unclaimed states share one layout.
                case DateMemoryState.CanClaim:      //碎片已解锁未领取
                case DateMemoryState.Unclaimed:     //碎片/信物未解锁
                {
                    mGoScoreBar.SetActive(true);
                    var score = meta.GetMemoryScore(Data.memoryID);
                    mTextScore.text = $"{score}/{cMemory.ShardsCount}";
                    // For example, score 3 of 10 shards shows 3/10 and sets the slider to 0.3.
                    // Multiplying by 1.0f makes the division floating point.
                    mSliderScore.value = score * 1.0f / cMemory.ShardsCount;
                    var attrData = DateMemoryUtils.GenMemoryDataID(cMemory.AttriData, showMemory.level);
                    //战力 等级 属性
                    var cMemoryDataCfg = CMemoryData.I(attrData);
                    if (cMemoryDataCfg != null)
                    {
                        UIHelper.SetLongText(mTextPower, showMemory.PowerCap);

                        var affixName = LocalizationMgr.Get(UIHelper.GetAffixName(cMemoryDataCfg.BuffTemplate));
                        var affixVal = UIHelper.GetAffixShowVal(cMemoryDataCfg.BuffTemplate, cMemoryDataCfg.BuffParam);
                        mTextProperty.text = affixName + affixVal; //属性名 + 属性值
                    }
                    
                }break;
            }
        }
        
        private void RefreshLrButtons()
        {
            // The property pattern is false for a null list and for a single entry, so the arrows
            // appear only with two or more memories.
            bool isActive = Data.memoryIDs is { Count: > 1 };
            mBtnLeft.SetActive(isActive);
            mBtnRight.SetActive(isActive);
        }

        private void RefreshToggleUpgradeHint()
        {
            // The On and Off objects are always opposite and mirror the flag.
            mGoOffUpgradeHint.SetActive(!mUpgradeHint);
            mGoOnUpgradeHint.SetActive(mUpgradeHint);
        }

        private void RefreshTogglePreview()
        {
            mGoOffPreview.SetActive(!mPreview);
            mGoOnPreview.SetActive(mPreview);
        }
        #endregion

        #region Event

        private void OnBtnUpgradeHintTrigger(GameObject go, PointerEventData data)
        {
            // The flag is saved right away, not only on hide, before the redraw.
            mUpgradeHint = !mUpgradeHint;
            SaveUpgradeHint();//保存
            RefreshView();
        }
        private void OnBtnPreviewTrigger(GameObject go, PointerEventData data)
        {
            // Preview affects display only and is not saved; InitParams resets it on the next show
            // or switch.
            mPreview = !mPreview;
            RefreshView();
        }
        private void OnBtnRightTrigger(GameObject go, PointerEventData data)
        {
            // The save must come before ChangeNext, or the flag would be stored under the next
            // memory's ID. InitParams then loads the new memory's values.
            SaveUpgradeHint();
            Data.ChangeNext();
            InitParams();
            RefreshView();
        }
        private void OnBtnLeftTrigger(GameObject go, PointerEventData data)
        {
            // Same order as the right arrow, moving backward.
            SaveUpgradeHint();
            Data.ChangePrevious();
            InitParams();
            RefreshView();
        }
        private void OnBtnReplayTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowMemoryDialogue(Data.memoryID, true, true, null);
        }

        private void OnBtnAddStarTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIMemoryStarUpPopup>(new UIMemoryStarUpPopupData
            {
                memoryID = Data.memoryID
            });
        }
        private void OnBtnUpgradeTrigger(GameObject go, PointerEventData data)
        {
            // The result is used only to show error tips; no redraw happens here.
            var error = G.Player.GetMeta<DateMemoryMeta>().UpgradeLevel(Data.memoryID, true);
            if (!error)
            {
                UIHelper.PopErrCodeTips(error);
            }
        }
        private void OnBtnBreakTrigger(GameObject go, PointerEventData data)
        {
            var error = G.Player.GetMeta<DateMemoryMeta>().UpgradeStar(Data.memoryID, false);
            if (!error)
            {
                UIHelper.PopErrCodeTips(error);
            }
        }
        private void OnBtnGroupTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIMemoryGroup>(new UIMemoryGroupData()
            {
                memoryID = Data.memoryID,
                showToggle = true
            });
        }
        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(30000);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion
    }
}
