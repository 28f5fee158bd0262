/*
 * Looks up every node and component the window uses, using fixed paths under the window's root
 * object, and hooks up its three click buttons. OnLoad calls OnAutoLoad before anything else,
 * because the widget setup and the loop scroll that follow are built on these fields. RefreshView
 * then drives most of these nodes from player activity data and config: progress, the final
 * reward, the card list, the top preview panel and the confirm and go-find buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using Utils;


namespace UI
{
    public partial class UIActvFindUnderpants : UIBase<UIActivityData>
    {
        /// <summary>
        /// 时间根节点
        /// </summary>
        protected GameObject mGoTime;
        /// <summary>
        ///         GameObject/Root/Animation/Top/UIBtnGift
        /// </summary>
        protected GameObject mGoUIBtnGift;
        /// <summary>
        ///         GameObject/Root/Animation/Top/UIBtnProperty
        /// </summary>
        protected GameObject mGoUIBtnProperty;
        /// <summary>
        ///         GameObject/Root/Animation/Top/DailyGift
        /// </summary>
        protected GameObject mGoDailyGift;
        /// <summary>
        ///         GameObject/Root/Animation/Progess
        /// </summary>
        protected GameObject mGoProgess;
        /// <summary>
        /// 底部内裤根节点
        /// </summary>
        protected GameObject mGoTopUnderpants;
        /// <summary>
        /// 英雄卡根节点
        /// </summary>
        protected GameObject mGoHeroCard;
        /// <summary>
        ///         GameObject/Root/Animation/AllFind
        /// </summary>
        protected GameObject mGoAllFind;
        /// <summary>
        /// 最终奖励特效根节点
        /// </summary>
        protected GameObject mGoEffectFinalReward;
        /// <summary>
        ///         GameObject/Root/Role
        /// </summary>
        protected EffectDisplay mEffectDisplayRole;
        /// <summary>
        ///         GameObject/Root/Animation/Top/txt_title
        /// </summary>
        protected GARBEZOText mTextTitle;
        /// <summary>
        ///         GameObject/Root/Animation/Top/txt_desc
        /// </summary>
        protected GARBEZOText mTextDesc;
        /// <summary>
        ///         GameObject/Root/Animation/Progess/Slider_Count
        /// </summary>
        protected Slider mSliderProgress;
        /// <summary>
        /// 进度
        /// </summary>
        protected GARBEZOText mTextProgress;
        /// <summary>
        ///         GameObject/Root/Animation/Progess/SkinAward/UIItemTemplate
        /// </summary>
        protected ItemUnitView mItemUnitViewFinalReward;
        /// <summary>
        /// 内裤英雄卡列表
        /// </summary>
        protected LoopVerticalScrollRect mLoopScrollContent;
        /// <summary>
        /// 找到内裤数量
        /// </summary>
        protected GARBEZOText mTextUnderpantsNum;
        /// <summary>
        /// 内裤图片
        /// </summary>
        protected GARBEZOImage mImageFindUnderpants;
        /// <summary>
        /// 内裤描述
        /// </summary>
        protected GARBEZOText mTextUnderpantsDesc;
        /// <summary>
        /// 倒计时文本
        /// </summary>
        protected GARBEZOText mTextTime;
        /// <summary>
        /// Background image; each refresh passes it to UIHelper.SetActivityBaseInfo together with
        /// the title, description, time text and info button.
        /// </summary>
        protected GARBEZOImage mImageBG;
        /// <summary>
        /// 说明按钮
        /// </summary>
        protected GameObject mBtnInfo;
        /// <summary>
        /// 开牌按钮
        /// </summary>
        protected GameObject mBtnConfirm;
        /// <summary>
        /// 前往寻找按钮
        /// </summary>
        protected GameObject mBtnGoFind;

        /// <summary>
        /// Must run before any widget or list setup in OnLoad, since every field used later is
        /// assigned here.
        /// </summary>
        private void OnAutoLoad()
        {
            // SetActivityBaseInfo receives both the time root node and its txt child, so it gets
            // the container as well as the countdown text.
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGoProgess = GameObject.FindByFullPath("Root/Animation/Progess");
            // RefreshView shows this panel only while at least one found underpants is still
            // unguessed, and fills it with that underpants' icon and description.
            mGoTopUnderpants = GameObject.FindByFullPath("Root/TopUnderpants");
            // Template card for the list; OnLoad passes it to LoopScrollFactory.Create together
            // with the HeroCard type.
            mGoHeroCard = GameObject.FindByFullPath("Root/Animation/Page/List/HeroCard");
            // Shown instead of the confirm button once the number of guessed ids reaches the group
            // size.
            mGoAllFind = GameObject.FindByFullPath("Root/Animation/AllFind");
            // Made active only while the activity meta reports that the final reward can be
            // claimed.
            mGoEffectFinalReward = GameObject.FindByFullPath("Root/Animation/Progess/SkinAward/effectroot");
            mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/Role");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            // The slider value is the found count over the total. For example, 3 of 5 found gives
            // 0.6, and text_count shows "3/5".
            mSliderProgress = GameObject.GetComponent<Slider>("Root/Animation/Progess/Slider_Count");
            mTextProgress = GameObject.GetComponent<GARBEZOText>("Root/Animation/Progess/Slider_Count/text_count");
            mItemUnitViewFinalReward = GameObject.GetComponent<ItemUnitView>("Root/Animation/Progess/SkinAward/UIItemTemplate");
            // OnLoad drives this list through LoopScrollFactory, and RefreshView sets its
            // totalCount to the number of underpants in the group.
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/List");
            // Shows how many found underpants still wait for a guess, through a localized format
            // string.
            mTextUnderpantsNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/BtnConfirm/UnderpantsNum");
            mImageFindUnderpants = GameObject.GetComponent<GARBEZOImage>("Root/TopUnderpants/FindUnderpants");
            mTextUnderpantsDesc = GameObject.GetComponent<GARBEZOText>("Root/TopUnderpants/txt_desc");
            mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            // These three button fields are assigned only through the out arguments of
            // AddListener, which is why no FindByFullPath line names them.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnConfirm", OnBtnConfirmTrigger, out mBtnConfirm);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnGoFind", OnBtnGoFindTrigger, out mBtnGoFind);
        }

    }
}
