/*
 * Shows a hero-promotion pack with the hero before and after, backgrounds chosen from
 * CPackHeroPromotion, a main reward item, a looping list of the other rewards and a purchase
 * button. OnShown caches the gift ids from Data, closes the window on a successful purchase, and
 * calls RefreshView to fill everything. Once the after-hero's SkeletonGraphic is loaded, it is
 * tinted black and a DOTween sequence restores it to white after 1.8 seconds. OnHidden kills that
 * sequence and resets the tint, so the next show starts from the same state.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;

/// <summary>
/// 这是一个自动化生成的文件
/// </summary>
namespace UI {
    [Identifier(463972532)]
    [UIDescribe("Assets/Res/UI/Prefab/Package/UIPackHeroPromotion.prefab", "Window")]
    public class UIPackHeroPromotion : UIBase<UIPackCommonData> {
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoDiscount;
        protected GameObject mGoUIBtnPurchase;
        protected Utils.EffectDisplay mEffectDisplayHeroFrom;
        protected Utils.EffectDisplay mEffectDisplayHeroTo;
        protected ItemUnitView mItemUnitViewMain;
        protected LoopHorizontalScrollRect mLoopScrollReward;
        protected GARBEZO.UI.GARBEZOText mTextTitle;
        protected GARBEZO.UI.GARBEZOText mTextDesc;
        protected GARBEZO.UI.GARBEZOImage mImageBottomBg;
        protected GARBEZO.UI.GARBEZOImage mImageMainBg1;
        protected GARBEZO.UI.GARBEZOImage mImageMainBg2;
        protected GARBEZO.UI.GARBEZOImage mImageContentBg;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageBG2;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageSpReward;
        protected Utils.EffectDisplay mEffectDisplayEffect;
        protected GameObject mBtnReturn;
        /// <summary>
        /// Rewards other than the main item; ProvideData reads it by cell index, and RefreshView
        /// rebuilds it on each show.
        /// </summary>
        private List<alteria.EndowItemData> mEndowItemDatas = new List<alteria.EndowItemData>();
        private void OnAutoLoad() {
            mGoUIItemTemplate = GameObject.FindByFullPath("Root/Animation/Middle/Content/RewardList/Viewport/UIItemTemplate");
            mGoDiscount = GameObject.FindByFullPath("Root/Animation/Middle/Discount");
            mGoUIBtnPurchase = GameObject.FindByFullPath("Root/Animation/UIBtnPurchase");
            mEffectDisplayHeroFrom = GameObject.GetComponent<Utils.EffectDisplay>("Root/Animation/BG1/HeroMask/Mask/HeroSpine");
            mEffectDisplayHeroTo = GameObject.GetComponent<Utils.EffectDisplay>("Root/Animation/BG2/HeroMask/HeroSpine");
            mItemUnitViewMain = GameObject.GetComponent<ItemUnitView>("Root/Animation/Middle/Content/MainItem/UIItemTemplate");
            mLoopScrollReward = GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Animation/Middle/Content/RewardList");
            mTextTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Desc/Title");
            mTextDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Desc");
            mImageBottomBg = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/BG1");
            mImageMainBg1 = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/BG1/Img");
            mImageMainBg2 = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/BG2/Img");
            mImageContentBg = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/BG1/sp_reward");
            mGARBEZOImageBG2 = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/BG2/BG");
            mGARBEZOImageSpReward = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/BG2/sp_reward");
            mEffectDisplayEffect = GameObject.GetComponent<Utils.EffectDisplay>("Root/Animation/Middle/Content/MainItem/Effect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnReturn", OnBtnReturnTrigger, out mBtnReturn);
        }
        UIBtnPurchase mUIBtnPurchase;
        /// <summary>
        /// Holds the pending white-restore sequence; it is killed on hide or before a new one
        /// starts.
        /// </summary>
        Sequence mSequence;
        /// <summary>
        /// Set by PlayToHeroAnim once loaded, and cleared in OnShown and OnHidden so a stale
        /// graphic is not recoloured.
        /// </summary>
        SkeletonGraphic mSpineGraphicTo;
        int mGiftCfgId;
        long mGiftId;
        /// <summary>
        /// The root's Animator; its object is turned on when shown and off when hidden.
        /// </summary>
        private Animator mAnimator;

        protected override void OnLoad() {
            OnAutoLoad();
            mUIBtnPurchase = (UIBtnPurchase)WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollReward,mGoUIItemTemplate,ProvideData);
            mAnimator = GameObject.GetComponent<Animator>();
        }
        
        protected override void OnShown() {
            base.OnShown();
            // Ids are copied from Data so RefreshView works from this show's values.
            mGiftCfgId = Data.CurCfgID;
            mGiftId = Data.CurGiftID;
            // Removing before adding keeps exactly one subscription across repeated shows.
            mUIBtnPurchase.OnBuySuccessEvent -= CloseSelf;
            mUIBtnPurchase.OnBuySuccessEvent += CloseSelf;
            mSpineGraphicTo = null;
            mAnimator.gameObject.SetActive(true);
            RefreshView();
        }

        protected override void OnHidden() {
            base.OnHidden();
            mAnimator.gameObject.SetActive(false);
            // Unsubscribed so a later purchase elsewhere cannot close this hidden window.
            mUIBtnPurchase.OnBuySuccessEvent -= CloseSelf;
            mUIBtnPurchase.Hide();
            if (mSequence != null)
            {
                mSequence.Kill();
                mSequence = null;
            }
            // If the window hides before 1.8 seconds pass, the killed sequence never runs its
            // callback, so the tint is reset here.
            if (mSpineGraphicTo != null)
            {
                mSpineGraphicTo.color = Color.white;
                mSpineGraphicTo = null;
            }
        }

        protected override void RegisterEvent() {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent() {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshView() {
            // A gift the player no longer has closes the window before anything is filled.
            if (Logic.G.Player.GetMeta<Logic.GiftMeta>().GetGiftInfoByID(mGiftId) == null) {
                CloseSelf();
                return;
            }
            mUIBtnPurchase.Show(mGiftId);
            mEndowItemDatas.Clear();
            UIHelper.GetPackFirstAndEndowItems(mGiftCfgId, out var first, out var endows);
            mEndowItemDatas.AddRange(endows);
            mItemUnitViewMain.gameObject.SetActive(first != null);
            if (first != null)
                mItemUnitViewMain.Refresh(first);
            // Called twice with the same config: the first call fills only mImageMainBg2, and the
            // second fills the text, the discount and mImageMainBg1.
            UIHelper.SetPackBasicInfo(mGiftCfgId, 0, null, null, null, null, null, null, mImageMainBg2);
            UIHelper.SetPackBasicInfo(mGiftCfgId, 0, mTextTitle, mTextDesc, null, null, mGoDiscount, null, mImageMainBg1);
            var cfg = GameCommon.Cfg.CPackHeroPromotion.I(mGiftCfgId);
            if (cfg != null) {
                UIHelper.SetImageWithDisplayKey(mImageBottomBg, cfg.DKBgBefore);
                UIHelper.SetImageWithDisplayKey(mImageContentBg, cfg.DKRewardBgBefore);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageBG2, cfg.DKBgAfter);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageSpReward, cfg.DKRewardBgAfter);
                mEffectDisplayHeroFrom.DisplayKey = cfg.BeforeHeroSpine;
                mEffectDisplayHeroTo.DisplayKey = cfg.AfterHeroSpine;
                // The reveal runs only when a hero-promotion config exists. It is fire-and-forget,
                // with the hide-bound token passed to the async lookup.
                PlayToHeroAnim(GetCancellationTokenOnHide()).Forget();
            }
            mLoopScrollReward.totalCount = mEndowItemDatas.Count;
            mLoopScrollReward.RefreshCells();
        }

        /// <summary>
        /// ToHero 播放动画
        /// </summary>
        private async UniTaskVoid PlayToHeroAnim(CancellationToken cancellationToken)
        {
            // The spine is loaded asynchronously, so the graphic is awaited; if none is found, no
            // tint is applied.
            mSpineGraphicTo = await mEffectDisplayHeroTo.GetComponentInChildrenAsync<SkeletonGraphic>(cancellationToken);
            if (mSpineGraphicTo == null) return;
            // The hero starts as a black silhouette and turns white after a 1.8 second interval.
            mSpineGraphicTo.color = Color.black;
            // Killing the previous sequence leaves at most one pending restore.
            mSequence?.Kill();
            mSequence = DOTween.Sequence();
            mSequence.AppendInterval(1.8f);
            mSequence.AppendCallback(() => {
                mSpineGraphicTo.color = Color.white;
            });
        }

        private void ProvideData(UIItemTemplate model, int index)
        {
            model.ItemUnitView.Refresh(mEndowItemDatas[index]);
        }
        /// <summary>
        /// Unlike UIPackFirst, this ignores HideCloseUI and always closes.
        /// </summary>
        private void OnBtnReturnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data) {
            CloseSelf();
        }

    }
}
