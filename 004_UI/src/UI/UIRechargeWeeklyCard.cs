/*
 * Lists the weekly membership card packs that the player's level qualifies for, in the order given
 * by the pack type's Content, inside a vertical loop list with an empty-state tip. RefreshView
 * runs on show and on every PlayerLevelChanged event, so cards unlocked by levelling appear
 * without reopening the window.
 */
using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{    
    [GameCommon.Identifier(-968095436)]
    [UIDescribe("Assets/Res/UI/Prefab/Recharge/UIRechargeWeeklyCard.prefab", "Window", UILabel.Leave)]
    public class UIRechargeWeeklyCard : UIBase<UIRechargeTabData>
    {
        #region components
        protected GameObject mGoBubbleUp;
        protected GameObject mGoBubbleDown;
        protected GameObject mGoEmpty;
        protected GameObject mGoItem;
        protected LoopVerticalScrollRect mLoopScrollContent;
        #endregion

        private void OnAutoLoad()
        {
            mGoBubbleUp         = GameObject.FindByFullPath("Root/BubbleUp");
            mGoBubbleDown       = GameObject.FindByFullPath("Root/BubbleDown");
            mGoEmpty            = GameObject.FindByFullPath("Root/EmptyMemberTips");
            mGoItem             = GameObject.FindByFullPath("Root/LoopScroll/Viewport/Content/UIWeeklyCardItem");
            mLoopScrollContent  = GameObject.GetComponent<LoopVerticalScrollRect>("Root/LoopScroll");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIWeeklyCardItem>(mLoopScrollContent, mGoItem, BindItemData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();

            RefreshView();

            // SelectID is matched against pack config IDs here; a missing match skips the extra
            // refresh.
            int selectIndex = mPackIDs.FindIndex((id) => id == this.Data.SelectID);
            if (selectIndex >= 0)
            {
                mLoopScrollContent.RefreshCells(selectIndex);
            }
        }

        protected override void OnHidden()
        {
            // Cells are cleared before the base hide logic runs; OnShown rebuilds them.
            mLoopScrollContent.ClearCells();
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        private void OnPlayerLevelChanged(int oldLevel, int level)
        {
            RefreshView();
        }
        
        List<int> mPackIDs = new List<int>();
        private void RefreshView()
        {
            mPackIDs.Clear();

            var packTypeInfoCfg = GameCommon.Cfg.CPackTypeInfo.I((int)alteria.PackType.WEEKLY_MEMBERSHIP);
            // If the type config is missing, the list stays empty and the empty tip shows.
            if (null != packTypeInfoCfg)
            {
                var playerLevel = G.Player.GetMeta<BasicMeta>().Level;
                foreach (var packCfgID in packTypeInfoCfg.Content)
                {
                    var packCfg = CPack.I(packCfgID);
                    if (null == packCfg)
                    {
                        // IDs that have no CPack entry are skipped.
                        continue;
                    }
                    
                    // A PlayerLv of 0 means no level requirement. Otherwise the level must reach
                    // it: with PlayerLv 20, level 19 is skipped and level 20 is listed.
                    if (packCfg.PlayerLv != 0 && playerLevel < packCfg.PlayerLv)
                    {
                        continue;
                    }
                    
                    mPackIDs.Add(packCfgID);
                }
            }
            
            mLoopScrollContent.totalCount = mPackIDs.Count;
            mLoopScrollContent.RefreshCells();
            
            mGoEmpty.SetActive(mPackIDs.Count == 0);
        }
        
        private void BindItemData(UIWeeklyCardItem model, int index)
        {
            // Rows receive pack config IDs, in the same order as mPackIDs.
            model.BindData(mPackIDs[index]);
        }
    }
    
}
