/*
 * Ties the tavern adventure window to its prefab by looking up fixed hierarchy paths under the
 * window root and storing the found objects and components in fields. It also attaches
 * pointer-click handlers to four buttons. OnAutoLoad must run before any field below is read,
 * which is why the window's OnLoad calls it first. Every path is a literal string, so renaming or
 * moving a node in the prefab changes what these lookups find.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;
using UI;
namespace UI
{
    public partial class UIActvTavernAdventure
    {
        // Auto generated node member begin
        protected GameObject mGoTime;
        /// <summary>
        /// Container for the gift widget, which OnLoad wraps as a UIBtnGift.
        /// </summary>
        protected GameObject mGoUIBtnGift;
        /// <summary>
        /// Container for the daily gift widget, which OnLoad wraps as a DailyGift.
        /// </summary>
        protected GameObject mGoDailyGift;
        protected GameObject mGoRewardBox;
        /// <summary>
        /// Parent of the nine glass box nodes that OnLoad wraps by child name.
        /// </summary>
        protected GameObject mGoContent;
        /// <summary>
        /// Marquee container. It is hidden on each RefreshView and shown again only when server
        /// best records arrive; its rect width also sets the scroll distance.
        /// </summary>
        protected GameObject mGoBigReward;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTimeTxt;
        /// <summary>
        /// Shows current score divided by the score of the last reward tier.
        /// </summary>
        protected Slider mSliderSlider;
        protected GARBEZOText mGARBEZOTextTxtScore;
        protected GARBEZOText mGARBEZOTextMarqueeName;
        protected Image mImageBg;
        /// <summary>
        /// Shows either the free-refresh text or the token cost of one refresh.
        /// </summary>
        protected GARBEZOText mGARBEZOTextRefreshNum;
        protected Image mImageAllBg;
        /// <summary>
        /// Shows the token cost of opening every glass that is still unopened.
        /// </summary>
        protected GARBEZOText mGARBEZOTextRefreshAllNum;
        protected GARBEZOImage mGARBEZOImageBG;
        /// <summary>
        /// Icon of the refresh token item.
        /// </summary>
        protected Image mImageIcon;
        /// <summary>
        /// Icon of the open-box token item.
        /// </summary>
        protected Image mImageIcon1;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        /// <summary>
        /// Drives the list of reward slots; each child is filled through BindBoxItemData.
        /// </summary>
        protected ChildGroupController mChildGroupControllerReward;
        /// <summary>
        /// Passed to the shared activity header setup together with the title, description and time
        /// fields.
        /// </summary>
        protected GameObject mBtnBtnInfo;
        protected GameObject mBtnBtnOverall;
        protected GameObject mBtnBtnRefresh;
        protected GameObject mBtnBtnAllOpen;
        // Auto generated node member end

        private void OnAutoLoad()
        {
            //Auto generate by LinkerWindow, dont modify it manually!

            // Auto generated node finder begin
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGoRewardBox = GameObject.FindByFullPath("Root/Animation/Animation/TopBox/RewardBox");
            mGoContent = GameObject.FindByFullPath("Root/Animation/Animation/Glass/Viewport/Content");
            mGoBigReward = GameObject.FindByFullPath("Root/Animation/Animation/BigReward");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTimeTxt = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mSliderSlider = GameObject.GetComponent<Slider>("Root/Animation/Animation/TopBox/Slider");
            mGARBEZOTextTxtScore = GameObject.GetComponent<GARBEZOText>("Root/Animation/Animation/TopBox/Score/txt_score");
            mGARBEZOTextMarqueeName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Animation/BigReward/Text");
            mImageBg = GameObject.GetComponent<Image>("Root/Animation/Animation/BtnRefresh/Consume/bg");
            mGARBEZOTextRefreshNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Animation/BtnRefresh/Consume/Num");
            mImageAllBg = GameObject.GetComponent<Image>("Root/Animation/Animation/BtnAllOpen/Consume/bg");
            mGARBEZOTextRefreshAllNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Animation/BtnAllOpen/Consume/Num");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            mImageIcon = GameObject.GetComponent<Image>("Root/Animation/Animation/BtnRefresh/Consume/Icon");
            mImageIcon1 = GameObject.GetComponent<Image>("Root/Animation/Animation/BtnAllOpen/Consume/Icon");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mChildGroupControllerReward = GameObject.GetComponent<ChildGroupController>("Root/Animation/Animation/TopBox/Reward");
            // The out argument receives the button's game object; the same handler signature is
            // used by all four buttons.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,"Root/Animation/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
            // Opens the full list of server best records.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,"Root/Animation/Animation/BigReward/BtnOverall", OnBtnBtnOverallTrigger, out mBtnBtnOverall);
            // Asks the server for a new set of glass rewards.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,"Root/Animation/Animation/BtnRefresh", OnBtnBtnRefreshTrigger, out mBtnBtnRefresh);
            // Asks the server to open all remaining glasses.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,"Root/Animation/Animation/BtnAllOpen", OnBtnBtnAllOpenTrigger, out mBtnBtnAllOpen);
            // Auto generated node finder end
        }
    }
}
