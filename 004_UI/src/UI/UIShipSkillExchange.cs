/*
 * Shows a window listing every ship skill config in a looping scroll list, with details of the
 * skill named in the window data at the top, or an empty-state panel with a library button when
 * that id is 0. OnLoad finds the prefab nodes, builds the detail widget and binds the scroll list
 * to BindItemData. Each OnShown runs RefreshView, which sets the top area and rebuilds the sorted
 * id list before resetting the cell count. Each list item gets ComposeShipAssemblySkill as its
 * callback, which either sends a compose request or opens the skill message window. The window
 * closes itself on Return or when a skill-replaced event arrives.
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
    [Identifier(-1870543279)]
    [UIDescribe("Assets/Res/UI/Prefab/Ship/ShipSkill/UIShipSkillExchange.prefab")]
    public class UIShipSkillExchange : UIBase<UIShipSkillExchangeData>
    {
        protected GameObject mGoUIShipSkillInfo;
        protected GameObject mGoUIShipSkill;
        protected GameObject mGoTop;
        protected GameObject mGoNotHaveSkill;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GameObject mBtnReturn;
        protected GameObject mBtnSkillAtlas;

        private UIShipSkillInfo mUIShipSkillInfo;
        /// <summary>
        /// Skill config ids in display order. BindItemData reads it by cell index, so it must be
        /// rebuilt before totalCount is set.
        /// </summary>
        private List<int> mSkillCfgIDs = new List<int>();

        private void OnAutoLoad()
        {
            this.mGoUIShipSkillInfo = this.GameObject.FindByFullPath("Root/PreFitOut/Top/UIShipSkillInfo");
            this.mGoUIShipSkill = this.GameObject.FindByFullPath("Root/PreFitOut/GridSkill/Viewport/Content/UIShipSkill");
            this.mGoTop = this.GameObject.FindByFullPath("Root/PreFitOut/Top");
            this.mGoNotHaveSkill = this.GameObject.FindByFullPath("Root/PreFitOut/NotHaveSkill");
            this.mLoopScrollContent = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/PreFitOut/GridSkill");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/BG/Return", OnBtnReturnTrigger, out this.mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "Root/PreFitOut/NotHaveSkill/SkillAtlas", OnBtnSkillAtlasTrigger, out this.mBtnSkillAtlas);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            this.mUIShipSkillInfo = new UIShipSkillInfo(this.mGoUIShipSkillInfo);
            // Cells are cloned from the UIShipSkill template node and filled by BindItemData; the
            // last argument is null here, where the library window passes WidgetContainer.
            LoopScrollFactory.Create<UIShipSkill>(this.mLoopScrollContent, this.mGoUIShipSkill, this.BindItemData, null);
        }

        protected override void OnShown()
        {
            base.OnShown();
            this.RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // The detail widget is hidden along with the window.
            this.mUIShipSkillInfo.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Any reported replacement of an assembled skill runs OnShipAssemblySkillReplaced,
            // which closes this window; the skill id argument is not used.
            EventMgr.I.RegisterEvent<int>(TEventType.OnShipAssemblySkillReplaced, this.OnShipAssemblySkillReplaced, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Drops every handler registered with this window as owner, including the replacement
            // listener.
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnShipAssemblySkillReplaced(int skillID)
        {
            CloseSelf();
        }

        private void RefreshView()
        {
            // A skillCfgId of 0 means there is no current skill to show. The detail panel is
            // hidden and the empty-state panel with the library button is shown instead.
            if (Data.skillCfgId != 0)
            {
                this.mGoTop.SetActive(true);
                this.mGoNotHaveSkill.SetActive(false);
                this.mUIShipSkillInfo.ShowSkill(Data.shipId, Data.skillCfgId);
            }
            else
            {
                this.mGoTop.SetActive(false);
                this.mGoNotHaveSkill.SetActive(true);
                this.mUIShipSkillInfo.Hide();
            }

            // Cleared first so that repeated shows do not append the config keys again.
            this.mSkillCfgIDs.Clear();
            this.mSkillCfgIDs.AddRange(CShipSkill.Instance.Configs.Keys);
            // Order comes from ShipUtils.CompareShipSkillID, not from the dictionary's key order.
            this.mSkillCfgIDs.Sort(Utils.ShipUtils.CompareShipSkillID);
            this.mLoopScrollContent.totalCount = this.mSkillCfgIDs.Count;
            // Pushes the new count to the scroll view and redraws its cells.
            this.mLoopScrollContent.RefreshCells(0);
        }

        private void BindItemData(UIShipSkill model, int index)
        {
            // Each item gets its skill id and the compose callback. Its display flags differ from
            // the library window's all-true set in the third and last positions.
            model.ShowInfo(this.mSkillCfgIDs[index], this.ComposeShipAssemblySkill, true, true, false, true, true, false);
        }

        private void ComposeShipAssemblySkill(int skillCfgId)
        {
            // An id with no CShipSkill config does nothing.
            var cfg = CShipSkill.I(skillCfgId);
            if (cfg == null)
            {
                return;
            }

            var shipMeta = G.Player.GetMeta<ShipMeta>();
            // With an up level of 0, a compose is tried first. The cost is the ItemNum of
            // strengthen level 1 in the skill's UpItem; for example, if that is 10 and the player
            // holds 10, the request is sent.
            if (shipMeta.GetShipAssemblySkillUpLevel(skillCfgId) == 0)
            {
                var needNum = CShipSkillStrengthenLevel.I(1).ItemNum;
                if (G.Player.GetMeta<StorageMeta>().CheckItemEnough(cfg.UpItem, needNum))
                {
                    // The result is tested with !, so it reads as false on failure. A failure
                    // shows an error tip. Either way the method returns without opening a window.
                    var errCode = shipMeta.ReqComposeShipAssemblySkill(skillCfgId);
                    if (!errCode)
                    {
                        UIHelper.PopErrCodeTips(errCode);
                    }
                    return;
                }
            }
            
            // Reached when the up level is not 0 or the items are short. It opens the skill
            // message window for this ship and skill.
            WndMgr.Show<UIShipSkillMSG>(new UIShipSkillMSGData
            {
                shipId = Data.shipId,
                skillCfgId = skillCfgId,
            });
        }
        
        #region 事件

        //技能图鉴
        private void OnBtnSkillAtlasTrigger(GameObject go, PointerEventData data)
        {
            // Opens the skill library for the same ship.
            WndMgr.Show<UIShipSkillLibrary>(new UIShipSkillLibraryData
            {
                shipId = Data.shipId,
            });
        }
        
        //返回
        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion
    } // end class
} // end namespace
