/*
 * Pop-up that shows how close the player is to unlocking a blueprint from the one it upgrades
 * from. On show it looks up the blueprint's config and its FromID predecessor, counts how many of
 * the predecessor the player holds, and reads the required amount from the predecessor's
 * crafting-up entries. It then fills the slider, count text, tip and two item icons. Craft closes
 * the window and jumps to crafting the predecessor; Return only closes it.
 */
using System;
using System.Linq;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// 生产蓝图部件
    /// </summary>
    [Identifier(-1025509516)]
    [UIDescribe("Assets/Res/UI/Prefab/Manufacture/UIUnlockBP.prefab", "Window", UILabel.NoLabel)]
    public class UIUnlockBP : UIBase<UIUnlockBPData>
    {
        #region member attribute

        protected ItemUnitView mItemUnitView1;
        protected ItemUnitView mItemUnitView2;
        protected Slider mSlider;
        protected GARBEZOText mTextTips;
        protected GARBEZOText mTextSlider;
        protected GameObject mBtnReturn; //返回按钮
        protected GameObject mBtnCraft; //制造按钮
        #endregion
        #region function

        private void OnAutoLoad()
        {
            mItemUnitView1 = this.GameObject.GetComponent<ItemUnitView>("Root/Content/BP1/UIItemTemplate1");
            mItemUnitView2 = this.GameObject.GetComponent<ItemUnitView>("Root/Content/BP2/UIItemTemplate2");
            mSlider = this.GameObject.GetComponent<Slider>("Root/Content/Slider");
            mTextTips = this.GameObject.GetComponent<GARBEZOText>("Root/Content/Tips");
            mTextSlider = this.GameObject.GetComponent<GARBEZOText>("Root/Content/TxtCount");
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject,
                "Root/Title/Return", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject,
                "Root/blow_btn/Craft", OnBtnCraftTrigger, out mBtnCraft);
        }

        protected override void OnLoad()
        {
           OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        private  void RefreshView()
        {
            var bpCfg = GameCommon.Cfg.CBlueprints.I(Data.BpCfgID);
            // Nothing is drawn unless both this blueprint and its predecessor exist in config.
            if (bpCfg == null)
            {
                return;
            }

            var lastBpCfg = GameCommon.Cfg.CBlueprints.I(bpCfg.FromID);
            if (lastBpCfg == null)
            {
                return;
            }

            var bpInfo = Logic.G.Player.GetMeta<ManufactureMeta>().GetBlueprintByID(bpCfg.FromID);
            // A blueprint the player has never held counts as 0.
            var bpNum = bpInfo?.totalCount ?? 0;

            int needNum = 0;
            // Need comes from the first type-1 entry whose reward list contains this blueprint;
            // holding 3 with Need 5 gives a slider value of 0.6 and the text 3/5.
            foreach (var downItem in lastBpCfg.CraftingUpDatas.Values)
            {
                if (downItem.Type == 1 && downItem.Rwd.Contains(bpCfg.ID))
                {
                    needNum = downItem.Need;
                    break;
                }
            }
            
            mSlider.value = (float)bpNum/(float)needNum;
            mTextSlider.text = $"{bpNum}/{needNum}"; ;

            string lastItemName = GARBEZO.Localization.LocalizationMgr.Get(GameCommon.Cfg.CItem.I(lastBpCfg.ItemLink).Name);
            string curItemName = GARBEZO.Localization.LocalizationMgr.Get(GameCommon.Cfg.CItem.I(bpCfg.ItemLink).Name);
            mTextTips.text = GARBEZO.Localization.LocalizationMgr.Format("Text_BP_Unlock_Popup_desc",
                needNum, lastItemName, curItemName);
            // The left icon is the predecessor and the right icon is the blueprint being unlocked.
            mItemUnitView1.RefreshByTypIDVal((int)RewardType.RewardBlueprints, bpCfg.FromID,0,0);
            mItemUnitView2.RefreshByTypIDVal((int)RewardType.RewardBlueprints, Data.BpCfgID,0,0);
        }

        private void OnBtnCraftTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // The window closes before the jump, which opens crafting for the predecessor rather
            // than for this blueprint.
            this.CloseSelf();
            var bpCfg = GameCommon.Cfg.CBlueprints.I(Data.BpCfgID);
            if (bpCfg != null)
            {
                UIHelper.JumpBlueprintCrafting(bpCfg.FromID);
            }
        }

        private void OnBtnReturnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            this.CloseSelf();
        }
        #endregion
    }
}
