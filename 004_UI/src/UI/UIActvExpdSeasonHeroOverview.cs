/*
 * Shows a window listing the heroes of the season named by ExpdMeta's ExpdSeasonCfgID. RefreshView
 * copies the ids from HeroUtils.GetSeasonHeroIDs into mHeroCfgIDs and sets the loop list's count.
 * The list then calls BindUnitData to give each HeroUnit its hero id. Each unit shows the hero's
 * name and head icon from CHero, and it shows one of two buttons depending on IsHaveGroupHero.
 * BtnGo opens the ways to obtain the hero's pieces, and BtnJump opens UIHeroInfo for that hero.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using GameEvent;
using GameCommon.Hero;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GameCommon;

namespace UI
{
    [GameCommon.Identifier(165402944)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvExpd/UIActvExpdSeasonHeroOverview.prefab", "Window", UILabel.MainWindow)]
    public class UIActvExpdSeasonHeroOverview : UIBase
    {
        /// <summary>
        /// Cell index equals list index. The list is rebuilt on every show and stays empty when the
        /// season has no heroes.
        /// </summary>
        private readonly List<int> mHeroCfgIDs = new List<int>();

        protected UnityEngine.GameObject mGoHeroUnit;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopScrollContent;
        protected UnityEngine.GameObject mBtnClose;

        #region Unity
        /// <summary>
        /// OnAutoLoad must run first so that Create gets the scroll view and the unit template.
        /// </summary>
        protected override void OnLoad()
        {
            this.OnAutoLoad();
            LoopScrollFactory.Create<HeroUnit>(this.mLoopScrollContent, this.mGoHeroUnit, this.BindUnitData, this.WidgetContainer);
        }

        /// <summary>
        /// Rebuilds the list on every show, so a different season is picked up when the window is
        /// reopened.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            this.RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        private void RefreshView()
        {
            int seasonCfgId = Logic.G.Player.GetMeta<Logic.ExpdMeta>().ExpdSeasonCfgID;

            this.mHeroCfgIDs.Clear();
            var seasonHeroIds = HeroUtils.GetSeasonHeroIDs(seasonCfgId);
            // A null or empty result leaves the list empty, which gives totalCount 0 and no cells.
            if (seasonHeroIds != null && seasonHeroIds.Count > 0)
                this.mHeroCfgIDs.AddRange(seasonHeroIds);
            
            // The count is set from the refilled list before RefreshCells, so the list binds
            // exactly one cell per hero.
            this.mLoopScrollContent.totalCount = this.mHeroCfgIDs.Count;
            this.mLoopScrollContent.RefreshCells();
        }
        
        /// <summary>
        /// Relies on the loop list passing only indices below totalCount.
        /// </summary>
        private void BindUnitData(HeroUnit model, int index)
        {
            model.SetData(this.mHeroCfgIDs[index]);
        }
        #region EventListener
        private void OnBtnCloseTrigger(UnityEngine.GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        #endregion

        #region auto generate region，don't modify
        private void OnAutoLoad()
        {
            mGoHeroUnit = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Content/LoopVer/Viewpoint/Content/HeroUnit");
            mLoopScrollContent = GARBEZO.GameObjectExtensions.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>(this.GameObject, "Root/Content/LoopVer");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Content/Bottom/btn_close", this.OnBtnCloseTrigger, out mBtnClose);
        }
        #endregion

        /// <summary>
        /// One hero cell. Cells are reused, so SetData replaces the hero id and redraws the whole
        /// cell.
        /// </summary>
        [UINodeDescribe(typeof(UIActvExpdSeasonHeroOverview), "Root/Content/LoopVer/Viewpoint/Content/HeroUnit")]
        private sealed class HeroUnit : UIWidget
        {
            private int mHeroCfgID;

            private GARBEZO.UI.GARBEZOImage mImageIcon;
            private GARBEZO.UI.GARBEZOText mTextName;
            private UnityEngine.GameObject mBtnGo;
            private UnityEngine.GameObject mBtnJump;

            #region Unity
            protected override void OnLoad()
            {
                this.OnAutoLoad();
            }

        #endregion
        #region open api
        public void SetData(int heroCfgID)
            {
                mHeroCfgID = heroCfgID;
                Refresh();
            }
        #endregion

        /// <summary>
        /// If CHero has no config for the id, this returns without touching the cell. A reused cell
        /// then keeps the previous hero's name, icon and buttons.
        /// </summary>
        private void Refresh()
            {
                var cfg = GameCommon.Cfg.CHero.I(mHeroCfgID);
                if (cfg == null)
                    return;
                
                this.mTextName.text = cfg.Name;
                UIHelper.SetImageWithDisplayKey(this.mImageIcon, cfg.DKHeadIcon);
                
                // Exactly one button is visible: BtnGo when IsHaveGroupHero is false, BtnJump when
                // it is true.
                bool haveHero = Logic.G.Player.GetMeta<Logic.HeroMeta>().IsHaveGroupHero(mHeroCfgID);
                this.mBtnGo.SetActive(!haveHero);
                this.mBtnJump.SetActive(haveHero);
            }
            
            /// <summary>
            /// Passes the config's PiecesID with a count of 1 to ShowItemObtain; does nothing if
            /// the config is missing.
            /// </summary>
            private void OnBtnGoTrigger(UnityEngine.GameObject go, PointerEventData data)
            {
                var cfg = GameCommon.Cfg.CHero.I(mHeroCfgID);
                if (cfg != null)
                {
                    // 跳获取途径
                    UIHelper.ShowItemObtain(cfg.PiecesID, 1);
                }
            }

            /// <summary>
            /// Opens UIHeroInfo with only heroCfgID set; it does not look up the config first.
            /// </summary>
            private void OnBtnJumpTrigger(UnityEngine.GameObject go, PointerEventData data)
            {
                WndMgr.Show<UIHeroInfo>(new UIHeroInfoData(){ heroCfgID = this.mHeroCfgID });
            }

            public HeroUnit()
            {
            }

            public HeroUnit(UnityEngine.GameObject go)
            {
                this.GameObject = go;
            }

            public GARBEZO.UI.GARBEZOImage ImageIcon { get { return mImageIcon; } }
            public GARBEZO.UI.GARBEZOText TextName { get { return mTextName; } }
            public UnityEngine.GameObject BtnGo { get { return mBtnGo; } }
            public UnityEngine.GameObject BtnJump { get { return mBtnJump; } }

            #region auto generate region，don't modify
            /// <summary>
            /// Paths are relative to the cell's own object, and the listeners are attached to the
            /// found button objects directly.
            /// </summary>
            private void OnAutoLoad()
            {
                mImageIcon = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(this.mGo, "iconbg/icon");
                mTextName = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.mGo, "text_title");
                mBtnGo = GARBEZO.GameObjectExtensions.FindByFullPath(this.mGo, "BtnGo");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnGo, this.OnBtnGoTrigger);
                mBtnJump = GARBEZO.GameObjectExtensions.FindByFullPath(this.mGo, "BtnJump");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnJump, this.OnBtnJumpTrigger);
            }
            #endregion
        }
    }
}
