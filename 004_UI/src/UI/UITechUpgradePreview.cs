/*
 * Shows a window listing the levels of one personal research, alliance research or alliance trap,
 * with each level's number, attribute bonus and, except for traps, a score. When the window is
 * shown, RefreshView clears the texts, fills the title and description from config according to
 * Data.TechType, and collects one id per level into mTechIDs. It then asks the
 * ChildGroupController for that many rows. BindItemData hands each row the id at its index and the
 * tech type, so mTechIDs must be filled before the row count is set.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Button = UnityEngine.UI.Button;
using Const = GameCommon.Const;

namespace UI
{
    /// <summary>
    /// TechType chooses which config tables are read. ResearchID is the base research id for
    /// Personal and Alliance; the AllianceTrap branch does not read it.
    /// </summary>
    public class UITechUpgradePreviewData : UIData
    {
        public Const.TechType TechType;
        public int ResearchID;
    }
    
    [Identifier(-831920774)]
    [UIDescribe("Assets/Res/UI/Prefab/Common/UITechUpgradePreview.prefab", "Window", UILabel.None)]
    public class UITechUpgradePreview : UIBase<UITechUpgradePreviewData>
    {
        /// <summary>
        /// One row of the scroll list, wrapping a row GameObject and its three text fields under
        /// "Num".
        /// </summary>
        class LevelItem : UIWidget
        {
            public LevelItem()
            {
            }

            public LevelItem(GameObject go)
            {
                GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public GARBEZOText TextLevel
            {
                get { return mTextLevel; }
            }
            public GARBEZOText TextAttr
            {
                get { return mTextAttr; }
            }
            public GARBEZOText TextScore
            {
                get { return mTextScore; }
            }

            /// <summary>
            /// techID is a level-specific id built by RefreshView: TechUtils.GenTechId for
            /// Personal, UnionUtils.GenTechID for Alliance, and the plain level number for
            /// AllianceTrap. If the config lookup returns null, the row's texts are left unchanged.
            /// </summary>
            public void Refresh(int techID, Const.TechType techType)
            {
                switch (techType)
                {
                    case Const.TechType.Personal:
                        mTextScore.gameObject.SetActive(true);
                        var configPerson = CResearch.I(techID);
                        if (configPerson != null)
                        {
                            mTextLevel.text=$"{configPerson.Level}";
                            // Indexes ResearchParameter[0] and [1] without a length check, so
                            // every personal research config row needs at least two parameters.
                            mTextAttr.text = UIHelper.GetAffixShowVal(configPerson.ResearchParameter[0], configPerson.ResearchParameter[1], false);
                            UIHelper.SetIntText(mTextScore, configPerson.Power);
                        }

                        break;
                    case Const.TechType.Alliance:
                        mTextScore.gameObject.SetActive(true);
                        var configUnion = CUnionResearchCfg.I(techID);
                        if (configUnion != null)
                        {
                            mTextLevel.text=$"{configUnion.Level}";
                            // Defaults to "0" and is overwritten only when at least two parameters
                            // exist. A one-parameter row therefore shows "0" instead of failing on
                            // the index.
                            mTextAttr.text = "0";
                            if (configUnion.ResearchParameter.Count > 1)
                            {
                                mTextAttr.text = UIHelper.GetAffixShowVal(configUnion.ResearchParameter[0], configUnion.ResearchParameter[1], false);
                            }
                            
                            UIHelper.SetIntText(mTextScore, configUnion.ResearchScore);
                            
                        }
                        break;
                    case Const.TechType.AllianceTrap:
                        mTextScore.gameObject.SetActive(false);
                        // The trap buff depends on the player's union TrapBattleStartTime, the
                        // same value RefreshView uses for the description. The score text is
                        // hidden because traps have no score.
                        var buffId = UnionUtils.GetTrapBuffID(G.Player.GetMeta<UnionMeta>().TrapBattleStartTime);
                        var config = CUnionTrap.I(techID);
                        if (config != null)
                        {
                            // For traps the id is the level itself, so it is shown directly as the
                            // level.
                            mTextLevel.text=$"{techID}";
                            mTextAttr.text = UIHelper.GetAffixShowVal(buffId, config.BuffParameter, false);
                        }
                        break;
                }
            }

            #region Hierarchy

            private GARBEZOText mTextLevel;
            private GARBEZOText mTextAttr;
            private GARBEZOText mTextScore;

            /// <summary>
            /// Paths are relative to the row's own GameObject. This must run, through OnLoad,
            /// before Refresh touches the texts.
            /// </summary>
            private void OnAutoLoad()
            {
                mTextLevel = mGo.GetComponent<GARBEZOText>("Num/Level");
                mTextAttr = mGo.GetComponent<GARBEZOText>("Num/Attr");
                mTextScore = mGo.GetComponent<GARBEZOText>("Num/Score");
            }

            #endregion
        }
        
        protected GameObject mGoItem;

        protected GARBEZOText mTextTitle;
        protected GARBEZOText mTextDesc;
        protected ChildGroupController mChildGroup;
        protected GARBEZOText mTextExtra;
        

        protected GameObject mBtnClose;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
             // Registers BindItemData as the per-row binder, with rows typed as LevelItem; it must
             // follow OnAutoLoad, which assigns mChildGroup.
             mChildGroup.AddRefreshBarEvent<LevelItem>(BindItemData);
        }
        

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }
        
        /// <summary>
        /// For example, Personal with MaxLevels[ResearchID] = 3 yields GenTechId(ResearchID, 1),
        /// (…, 2) and (…, 3), giving three rows. With no MaxLevels entry the list stays empty and
        /// zero rows are requested.
        /// </summary>
        private void RefreshView()
        {
            mTextTitle.text = string.Empty;
            mTextDesc.text = string.Empty;
            mTextExtra.text = string.Empty;
            // Each call rebuilds the list; without clearing, ids from an earlier showing would
            // stay and add extra rows.
            mTechIDs.Clear();
            switch (Data.TechType)
            {
                case Const.TechType.Personal:
                    mTextExtra.gameObject.SetActive(true);
                    mTextExtra.text = "Text_player_power_titel";

                    if (CResearch.Instance.ResearchInfos.TryGetValue(Data.ResearchID, out var configPerson))
                    {
                        mTextTitle.text = configPerson.ResearchName;
                        mTextDesc.text = configPerson.ResearchDesc;
                    }

                    if (CResearch.Instance.MaxLevels.TryGetValue(Data.ResearchID, out var maxLevel))
                    {
                        for (int i = 1; i <= maxLevel; i++)
                        {
                            mTechIDs.Add(TechUtils.GenTechId(Data.ResearchID, i));
                        }
                    }
                    break;
                case Const.TechType.Alliance:
                    mTextExtra.gameObject.SetActive(true);
                    mTextExtra.text = "Text_Guild_Tech_Score";
                    // Title and description are taken from the level-1 config of this research.
                    var configUnion = CUnionResearchCfg.I(UnionUtils.GenTechID(Data.ResearchID, 1));
                    if (configUnion != null)
                    {
                        mTextTitle.text = configUnion.ResearchName;
                        mTextDesc.text = configUnion.ResearchDesc;
                    }

                    if (CUnionResearchCfg.Instance.MaxLevels.TryGetValue(Data.ResearchID, out var maxLevelUnion))
                    {
                        for (int i = 1; i <= maxLevelUnion; i++)
                        {
                            mTechIDs.Add(UnionUtils.GenTechID(Data.ResearchID, i));
                        }
                    }
                    break;
                case Const.TechType.AllianceTrap:
                    mTextTitle.text = "Text_Btn_enhance";
                    var buffId = UnionUtils.GetTrapBuffID(G.Player.GetMeta<UnionMeta>().TrapBattleStartTime);
                    mTextDesc.text = UIHelper.GetAffixName(buffId);
                    mTextExtra.gameObject.SetActive(false);
                    // Walks every integer from MinLevel to MaxLevel and keeps only those with a
                    // trap config. A gap in the table therefore produces no row, not an empty one.
                    for (int i = CUnionTrap.Instance.MinLevel; i <= CUnionTrap.Instance.MaxLevel; i++)
                    {
                        if (CUnionTrap.I(i) != null)
                        {
                            mTechIDs.Add(i);
                        }
                    }
                    break;
            }
            
            // After this call, BindItemData uses each row index into mTechIDs, so the list must
            // already be complete here.
            mChildGroup.RefreshChildCount(mTechIDs.Count);
        }
        
        private void BindItemData(int index, LevelItem model)
        {
            // index is the row position, so mTechIDs[index] is that row's level id.
            model.Refresh(mTechIDs[index], Data.TechType);
        }

        #region Events

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion

        #region Hierarchy

        private void OnAutoLoad()
        {
            mGoItem = GameObject.FindByFullPath("Animation/Pages/Scroll View/Viewport/Content/Item");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Animation/Title");
            mTextDesc = GameObject.GetComponent<GARBEZOText>("Animation/Desc");
            mChildGroup = GameObject.GetComponent<ChildGroupController>("Animation/Pages/Scroll View");
            mTextExtra = GameObject.GetComponent<GARBEZOText>("Animation/Pages/Title/TxtExtra");
            
            // Attaches a pointer-click handler to "Animation/btn_close" and stores the found
            // object in mBtnClose.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Animation/btn_close", OnBtnCloseTrigger, out mBtnClose);
        }

        #endregion
        
        /// <summary>
        /// Level ids currently displayed, in row order; rebuilt on each RefreshView.
        /// </summary>
        private List<int> mTechIDs = new List<int>();
    }
}
