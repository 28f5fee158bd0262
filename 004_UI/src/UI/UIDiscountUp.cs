/*
 * Popup that announces a building's discount rising from one value to another. On showing,
 * RefreshView writes both percentages and loads the hero portrait and building background from the
 * building config. It then runs a one-second tween that counts the "before" text up from the old
 * value to the new one. The confirm button closes the popup.
 */
using GameCommon.Cfg;
using DG.Tweening;
using GameCommon;
using HotFix;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(1285121227)]
    [UIDescribe("Assets/Res/UI/Prefab/Building/UIDiscountUp.prefab", "Window", UILabel.Popup)]
    public class UIDiscountUp : UIBase<UIDiscountUpData>
    {


        /// <summary>
        /// The running count tween, if any. It is killed before a new one starts and cleared when
        /// it completes.
        /// </summary>
        private Tweener mTweener;

        protected GARBEZOText mTextTipsDesc;
        protected GARBEZOText mTextDiscountBefore;
        protected GARBEZOText mTextDiscountAfter;
        protected GARBEZOImage mImageRolePortrait;
        protected GARBEZOImage mGARBEZOImageMask;
        protected Coffee.UISoftMask.SoftMask mSoftMaskMask;
        protected GARBEZOImage mImageBuildingBG;
        protected GameObject mBtnConfirm;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            D.I?.Debug($"UIDiscountUp OnShown: {Data.BuildingID} {Data.NewDiscount} {Data.OriDiscount}");
            RefreshView();
        }

        #region Refresh

        private void RefreshView()
        {
            mSoftMaskMask.enabled = true;


            // Both percentages are written before the config check, so they still show if the
            // building config is missing and the rest of the refresh is skipped.
            mTextDiscountBefore.text = $"{Data.OriDiscount}%";
            mTextDiscountAfter.text = $"{Data.NewDiscount}%";

            var buildingCfg = CBuilding.I(Data.BuildingID);
            if(buildingCfg == null)
            {
                D.I?.Error($"buildingCfg is null, buildingID: {Data.BuildingID}");
                return;
            }
            UIHelper.SetImageWithDisplayKey(mImageRolePortrait, CHero.I(buildingCfg.HeroID).DKFullbody);
            UIHelper.SetImageWithDisplayKey(mImageBuildingBG, buildingCfg.BG);

            mTextTipsDesc.text = LocalizationMgr.Format("Text_Discount_Increased_desc", LocalizationMgr.Get(buildingCfg.Name));


            // Killing the earlier tween stops two tweens writing the same text, for example when
            // the popup is shown again before the last count finished.
            mTweener?.Kill();
            var display = Data.OriDiscount;
            // Counts display from OriDiscount to NewDiscount over one second and rewrites the
            // before text on each update. With 10 and 25 it runs up from 10% and ends on 25%, so
            // afterwards both texts show the new value.
            mTweener = DOTween.To(() => display, x => { display = x; }, Data.NewDiscount, 1f)
                .OnUpdate(() =>
                {
                    mTextDiscountBefore.text = $"{display}%";
                })
                .OnComplete(() =>
                {
                    mTweener = null;
                });
        }

        private void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mTextTipsDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/TextTipsDesc");
            mTextDiscountBefore = GameObject.GetComponent<GARBEZOText>("Root/Animation/attribute/DiscountBefore");
            mTextDiscountAfter = GameObject.GetComponent<GARBEZOText>("Root/Animation/attribute/DiscountAfter");
            mImageRolePortrait = GameObject.GetComponent<GARBEZOImage>("Root/mask/RolePortrait");
            mGARBEZOImageMask = GameObject.GetComponent<GARBEZOImage>("Root/mask");
            mSoftMaskMask = GameObject.GetComponent<Coffee.UISoftMask.SoftMask>("Root/mask");
            mImageBuildingBG = GameObject.GetComponent<GARBEZOImage>("Root/mask/BuildingBG");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnConfirm", OnBtnConfirmTrigger, out mBtnConfirm);
        }
        #endregion
    }
}
