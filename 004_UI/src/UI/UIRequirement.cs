/*
 * Shows the prerequisites the player has not yet met as a recycled vertical list, one row per
 * condition. ShowRequirement takes configured IDs for buildings, techs, building stars and soldier
 * equipment, plus a season level. It checks each one against the player's current progress through
 * the player metas and keeps only the unmet ones in mConditions. The loop scroll then calls
 * ProvideData for each visible index, which passes the stored (id, type) pair to a UIRequireItem
 * row. That row fills itself from config tables and, for some types, opens a window where the
 * player can work on the condition.
 */
using System;
using System.Collections.Generic;
using alteria;
using Entity.Player;
using GameCommon.Const;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Public/UIRequirement.prefab")] 
    public class UIRequirement : UIWidget
    {
        /// <summary>
        /// Picks both the row layout and the Go-button action. The id stored with each value means
        /// something different per type: an encoded building ID, an encoded tech ID, a
        /// building-star config ID, a soldier-equip-level config ID, or the season level itself.
        /// </summary>
        public enum ConditionType
        {
            Building = 0,
            Tech = 1,
            SeasonLevel = 2,
            BuildingStar = 3,
            SoldierEquip = 4
        }

        UnityEngine.GameObject mGoRequireItem;
        LoopVerticalScrollRect mLoopScroll;

        /// <summary>
        /// Holds only the unmet conditions, in the order ShowRequirement adds them: buildings,
        /// techs, building stars, soldier equipment, then season level. A row's index in the scroll
        /// is its index in this list.
        /// </summary>
        private List<(int id, ConditionType type)> mConditions = new List<(int id, ConditionType type)>();
        
        /// <summary>
        /// One row of the list. Rows are reused by the loop scroll, so Refresh must reset every
        /// piece of visible state on each call.
        /// </summary>
        [UINodeDescribe(typeof(global::UI.UIRequirement), "Root/Viewpoint/RequireItem")]
        class UIRequireItem : UIWidget
        {
            UnityEngine.GameObject mGoResearchTemplate;
            UnityEngine.GameObject mGoBuilding;
            UnityEngine.GameObject mGoResearchPoint;
            GARBEZOText mTextBuildingName;
            GARBEZOText mTextToLevel;
            GARBEZOImage mImageBuildingIcon;
            UnityEngine.GameObject mBtnGo;
            
            /// <summary>
            /// These two fields are cached by Refresh so the Go click handler can act on the
            /// condition this row currently shows.
            /// </summary>
            private int mID;
            private ConditionType mConditionType;

            public UnityEngine.GameObject GoResearchTemplate
            {
                get { return mGoResearchTemplate; }
            }

            public UnityEngine.GameObject GoBuilding
            {
                get { return mGoBuilding; }
            }

            public UnityEngine.GameObject GoResearchPoint
            {
                get { return mGoResearchPoint; }
            }

            public GARBEZOText TextBuildingName
            {
                get { return mTextBuildingName; }
            }

            public GARBEZOText TextToLevel
            {
                get { return mTextToLevel; }
            }

            public GARBEZOImage ImageBuildingIcon
            {
                get { return mImageBuildingIcon; }
            }

            public UnityEngine.GameObject BtnGo
            {
                get { return mBtnGo; }
            }
            
            /// <summary>
            /// Wraps the ResearchTemplate child object and is created once in OnLoad. Its Show/Hide
            /// follow the row's own OnShow/OnHide, and the Tech branch fills it with a research ID.
            /// </summary>
            private ResearchTemplate mResearchTemplate;

            public UIRequireItem()
            {
            }

            public UIRequireItem(UnityEngine.GameObject go)
            {
                GameObject = go;
            }

            /// <summary>
            /// Finds the child objects by path under the row prefab and registers the Go click
            /// handler once per loaded row.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoResearchTemplate = mGo.FindByFullPath("ResearchTemplate");
                mGoBuilding = mGo.FindByFullPath("Building");
                mGoResearchPoint = mGo.FindByFullPath("ResearchPoint");
                mTextBuildingName = mGo.GetComponent<GARBEZOText>("Building/txt_name");
                mTextToLevel = mGo.GetComponent<GARBEZOText>("txt_level");
                mImageBuildingIcon = mGo.GetComponent<GARBEZOImage>("Building/Img");
                mBtnGo = mGo.FindByFullPath("Btn_Go");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnGo, OnBtnGoTrigger, false);
            }

            /// <summary>
            /// OnAutoLoad must run first because the template wrapper is built from the object it
            /// looks up.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
                mResearchTemplate = new ResearchTemplate(mGoResearchTemplate);
            }

            protected override void OnShow()
            {
                mResearchTemplate.Show();
            }

            protected override void OnHide()
            {
                mResearchTemplate.Hide();
            }
            
            /// <summary>
            /// Called by the owning list for every row it binds. It stores the condition first, so
            /// a later Go click uses the current data and not what the recycled row showed before.
            /// </summary>
            public void Refresh(int id, ConditionType type)
            {
                mID = id;
                mConditionType = type;
                // BuildingStar and SoldierEquip reuse the building layout (name, icon, level
                // text). Tech uses the research template and SeasonLevel uses the research-point
                // object, so only one layout is visible at a time.
                mGoBuilding.SetActive(type == ConditionType.Building || type == ConditionType.BuildingStar || type == ConditionType.SoldierEquip);
                mGoResearchTemplate.SetActive(type == ConditionType.Tech);
                mGoResearchPoint.SetActive(type == ConditionType.SeasonLevel);

                switch (type)
                {
                    case ConditionType.Building:
                        RefreshBuildingInfo();
                        break;
                    case ConditionType.Tech:
                        RefreshTechInfo();
                        break;
                    case ConditionType.SeasonLevel:
                        RefreshSeasonLevelInfo();
                        break;
                    case ConditionType.BuildingStar:
                        RefreshBuildingStarInfo();
                        break;
                    case ConditionType.SoldierEquip:
                        RefreshSoldierEquip();
                        break;
                }
            }
            

            /// <summary>
            /// The Go button is hidden here; the click handler also ignores SoldierEquip.
            /// </summary>
            private void RefreshSoldierEquip()
            {
                mBtnGo.SetActive(false);
                
                var cfg = GameCommon.Cfg.CSoldierEquipLevel.I(mID);
                // An EquipType of 1 selects the first text key and any other value selects the
                // second. The soldier type's localized name is inserted into whichever key is
                // chosen.
                var textId= cfg.EquipType == 1? "Text_Building_Star_UpEquipCondition1":"Text_Building_Star_UpEquipCondition2";
                mTextBuildingName.text = GARBEZO.Localization.LocalizationMgr.Format(textId,
                        GARBEZO.Localization.LocalizationMgr.Get(SoldierConst.GetSoldierTypeName(cfg.SoldierType)));
                UIHelper.SetImageWithDisplayKey(mImageBuildingIcon, cfg.DKEquipIcon);
                mTextToLevel.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Tech_Require_Level_Red", cfg.EquipLevel);
            }

            /// <summary>
            /// The star config supplies the building and the required star count. The building's
            /// name and its hero's head icon come from the building config, looked up with the ID
            /// rebuilt at level 1.
            /// </summary>
            private void RefreshBuildingStarInfo()
            {
                mBtnGo.SetActive(true);
                var starCfg = GameCommon.Cfg.CBuildingStar.I(mID);
                var cfg = GameCommon.Cfg.CBuilding.I(BuildingConst.GenID(starCfg.BuildingID, 1));
                mTextBuildingName.text = cfg.Name;
                UIHelper.SetImageWithDisplayKey(mImageBuildingIcon, GameCommon.Cfg.CHero.I(cfg.HeroID).DKHeadIcon);
                mTextToLevel.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Building_Star_Desc", starCfg.Star);
            }

            /// <summary>
            /// mID is the encoded building ID with the required level. The config row is read with
            /// it directly, while the level part parsed from it becomes the level text.
            /// </summary>
            private void RefreshBuildingInfo()
            {
                mBtnGo.SetActive(true);

                (int id, int level) info = GameCommon.Const.BuildingConst.ParseID(mID);
                var cfg = GameCommon.Cfg.CBuilding.I(mID);
                mTextBuildingName.text = cfg.Name;
                UIHelper.SetImageWithDisplayKey(mImageBuildingIcon, GameCommon.Cfg.CHero.I(cfg.HeroID).DKHeadIcon);
                mTextToLevel.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Tech_Require_Level_Red", info.level);
            }

            /// <summary>
            /// The tech ID is split into research ID and level. The template shows the research
            /// entry, and the level text shows the required level.
            /// </summary>
            private void RefreshTechInfo()
            {
                mBtnGo.SetActive(true);
                (int id, int level) info = Utils.TechUtils.ParseId(mID);
                int itemId = info.id;

                mResearchTemplate.Show(itemId, false);
                mTextToLevel.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Tech_Require_Level_Red", info.level);;
            }

            /// <summary>
            /// For this type mID is the required season level itself, so it is formatted straight
            /// into the text. The button stays hidden because the click handler has no SeasonLevel
            /// case.
            /// </summary>
            private void RefreshSeasonLevelInfo()
            {
                mBtnGo.SetActive(false);
                mTextToLevel.text = GARBEZO.Localization.LocalizationMgr.Format("Text_KVK_Research_Point", mID);
            }

            /// <summary>
            /// Opens the place where the player can satisfy the condition shown in this row.
            /// </summary>
            private void OnBtnGoTrigger(GameObject go, PointerEventData data)
            {
                switch (mConditionType)
                {
                    case ConditionType.Building:
                    {
                        // The popup is always opened for the level-1 form of the building ID. If
                        // the building is still locked, the unlock window opens instead of the
                        // upgrade popup.
                        int buildingId = BuildingConst.GenID(BuildingConst.ParseID(mID).id, 1);
                        if (G.Player.GetMeta<BuildingMeta>().IsBuildingUnlocked(buildingId))
                        {
                            var data1 = new UIBuildingData
                            {
                                BuildingID = buildingId,
                                CanSwitchUpgrade = true,
                                UpgradeType = GameCommon.Const.BuildingConst.BuildingUpgradeType.Level
                            };
                            WndMgr.Show<global::UI.UIBuildingPopup>(data1);
                        }
                        else
                        {
                            var data1 = new UIBuildingData
                            {
                                BuildingID = buildingId,
                            };
                            WndMgr.Show<global::UI.UIBuildingUnlock>(data1);
                        }
                        break;
                    }
                    case ConditionType.BuildingStar:
                    {
                        // Same flow as the Building case, but the building comes from the star
                        // config and the popup opens on the Star upgrade type.
                        int buildingId = BuildingConst.GenID(GameCommon.Cfg.CBuildingStar.I(mID).BuildingID, 1);
                        if (G.Player.GetMeta<BuildingMeta>().IsBuildingUnlocked(buildingId))
                        {
                            var data1 = new UIBuildingData
                            {
                                BuildingID = buildingId,
                                CanSwitchUpgrade = true,
                                UpgradeType = GameCommon.Const.BuildingConst.BuildingUpgradeType.Star
                            };
                            WndMgr.Show<global::UI.UIBuildingPopup>(data1);
                        }
                        else
                        {
                            var data1 = new UIBuildingData
                            {
                                BuildingID = buildingId,
                            };
                            WndMgr.Show<global::UI.UIBuildingUnlock>(data1);
                        }
                        break;
                    }
                    case ConditionType.Tech:
                    {
                        // If the tech popup is already open and active, its content is switched to
                        // the new research ID instead of opening a second window.
                        var uiTechPopup = WndMgr.Get<UITechPopup>();
                        (int id, int level) info = Utils.TechUtils.ParseId(mID);
                        if (uiTechPopup != null && uiTechPopup.IsActive)
                        {
                            uiTechPopup.RefreshData(info.id);
                        }
                        else
                        {
                            var techInfo = new UITechPopupData
                            {
                                ResearchID = info.id
                            };
                            WndMgr.Show<global::UI.UITechPopup>(techInfo);
                        }
                        break;
                    }
                    // Does nothing, matching the hidden button set in RefreshSoldierEquip.
                    case ConditionType.SoldierEquip:
                        break;
                }
            }
        }

        public UIRequirement()
        {
        }
        
        public UIRequirement(UnityEngine.GameObject go)
        {
            GameObject = go;
        }
        
        /// <summary>
        /// Finds the row template and the loop scroll on the root object; InitAfterLoad needs both.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoRequireItem = mGo.FindByFullPath("Root/Viewpoint/RequireItem");
            mLoopScroll = mGo.GetComponent<LoopVerticalScrollRect>("Root");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            InitAfterLoad();
        }
        
        /// <summary>
        /// Binds the scroll to the row template. The scroll creates UIRequireItem rows and fills
        /// them through ProvideData as cells come into view.
        /// </summary>
        private void InitAfterLoad()
        {
            LoopScrollFactory.Create<UIRequireItem>(mLoopScroll, mGoRequireItem, ProvideData, WidgetContainer);
        }
        
        /// <summary>
        /// idx comes from the scroll and stays within mConditions because totalCount is set from
        /// its Count before the cells are refreshed.
        /// </summary>
        private void ProvideData(UIRequireItem item, int idx)
        {
            (int id, ConditionType type) condition = mConditions[idx];
            int id = condition.id;
            ConditionType type = condition.type;

            item.Refresh(id, type);
        }

        /// <summary>
        /// Shows the widget if needed, rebuilds the unmet-condition list, and redraws the scroll. A
        /// null collection skips that category, and a seasonLevel of 0 or less skips the season
        /// check.
        /// </summary>
        public void ShowRequirement(IEnumerable<int> buildingIDs, IEnumerable<int> techIDs,IEnumerable<int> buildingStarIDs, IEnumerable<int> soldierEquipIDs, int seasonLevel = 0)
        {
            if (!IsActive)
            {
                Show();
            }
            // Cleared on every call, so a condition shown by a previous call stays only if it is
            // still unmet.
            mConditions.Clear();
            if (buildingIDs != null)
            {
                var buildingMeta = Logic.G.Player.GetMeta<BuildingMeta>();
                foreach (var buildingID in buildingIDs)
                {
                    //需求配的建筑等级，没有配等级当1级处理
                    (int id, int level) info = GameCommon.Const.BuildingConst.ParseID(buildingID);
                    // The meta is asked for the building's current level using the level-1 form of
                    // the ID. The original ID, with its required level, is what gets stored for
                    // the row.
                    int id = BuildingConst.GenID(info.id, 1);
                    if (buildingMeta.GetBuildingLevel(id) < info.level)
                    {
                        mConditions.Add((buildingID, ConditionType.Building));
                    }
                }
            }

            if (techIDs != null)
            {
                var techMeta = Logic.G.Player.GetMeta<TechMeta>();
                foreach (var techID in techIDs)
                {
                    (int id, int level) info = Utils.TechUtils.ParseId(techID);
                    // Example: a tech ID parsed to level 3 while the player has level 2 gives 2 <
                    // 3, so it is added. Level 3 or higher leaves it out.
                    var techLevel = techMeta.GetTechLevel(info.id);
                    if (techLevel < info.level)
                    {
                        mConditions.Add((techID, ConditionType.Tech));
                    }
                }
            }
            
            if (buildingStarIDs != null)
            {
                var buildingMeta = Logic.G.Player.GetMeta<BuildingMeta>();
                foreach (var buildingStarID in buildingStarIDs)
                {
                    (int buildingID, int starLevel) info = GameCommon.Const.BuildingConst.ParseStarLevel(buildingStarID);
                    int id = BuildingConst.GenID(info.buildingID, 1);
                    // The required star count parsed from the star ID is compared with the
                    // building's current star level, and the building is looked up by its level-1
                    // ID.
                    if (buildingMeta.GetBuildingStarLevel(id) < info.starLevel)
                    {
                        mConditions.Add((buildingStarID, ConditionType.BuildingStar));
                    }
                }
            }
            if (soldierEquipIDs != null)
            {
                var equipMeta = Logic.G.Player.GetMeta<SoldierEquipMeta>();
                foreach (var equipConfigID in soldierEquipIDs)
                {
                    (int soldierEquipID, int equipLevel) = SoldierConst.GetSoldierEquipLevelInfo(equipConfigID);
                    // A soldier equip ID missing from EquipLevel reads as its default value, so
                    // any positive required level is listed as unmet.
                    if (equipLevel > equipMeta.EquipLevel.GetValueOrDefault(soldierEquipID))
                    {
                        mConditions.Add((equipConfigID, ConditionType.SoldierEquip));
                    }
                }
            }
            

            // Example: seasonLevel 5 with current season tech level 4 adds (5, SeasonLevel), and
            // the row then shows 5 in its text.
            if (seasonLevel > 0)
            {
                var techMeta = Logic.G.Player.GetMeta<TechMeta>();
                var currentLevel = techMeta.GetCurrentSeasonTechLevel();
                if (currentLevel < seasonLevel)
                {
                    mConditions.Add((seasonLevel, ConditionType.SeasonLevel));
                }
            }

            // totalCount must be set before RefreshCells so the scroll binds exactly one row per
            // entry; an empty list shows no rows.
            mLoopScroll.totalCount = mConditions.Count;
            mLoopScroll.RefreshCells();
        }
    }
}
