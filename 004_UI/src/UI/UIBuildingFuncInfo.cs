/*
 * Builds a scrolling list of rows comparing a building's stats before and after an upgrade, either
 * by level or by star. RefreshUI first rebuilds mBuildingFuncDataList through RefreshData, which
 * picks the level or star path and, for a level-up of building 1426001, appends unlock rows. It
 * then grows the pool of UIBuildingFuncItem clones of the FuncItem template to at least the data
 * count and hides every pooled row. Next it starts a repeat timer whose ticks show rows in data
 * order through the shared mIdx cursor. The timer's completion callback raises OnAnimationEnd, and
 * hiding the widget stops the timer and hides every row.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Plain row data. When TextBefore and TextUpgrade are both null or empty, the row shows its
    /// tips text instead of values, as unlock rows do.
    /// </summary>
    public class UIBuildingFuncData
    {
        public string IconDK { get; set; }
        public string Title { get; set; }
        public string TextBefore { get; set; }
        public string TextUpgrade { get; set; }
    }
    
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Building/UIBuildingFuncInfo.prefab")]
    public class UIBuildingFuncInfo : UIWidget
    {
        /// <summary>
        /// One row of the list, wrapping a clone of the FuncItem template; it keeps the row's
        /// DOTween animations so that Show can replay the entry animation.
        /// </summary>
        [UINodeDescribe(typeof(UIBuildingFuncInfo), "List/View/FuncItem")]
        private class UIBuildingFuncItem : UIWidget
        {
            public UIBuildingFuncItem() { }
            public UIBuildingFuncItem(GameObject go) { mGo = go; }
            
            protected override void OnLoad()
            {
                OnAutoLoad();
                // Collects the DOTweenAnimation components on the row root into mAnimations, which
                // PlayAnim later searches by id.
                mGo.GetComponents(mAnimations);
            }
        
            public void Show(UIBuildingFuncData data, bool showBg, bool showEffect)
            {
                Show();
                
                // showBg receives forLevelUp from ShowItem, so the background appears only in
                // level-up lists.
                mGoBg.SetActive(showBg);
                
                UIHelper.SetImageWithDisplayKey(mImageIcon, data.IconDK);
                mTextTitle.text = data.Title;
                mTextValueBefore.text = string.IsNullOrEmpty(data.TextBefore) ? "" : data.TextBefore;
                mTextValueUpgrade.text = string.IsNullOrEmpty(data.TextUpgrade) ? "" : data.TextUpgrade;
                // The arrow needs an upgrade value, and the tips appear only when both values are
                // empty. Example: a star row at the last star has TextBefore set and TextUpgrade
                // null, so it shows the value with no arrow and no tips.
                mGoArrow.SetActive(!string.IsNullOrEmpty(data.TextUpgrade));
                mTextTips.gameObject.SetActive(string.IsNullOrEmpty(data.TextBefore) && string.IsNullOrEmpty(data.TextUpgrade));
                
                // showEffect receives the animation flag of RefreshUI, so the effect root and
                // FuncItemIn play only for animated refreshes.
                mGoEffectRoot.SetActive(showEffect);
                if (showEffect)
                {
                    PlayAnim("FuncItemIn");
                }
            }

            public void PlayAnim(string id)
            {
                // Every animation whose id matches is rebuilt with CreateTween and then restarted,
                // so each call replays it from its start.
                foreach (var anim in mAnimations)
                {
                    if (anim.id == id)
                    {
                        anim.CreateTween(false, false);
                        anim.DORestart();
                    }
                }
            }
            
            private readonly List<DOTweenAnimation> mAnimations = new List<DOTweenAnimation>();
            
        #region AutoGen
            [AutoField("Root/bg")]
            protected GameObject mGoBg;
            public GameObject GoBg { get { return mGoBg; } }
            [AutoField("Root/Values")]
            protected GameObject mGoValues;
            public GameObject GoValues { get { return mGoValues; } }
            [AutoField("Root/Values/Arrow")]
            protected GameObject mGoArrow;
            public GameObject GoArrow { get { return mGoArrow; } }
            [AutoField("Root/EffectRoot")]
            protected GameObject mGoEffectRoot;
            public GameObject GoEffectRoot { get { return mGoEffectRoot; } }
            [AutoField("Root/ImageIcon")]
            protected GARBEZOImage mImageIcon;
            public GARBEZOImage ImageIcon { get { return mImageIcon; } }
            [AutoField("Root/title")]
            protected GARBEZOText mTextTitle;
            public GARBEZOText TextTitle { get { return mTextTitle; } }
            [AutoField("Root/Values/TextValueBefore")]
            protected GARBEZOText mTextValueBefore;
            public GARBEZOText TextValueBefore { get { return mTextValueBefore; } }
            [AutoField("Root/Values/TextValueUpgrade")]
            protected GARBEZOText mTextValueUpgrade;
            public GARBEZOText TextValueUpgrade { get { return mTextValueUpgrade; } }
            [AutoField("Root/TextTips")]
            protected GARBEZOText mTextTips;
            public GARBEZOText TextTips { get { return mTextTips; } }
            
            private void OnAutoLoad()
            {
                mGoBg = mGo.FindByFullPath("Root/bg");
                mGoValues = mGo.FindByFullPath("Root/Values");
                mGoArrow = mGo.FindByFullPath("Root/Values/Arrow");
                mGoEffectRoot = mGo.FindByFullPath("Root/EffectRoot");
                mImageIcon = mGo.GetComponent<GARBEZOImage>("Root/ImageIcon");
                mTextTitle = mGo.GetComponent<GARBEZOText>("Root/title");
                mTextValueBefore = mGo.GetComponent<GARBEZOText>("Root/Values/TextValueBefore");
                mTextValueUpgrade = mGo.GetComponent<GARBEZOText>("Root/Values/TextValueUpgrade");
                mTextTips = mGo.GetComponent<GARBEZOText>("Root/TextTips");
            }
            #endregion
        }

        /// <summary>
        /// Raised by the timer's completion callback after the rows have been shown.
        /// </summary>
        public event Action OnAnimationEnd;
        /// <summary>
        /// Id of the running row timer; 0 means no timer, which ClearTimer checks before deleting.
        /// </summary>
        private long mShowItemTimerID;
        /// <summary>
        /// Index of the next row ShowItem will show; RefreshUI resets it to 0 before each timer
        /// run.
        /// </summary>
        private int mIdx;
        /// <summary>
        /// Rebuilt by each RefreshData; its order is the order in which rows appear.
        /// </summary>
        private readonly List<UIBuildingFuncData> mBuildingFuncDataList = new List<UIBuildingFuncData>();
        /// <summary>
        /// Pool of row widgets that only grows; rows beyond the current data count stay hidden.
        /// </summary>
        private readonly List<UIBuildingFuncItem> mBuildingFuncItemList = new List<UIBuildingFuncItem>();

        public UIBuildingFuncInfo() { }
        public UIBuildingFuncInfo(GameObject go) { mGo = go; }
        
        #region AutoGen
        [AutoField("List/View/Content", false)]
        private GameObject mGoContent;
        [AutoField("List/View/FuncItem", false)]
        private GameObject mGoFuncItem;
        private GARBEZOScrollRect mScrollRect;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        private void OnAutoLoad()
        {
            mGoContent = mGo.FindByFullPath("List/View/Content");
            mGoFuncItem = mGo.FindByFullPath("List/View/FuncItem");
            mScrollRect = mGo.GetComponent<GARBEZOScrollRect>("List");
        }
        #endregion

        public void RefreshUI(int buildingID, int level, BuildingConst.BuildingUpgradeType upgradeType, bool forLevelUp, bool animation = false, int itemAddInterval = 300)
        {
            RefreshData(buildingID, level, upgradeType, forLevelUp);
            // Adds clones only for the shortfall: with 3 pooled rows and 5 data entries, two new
            // rows are made, and they start inactive.
            for (var i = mBuildingFuncItemList.Count; i < mBuildingFuncDataList.Count; i++)
            {
                var go = UnityEngine.Object.Instantiate(mGoFuncItem, mGoContent.transform);
                go.SetActive(false);
                var item = new UIBuildingFuncItem(go);
                mBuildingFuncItemList.Add(item);
            }
            
            // Hides every pooled row, including leftovers from a longer earlier list, before the
            // timer shows the new ones.
            foreach (var item in mBuildingFuncItemList)
            {
                item.Hide();
            }
            
            // Stops any earlier run first; otherwise its ticks would keep advancing mIdx over the
            // new data.
            ClearTimer();
            mIdx = 0;
            // Without animation the interval is 0 and no effect plays; with it, rows are spaced by
            // itemAddInterval, which defaults to 300.
            var interval = animation ? itemAddInterval : 0;
            mShowItemTimerID = G.Timer.AddRepeatTimer(interval, interval, mBuildingFuncDataList.Count,
                _ => { ShowItem(forLevelUp, animation); }, () => { OnAnimationEnd?.Invoke(); });
        }

        private void ShowItem(bool showBg, bool showEffect)
        {
            // The data entry and the row share the index mIdx, so the pool must hold at least as
            // many rows as the data list, which RefreshUI ensures before starting the timer.
            mBuildingFuncItemList[mIdx].Show(mBuildingFuncDataList[mIdx], showBg, showEffect);
            // The layout is rebuilt at once so the content size includes the row just activated;
            // setting verticalNormalizedPosition to 0 then scrolls to the bottom, keeping the
            // newest row in view.
            LayoutRebuilder.ForceRebuildLayoutImmediate(mScrollRect.content);
            mScrollRect.verticalNormalizedPosition = 0;
            mIdx++;
        }

        protected override void OnHide()
        {
            // Stopping the timer here keeps its ticks from showing rows while the widget is
            // hidden.
            ClearTimer();
            foreach (var item in mBuildingFuncItemList)
            {
                item.Hide();
            }
        }

        private void ClearTimer()
        {
            if (mShowItemTimerID != 0)
            {
                G.Timer.DelTimer(mShowItemTimerID);
                mShowItemTimerID = 0;
            }
        }

        private void RefreshData(int buildingID, int level, BuildingConst.BuildingUpgradeType upgradeType, bool forLevelUp)
        {
            mBuildingFuncDataList.Clear();

            // For a level-up the comparison runs from the previous level to the level reached, so
            // level 5 compares level 4 with level 5; otherwise the current level is compared with
            // the next. Upgrade types other than Level and Star leave the list empty.
            if (upgradeType == BuildingConst.BuildingUpgradeType.Level)
            {
                AddDataForBuildingFunc(buildingID, forLevelUp ? level - 1 : level);
                if (forLevelUp)
                {
                    AddDataForFuncUnlock(buildingID, level);
                }
            }
            else if (upgradeType == BuildingConst.BuildingUpgradeType.Star)
            {
                AddDataForBuildingStarFunc(buildingID, forLevelUp);
            }
        }

        private void AddDataForBuildingStarFunc(int buildingID, bool forLevelUp)
        {
            var buildingMeta = G.Player.GetMeta<BuildingMeta>();
            // For a level-up the pair is last star and current star; otherwise it is current star
            // and next star.
            var curCfg = forLevelUp ? buildingMeta.GetBuildingLastStarCfg(buildingID) : buildingMeta.GetBuildingStarCfg(buildingID);
            var nextCfg = forLevelUp ? buildingMeta.GetBuildingStarCfg(buildingID) : buildingMeta.GetBuildingNextStarCfg(buildingID);
            // With no next config, the current star's attributes are listed without upgrade text,
            // so no arrow shows; with neither config, nothing is added.
            if (nextCfg == null)
            {
                if (curCfg == null)
                {
                    return;
                }
                foreach (var info in curCfg.AttrInfos)
                {
                    var buffTemplateCfg = CBuffTemplate.I(info.Key);
                    var propertyCfg = CProperty.I(buffTemplateCfg.TableAttrID);
                    mBuildingFuncDataList.Add(new UIBuildingFuncData
                    {
                        IconDK = propertyCfg.DKIcon,
                        Title = buffTemplateCfg.AffixName,
                        TextBefore = UIHelper.GetAffixShowVal(info.Key, curCfg.AttrInfos.GetValueOrDefault(info.Key)),
                        TextUpgrade = null
                    });
                }
                return;
            }
            // Rows follow the next config's attributes. The before value is looked up by the same
            // key in the current config, using the default when the key is missing, or is "0" when
            // there is no current config.
            foreach (var info in nextCfg.AttrInfos)
            {
                var buffTemplateCfg = CBuffTemplate.I(info.Key);
                var propertyCfg = CProperty.I(buffTemplateCfg.TableAttrID);
                mBuildingFuncDataList.Add(new UIBuildingFuncData
                {
                    IconDK = propertyCfg.DKIcon,
                    Title = buffTemplateCfg.AffixName,
                    TextBefore = curCfg == null ? "0" : UIHelper.GetAffixShowVal(info.Key, curCfg.AttrInfos.GetValueOrDefault(info.Key)),
                    TextUpgrade = UIHelper.GetAffixShowVal(info.Key, info.Value)
                });
            }
        }

        private void AddDataForBuildingFunc(int buildingID, int level)
        {
            var buildingMeta = G.Player.GetMeta<BuildingMeta>();
            // At level 0 the level 1 config is still used so its Type and ids choose the rows, but
            // every before value below is forced to 0. Example: at level 0 both configs are level
            // 1, so rows read 0 before and the level 1 value after.
            var curBuildingCfg = buildingMeta.GetBuildingCfgWithLevel(buildingID, level == 0 ? 1 : level);
            
            // A null next config leaves TextUpgrade null, which hides the arrow on that row.
            var nextBuildingCfg = buildingMeta.GetBuildingCfgWithLevel(buildingID, level + 1);
            var type = curBuildingCfg.Type;
            switch (type)
            {
                case 1:
                {
                    // Type 1 adds a production speed row and a storage row whose title uses the
                    // furniture's localized name.
                    var furnitureCfg = CFurnitureDecorate.I(curBuildingCfg.FurnitureID);
                    var itemCfg = CItem.I(curBuildingCfg.ItemID);
                    mBuildingFuncDataList.Add(new UIBuildingFuncData
                    {
                        IconDK = itemCfg.DKIcon,
                        Title = "Text_resource_product_speed",
                        TextBefore = string.Format(LocalizationMgr.Get("Text_building_attribute_info_2"), level == 0 ? 0 : curBuildingCfg.ProductionSpeed),
                        TextUpgrade = nextBuildingCfg != null ? string.Format(LocalizationMgr.Get("Text_building_attribute_info_2"), nextBuildingCfg.ProductionSpeed) : null
                    });
                    mBuildingFuncDataList.Add(new UIBuildingFuncData
                    {
                        IconDK = furnitureCfg.Icon,
                        Title = LocalizationMgr.Format("Text_furniture_capacity", LocalizationMgr.Get(furnitureCfg.Name)),
                        TextBefore = (level == 0 ? 0 : curBuildingCfg.StorageCap).ToString(),
                        TextUpgrade = nextBuildingCfg != null ? nextBuildingCfg.StorageCap.ToString() : null
                    });
                    break;
                }
                case 2:
                {
                    mBuildingFuncDataList.Add(new UIBuildingFuncData
                    {
                        IconDK = "DK_icon_global_craft",
                        Title = "Text_crafting_speed_bonus",
                        TextBefore = string.Format(LocalizationMgr.Get("+{0}%"), level == 0 ? 0 : curBuildingCfg.CraftingSpdPctAdd),
                        TextUpgrade = nextBuildingCfg != null ? string.Format(LocalizationMgr.Get("+{0}%"), nextBuildingCfg.CraftingSpdPctAdd) : null
                    });
                    break;
                }
                case 3:
                {
                    mBuildingFuncDataList.Add(new UIBuildingFuncData
                    {
                        IconDK = "DK_icon_global_inventory",
                        Title = LocalizationMgr.Get("Text_storage_capacity"),
                        TextBefore = (level == 0 ? 0 : curBuildingCfg.StorageCap).ToString(),
                        TextUpgrade = nextBuildingCfg != null ? nextBuildingCfg.StorageCap.ToString() : null
                    });
                    mBuildingFuncDataList.Add(new UIBuildingFuncData
                    {
                        IconDK = "DK_icon_global_gold",
                        Title = "Text_building_protect_coin",
                        TextBefore = level == 0 ? "0" : UIHelper.ExchangeValue(curBuildingCfg.ProtectCoinCap),
                        TextUpgrade = nextBuildingCfg != null ? UIHelper.ExchangeValue(nextBuildingCfg.ProtectCoinCap) : null
                    });
                    break;
                }
                case 4:
                {
                    mBuildingFuncDataList.Add(new UIBuildingFuncData
                    {
                        IconDK = "DK_icon_shibingzhaohuan",
                        Title = "Text_Building_Pier_desc_1",
                        TextBefore = (level == 0 ? 0 : curBuildingCfg.SoldierProduceCapacity).ToString(),
                        TextUpgrade = nextBuildingCfg != null ? nextBuildingCfg.SoldierProduceCapacity.ToString() : null
                    });
                    mBuildingFuncDataList.Add(new UIBuildingFuncData
                    {
                        IconDK = "DK_icon_shibingzhaohuan",
                        Title = "Text_Building_Pier_desc_2",
                        TextBefore = level == 0 ? "0%" : UIHelper.GetPctValueShowVal(curBuildingCfg.SoldierProduceSpeedPctAdd),
                        TextUpgrade = nextBuildingCfg != null ? UIHelper.GetPctValueShowVal(nextBuildingCfg.SoldierProduceSpeedPctAdd) : null
                    });
                    break;
                }
                case 5:
                {
                    mBuildingFuncDataList.Add(new UIBuildingFuncData
                    {
                        IconDK = "DK_icon_global_rest",
                        Title = "Text_Building_Hospital_desc",
                        TextBefore = (level == 0 ? 0 : curBuildingCfg.HospitalCapacity).ToString(),
                        TextUpgrade = nextBuildingCfg != null ? nextBuildingCfg.HospitalCapacity.ToString() : null
                    });
                    break;
                }
                case 6:
                {
                    mBuildingFuncDataList.Add(new UIBuildingFuncData
                    {
                        IconDK = "DK_icon_research",
                        Title = "Text_building_effect_research_spd",
                        TextBefore = level == 0 ? "0%" : UIHelper.GetPctValueShowVal(curBuildingCfg.ResearchSpeed),
                        TextUpgrade = nextBuildingCfg != null ? UIHelper.GetPctValueShowVal(nextBuildingCfg.ResearchSpeed) : null
                    });
                    break;
                }
                case 7:
                {
                    mBuildingFuncDataList.Add(new UIBuildingFuncData
                    {
                        IconDK = "DK_img_cm_xiaoshoushangpin_anniutilitubiao",
                        Title = "Text_Hero_Attribute_name_1",
                        TextBefore = (level == 0 ? 0 : curBuildingCfg.EnergyCap).ToString(),
                        TextUpgrade = nextBuildingCfg != null ? nextBuildingCfg.EnergyCap.ToString() : null
                    });
                    break;
                }
                case 8:
                {
                    // The rally row is added only while the Union function is unlocked, so type 8
                    // can add no row of its own.
                    var isUnlockUG = G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.Union);
                    if (isUnlockUG)
                    {
                        mBuildingFuncDataList.Add(new UIBuildingFuncData
                        {
                            IconDK = "DK_icon_building_rallycap",
                            Title = "Text_building_effect_rallycap",
                            TextBefore = level == 0 ? "0" : UIHelper.ThreeDigitsCommaSeparated(curBuildingCfg.RallyTroopCap),
                            TextUpgrade = nextBuildingCfg != null ? UIHelper.ThreeDigitsCommaSeparated(nextBuildingCfg.RallyTroopCap) : null
                        });
                    }
                    break;
                }
                case 9:
                {
                    mBuildingFuncDataList.Add(new UIBuildingFuncData
                    {
                        IconDK = "DK_img_icon_property_58",
                        Title = "TXT_Property_Name_1041",
                        TextBefore = level == 0 ? "0" : UIHelper.ThreeDigitsCommaSeparated(curBuildingCfg.MinimumTroops),
                        TextUpgrade = nextBuildingCfg != null ? UIHelper.ThreeDigitsCommaSeparated(nextBuildingCfg.MinimumTroops) : null
                    });
                    break;
                }
                case 10:
                {
                    mBuildingFuncDataList.Add(new UIBuildingFuncData
                    {
                        IconDK = CProperty.I(1021).DKIcon,
                        Title = CProperty.I(1021).Name,
                        TextBefore = level == 0 ? "0%" : UIHelper.GetPctValueShowVal(curBuildingCfg.ExploreEfficiency),
                        TextUpgrade = nextBuildingCfg != null ? UIHelper.GetPctValueShowVal(nextBuildingCfg.ExploreEfficiency) : null
                    });
                    break;
                }
                default:
                {
                    // Unknown types add no row of their own; the power row below is still added.
                    D.I?.ErrorFormat("UIBuildingFuncInfo.RefreshUI: unknown building type {0}", curBuildingCfg.Type);
                    break;
                }
            }

            // Appended after the switch for every type, so power is the last stat row, ahead of
            // any unlock rows that RefreshData adds next.
            mBuildingFuncDataList.Add(new UIBuildingFuncData
            {
                IconDK = "DK_icon_global_dragoninvasion_airshippower",
                Title = "Text_player_power_titel",
                TextBefore = level == 0 ? "0" : UIHelper.ThreeDigitsCommaSeparated(curBuildingCfg.PowerCap),
                TextUpgrade = nextBuildingCfg != null ? UIHelper.ThreeDigitsCommaSeparated(nextBuildingCfg.PowerCap) : null
            });
        }

        private void AddDataForFuncUnlock(int buildingID, int level)
        {
            if (buildingID != 1426001)
            {   // 只有酒馆有解锁
                return;
            }
            
            // The call order fixes the row order: function unlocks, normal slots, expansion slot,
            // furniture, then energy.
            AddFunctionUnlock(level);
            AddNormalSlot(level);
            AddExpansionSlot(level);
            AddFurniture(level);
            AddEnergy(level);
        }

        private void AddFunctionUnlock(int level)
        {
            // A function is listed only when UpgradeShow is 1, its PlayerLvLimit equals the
            // reached level and UIHelper.IsUnlock reports it unlocked. Its row has an icon and
            // title only, so the tips text shows.
            foreach (var cfg in CFunctionUnlock.Instance.Configs.Values)
            {
                if (cfg.UpgradeShow != 1)
                {
                    continue;
                }
                
                if (cfg.PlayerLvLimit != level)
                {
                    continue;
                }

                if (!UIHelper.IsUnlock((FunctionType)cfg.ID))
                {
                    continue;
                }
                
                mBuildingFuncDataList.Add(new UIBuildingFuncData
                {
                    IconDK = cfg.ShowIcon,
                    Title = cfg.ShowName
                });
            }
        }
        
        private void AddNormalSlot(int level)
        {
            // Each slot config at this level adds one row if its type is Manufacture, TroopQueue
            // or SecretShop, and other types add nothing; several matching configs therefore add
            // several rows.
            foreach (var cfg in CSlots.Instance.Configs.Values)
            {
                if (cfg.PlayerLv != level)
                {
                    continue;
                }
                switch ((SlotsConst.SlotType)cfg.Type)
                {
                    case SlotsConst.SlotType.Manufacture:
                        mBuildingFuncDataList.Add(new UIBuildingFuncData { IconDK = "DK_icon_global_craft", Title = "Text_Upgrade_Show_title1" });
                        break;
                    case SlotsConst.SlotType.TroopQueue:
                        mBuildingFuncDataList.Add(new UIBuildingFuncData { IconDK = "DK_icon_global_quest", Title = "Text_Upgrade_Show_title2" });
                        break;
                    case SlotsConst.SlotType.SecretShop:
                        mBuildingFuncDataList.Add(new UIBuildingFuncData { IconDK = "DK_icon_global_trade", Title = "Text_Upgrade_Show_title4" });
                        break;
                }
            }
        }
        
        private void AddExpansionSlot(int level)
        {
            foreach (var cfg in CExpansions.Instance.Configs.Values)
            {
                if (cfg.PlayerLevel != level)
                {
                    continue;
                }
                
                // The break after the first match limits the expansion row to one, however many
                // configs share the level.
                mBuildingFuncDataList.Add(new UIBuildingFuncData { IconDK = "DK_img_global_shopexpansion", Title = "Text_Upgrade_Show_title3" });
                break;
            }
        }
        
        private void AddEnergy(int level) {}
        
        private void AddFurniture(int level)
        {
            var buildingMeta = G.Player.GetMeta<BuildingMeta>();
            foreach (var cfg in CFurnitureDecorate.Instance.Configs.Values)
            {
                if (cfg.UnlockLevel != level)
                {
                    continue;
                }
                // Furniture tied to a building is skipped unless that building is unlockable and
                // at least at the required level; a Building of 0 or less skips this check.
                if (cfg.Building > 0 && (!buildingMeta.IsBuildingUnlockable(cfg.Building) || buildingMeta.GetBuildingLevel(cfg.Building) < cfg.BuildingLv))
                {
                    continue;
                }
                // As with expansions, at most one furniture row is added, for the first furniture
                // that passes both checks.
                mBuildingFuncDataList.Add(new UIBuildingFuncData { IconDK = "DK_icon_global_furniture", Title = "Text_Upgrade_Show_title6" });
                break;
            }
        }
    }
}
