/*
 * Shows a full-screen list of every ship skill config, sorted by ShipUtils.CompareShipSkillID,
 * with a Return button as its only other control. OnLoad binds the looping scroll list to
 * BindItemData, and each OnShown rebuilds the id list and redraws. Each item's callback,
 * ComposeShipAssemblySkill, branches on the skill's up level and item stock. It sends a compose
 * request, opens the skill message window, or opens the strengthen window.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-1759433011)]
    [UIDescribe("Assets/Res/UI/Prefab/Ship/ShipSkill/UIShipSkillLibrary.prefab")]
    public class UIShipSkillLibrary : UIBase<UIShipSkillLibraryData>
    {
        protected GameObject mGoUIShipSkill;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GameObject mBtnReturn;

        /// <summary>
        /// Skill config ids in display order, read by cell index in BindItemData.
        /// </summary>
        private List<int> mSkillCfgIDs = new List<int>();

        private void OnAutoLoad()
        {
            this.mGoUIShipSkill = this.GameObject.FindByFullPath("Root/GridSkill/Viewport/Content/UIShipSkill");
            this.mLoopScrollContent = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/GridSkill");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/BG/Return", OnBtnReturnTrigger, out this.mBtnReturn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Cells are cloned from the UIShipSkill template and passed WidgetContainer, where the
            // exchange window passes null.
            LoopScrollFactory.Create<UIShipSkill>(this.mLoopScrollContent, this.mGoUIShipSkill, this.BindItemData, WidgetContainer);
        }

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

        private void RefreshView()
        {
            // Cleared first so that repeated shows do not duplicate ids.
            this.mSkillCfgIDs.Clear();
            this.mSkillCfgIDs.AddRange(CShipSkill.Instance.Configs.Keys);
            this.mSkillCfgIDs.Sort(Utils.ShipUtils.CompareShipSkillID);
            this.mLoopScrollContent.totalCount = this.mSkillCfgIDs.Count;
            // Redraws the cells after the count changes.
            this.mLoopScrollContent.RefreshCells();
        }

        private void BindItemData(UIShipSkill model, int index)
        {
            // All six display flags are true here, unlike the exchange window's set.
            model.ShowInfo(this.mSkillCfgIDs[index], this.ComposeShipAssemblySkill, true, true, true, true, true, true);
        }

        private void ComposeShipAssemblySkill(int skillCfgId)
        {
            // Unknown config ids are ignored.
            var cfg = CShipSkill.I(skillCfgId);
            if (cfg == null)
            {
                return;
            }

            var shipMeta = G.Player.GetMeta<ShipMeta>();
            // There are three outcomes. Up level 0 with enough UpItem sends a compose request. Up
            // level 0 without enough opens the message window. Any other up level opens the
            // strengthen window.
            if (shipMeta.GetShipAssemblySkillUpLevel(skillCfgId) == 0)
            {
                // The compose cost is the ItemNum of strengthen level 1, counted in the skill's
                // UpItem.
                var needNum = CShipSkillStrengthenLevel.I(1).ItemNum;
                if (G.Player.GetMeta<StorageMeta>().CheckItemEnough(cfg.UpItem, needNum))
                {
                    var errCode = shipMeta.ReqComposeShipAssemblySkill(skillCfgId);
                    // A failed request shows an error tip. Either way no window is opened
                    // afterwards.
                    if (!errCode)
                    {
                        UIHelper.PopErrCodeTips(errCode);
                    }
                    return;
                }
                // Reached only on the item shortage path.
                WndMgr.Show<UIShipSkillMSG>(new UIShipSkillMSGData
                {
                    shipId = Data.shipId,
                    skillCfgId = skillCfgId,
                });
            }
            else
            {
                //强化
                WndMgr.Show<UIShipSkillStrengthen>(new UIShipSkillStrengthenData
                {
                    shipId = Data.shipId,
                    skillCfgId = skillCfgId,
                });
            }
        }

        #region 事件

        //返回
        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion
    } // end class
} // end namespace
