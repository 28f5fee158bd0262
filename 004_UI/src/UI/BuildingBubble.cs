/*
 * Shows a clickable icon bubble over a building. Show stores the building ID, bubble type and
 * callback, then Refresh picks the icon sprite from the type. A click on the request root hands
 * the same ID and type back to the callback. OnLoad must run OnAutoLoad first so the icon and
 * button references exist, and OnDestroyed drops the callback.
 */
namespace UI
{
    using System;
    using GameCommon.Cfg;
    using Logic;
    using GARBEZO;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Building/BuildingBubbleTemplate.prefab")]
    public class BuildingBubble : UIWidget
    {
        private int mBuildingID;
        private BuildingBubbleType mType;
        private Action<int, BuildingBubbleType> mOnRequest;
        private Image mImgIcon;
        private GameObject mBtnRequestRoot;

        public BuildingBubble()
        {
        }

        public BuildingBubble(GameObject go)
        {
            this.GameObject = go;
        }

        protected override void OnLoad()
        {
            this.OnAutoLoad();
        }

        protected override void OnShow()
        {
            base.OnShow();
            // 设置渲染层级，防止气泡被其他特效遮挡
            var changeLayer = this.mGo.GetComponentInParent<ChangeMaterialDepth>();
            if (changeLayer != null)
            {
                var addcomp = GARBEZO.Common.CheckAddComponent<ChangeMaterialDepth>(this.mGo);
                addcomp.OffsetRenderQueue = changeLayer.OffsetRenderQueue;
                addcomp.NeedRender = changeLayer.NeedRender;
            }
        }

        protected override void OnDestroyed()
        {
            this.mOnRequest = null;
        }

        public void Show(int buildingID, BuildingBubbleType type, Action<int, BuildingBubbleType> onRequest)
        {
            // Show runs before the fields are set, so OnShow still sees the previous ID and type;
            // Refresh runs last and uses the new values.
            this.Show();

            this.mBuildingID = buildingID;
            this.mType = type;
            this.mOnRequest = onRequest;
            this.Refresh();
        }

        /// <summary>
        /// A type without a case leaves the icon as it was.
        /// </summary>
        private void Refresh()
        {
            switch (this.mType)
            {
                case BuildingBubbleType.UnionHelpRequet:
                    UIHelper.SetImageWithDisplayKey(this.mImgIcon, "DK_ui_main_help");
                    break;
                case BuildingBubbleType.CureSoldier:
                    UIHelper.SetImageWithDisplayKey(this.mImgIcon, "DK_img_Main_icon_treat");
                    break;
                case BuildingBubbleType.ResearchIdle:
                    UIHelper.SetImageWithDisplayKey(this.mImgIcon, "DK_scienceexperiment");
                    break;
                case BuildingBubbleType.SoldierRecruitIdle:
                    // Barrack bubbles take their icon from the soldier type that building trains,
                    // so one bubble type can show different icons for different barracks.
                    var soldierType = UIHelper.GetSoldierTypeOfBarrackBuilding(this.mBuildingID);
                    var dkKey = GameCommon.Const.SoldierConst.GetSoldierTypeIconDk(soldierType);
                    UIHelper.SetImageWithDisplayKey(this.mImgIcon, dkKey);
                    break;
                case BuildingBubbleType.SoldierRecruitFinished:
                    var soldierType_ = UIHelper.GetSoldierTypeOfBarrackBuilding(this.mBuildingID);
                    var recruitInfo = G.Player.GetMeta<SoldierMeta>().GetSoldierRecruitInfo(soldierType_);
                    // With no recruit info or no CSoldier.I result, the icon keeps its previous
                    // sprite.
                    if (recruitInfo != null)
                    {
                        var soldierCfg = CSoldier.I(recruitInfo.id);
                        if (soldierCfg != null)
                        {
                            UIHelper.SetImageWithDisplayKey(this.mImgIcon, soldierCfg.DKHeadIcon);
                        }
                    }
                    break;
                case BuildingBubbleType.MichelinDailyReward:
                    UIHelper.SetImageWithDisplayKey(this.mImgIcon, "DK_img_architecture_icon_StarRating01");
                    break;
            }
        }

        private void OnBtnRequestRootTrigger(GameObject go, PointerEventData data)
        {
            // Reports the values stored by the last Show; a null callback, including after
            // OnDestroyed, makes the click do nothing.
            this.mOnRequest?.Invoke(this.mBuildingID, this.mType);
        }

        private void OnAutoLoad()
        {
            // Paths are relative to the bubble's root, and Refresh and the click listener depend
            // on both nodes existing in the prefab.
            this.mImgIcon = this.mGo.GetComponent<Image>("HelpBubbleRequest/RequestRoot/Icon");
            this.mBtnRequestRoot = this.mGo.FindByFullPath("HelpBubbleRequest/RequestRoot");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.mBtnRequestRoot, this.OnBtnRequestRootTrigger, false);
        }
    }
}
