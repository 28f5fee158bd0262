/*
 * A row in a ship equipment collection reward list, showing one reward tier and its point
 * threshold. Refresh reads the CShipEquipCollect entry and the player's ShipMeta to show the
 * reward item, the required points, and whether the reward is received or ready to receive.
 * Tapping the item sends a receive request only when the score has reached the threshold and the
 * reward is not yet received.
 */
using Animancer;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using JetBrains.Annotations;

namespace UI
{
    [UINodeDescribe(typeof(UIShipEquipTask), "Root/Pages/Branch/PointAndReward/TaskList/View/Content/UIBranchRewardUnit")]
    public class UIBranchRewardUnit : UIWidget
    {
        private GameObject mGoReceive;
        private GameObject mGoCanReceive;
        private GARBEZOText mGARBEZOTextScore;
        private ItemUnitView mItemUnitViewUIItemTemplate;

        private int CfgId { get; set; }

        public UIBranchRewardUnit()
        {
        }
        
        public UIBranchRewardUnit(GameObject go)
        {
            this.GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoReceive = mGo.FindByFullPath("Receive");
            mGoCanReceive = mGo.FindByFullPath("CanReceive");
            mGARBEZOTextScore = mGo.GetComponent<GARBEZOText>("Score/Score");
            mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            mItemUnitViewUIItemTemplate.onClick = OnClickUnit;
        }

        public void Refresh(int cfgId)
        {
            // Stored before the null check, so OnClickUnit always works with the most recently
            // bound ID.
            CfgId = cfgId;
            var pConfig = GameCommon.Cfg.CShipEquipCollect.I(cfgId);
            if (pConfig == null)
            {
                return;
            }
            mItemUnitViewUIItemTemplate.Refresh(pConfig.Reward);
            UIHelper.SetLongText(mGARBEZOTextScore, pConfig.Ponits);
            var pHasReceive = Logic.G.Player.GetMeta<Logic.ShipMeta>().EquipCollectHasReceive(cfgId);
            var pCfg = GameCommon.Cfg.CShipEquipCollect.I(cfgId);
            // The threshold test: with Ponits at 100, a score of 120 counts as reached and 80 does
            // not.
            var pBool = Logic.G.Player.GetMeta<Logic.ShipMeta>().EquipCollectScore >= pCfg.Ponits;
            mGoReceive.SetActive(pHasReceive);
            // Item tips stay enabled when the reward is already received or not yet reached. They
            // are disabled only in the claimable state.
            mItemUnitViewUIItemTemplate.showTips = pHasReceive || !pBool;
            // CanReceive shows only when the score is reached and the reward is unclaimed, for
            // example with a score of 120, Ponits at 100 and nothing received.
            mGoCanReceive.SetActive(pBool && (!pHasReceive));
        }

        private void OnClickUnit(ItemUnitView unit)
        {
            var pHasReceive = Logic.G.Player.GetMeta<Logic.ShipMeta>().EquipCollectHasReceive(CfgId);
            var pCfg = GameCommon.Cfg.CShipEquipCollect.I(CfgId);
            // Rechecks live ShipMeta state instead of the flags from the last Refresh, so a row
            // drawn before the reward was received sends no request.
            if (Logic.G.Player.GetMeta<Logic.ShipMeta>().EquipCollectScore >= pCfg.Ponits && !pHasReceive)
            {
                UIHelper.CheckErrorCode(Logic.G.Player.GetMeta<Logic.ShipMeta>().ReqReceiveShipEquipCollect(CfgId));
            }
        }
    }
}
