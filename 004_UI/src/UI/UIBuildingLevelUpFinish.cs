/*
 * Fills a building upgrade-finished popup from the building ID and upgrade type in Data, showing
 * either a level section or a star section, then starts the function-info list's animated reveal.
 * The confirm button stays hidden until that list reports its animation ended, which also plays a
 * follow-up animation and fires a check event. Each show first clears the reward ID, blueprint
 * list and story ID, then fills them from the building config. On hide, the three values are sent
 * out with an event, so any follow-up display is left to that event's listeners.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameCommon.Endow;

namespace UI
{
    /// <summary>
    /// r建筑升级完成界面
    /// </summary>
    [Identifier(-1599659025)]
    [UIDescribe("Assets/Res/UI/Prefab/Building/UILevelUpFinish.prefab",
        nameof(UILayer.Window),
        UILabel.Popup)]
    public class UIBuildingLevelUpFinish : UIBase<UIBuildingData>
    {
        #region 字段
        /// <summary>
        /// Wraps the function-info child object; its OnAnimationEnd event is what reveals the
        /// confirm button.
        /// </summary>
        private UIBuildingFuncInfo mBuildingFuncInfo;
        /// <summary>
        /// Blueprint IDs collected on show and sent when hidden; an empty list means no blueprints
        /// to show.
        /// </summary>
        private List<int> mShowBlueprintIDs = new List<int>();
        /// <summary>
        /// Reward ID sent when hidden; 0 means no reward.
        /// </summary>
        private int mShowRewardID = 0;
        private int mShowStoryID = 0;
        private UIAnimation mUIAnimation;
        #endregion
        /// <summary>
        /// OnAutoLoad must run first, because the function-info object it looks up is passed to the
        /// UIBuildingFuncInfo constructor.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIAnimation = mGameObject.GetComponent<UIAnimation>();
            mBuildingFuncInfo = new UIBuildingFuncInfo(mGoUIBuildingFuncInfo);
            // Subscribed once at load, so every later show's list animation ends in
            // OnAllItemShown.
            mBuildingFuncInfo.OnAnimationEnd += OnAllItemShown;
        }
        protected override void OnShown()
        {
            base.OnShown();
            int iBuildingID = Data.BuildingID;

            var meta = G.Player.GetMeta<BuildingMeta>();
            CBuildingCfg cBuilding = meta.GetBuildingCfg(iBuildingID);
            UIHelper.SetImageWithDisplayKey(mImageBuildingIcon, CHero.I(cBuilding.HeroID).DKHeadIcon);
            // The two sections are switched by upgrade type; a type other than Level or Star
            // leaves both hidden.
            mGoLevel.SetActive(Data.UpgradeType == BuildingConst.BuildingUpgradeType.Level);
            mGoStar.SetActive(Data.UpgradeType == BuildingConst.BuildingUpgradeType.Star);

            int level = meta.GetBuildingLevel(iBuildingID);
            if (Data.UpgradeType == BuildingConst.BuildingUpgradeType.Level)
            {
                // Level 1 is treated as a first build and gets the recruit texts; any higher level
                // gets the upgrade texts, with the level as a second format argument.
                if (level == 1)
                {
                    mTextTips.text = "Text_title_recruit";
                    mTextTipsDesc.text = string.Format(LocalizationMgr.Get("Text_title_recruit_desc"), LocalizationMgr.Get(cBuilding.Name));
                }
                else
                {
                    mTextTips.text = "Text_title_upgrade";
                    mTextTipsDesc.text = string.Format(LocalizationMgr.Get("Text_title_upgrade_desc"), LocalizationMgr.Get(cBuilding.Name), level);
                }
                mTextLevel.text = level.ToString();
            }
            else if (Data.UpgradeType == BuildingConst.BuildingUpgradeType.Star)
            {
                // The stored star level is split into a pair: Item1 is shown as the star number,
                // and both parts go into the description format.
                var parsedLevel = BuildingConst.ParseStarInfo(meta.GetBuildingStarLevel(iBuildingID));
                mGARBEZOTextTextStarTipsDesc.text = LocalizationMgr.Format("Text_Building_Star_Up_Success_Desc", LocalizationMgr.Get(cBuilding.Name),  parsedLevel.Item1, parsedLevel.Item2);
                mGARBEZOTextTextStar.text = parsedLevel.Item1.ToString();
            }
            // The delay between added function items comes from an optional config component on
            // the same object, or 300 when none is attached.
            var addInterval = mGameObject.TryGetComponent(out UIBuildingLevelUpFinishConfig config) ? config.FuncItemAddInterval : 300 ;
            mBuildingFuncInfo.Show();
            // The level read above is passed for star upgrades as well.
            mBuildingFuncInfo.RefreshUI(iBuildingID, level, Data.UpgradeType, true, true, addInterval);
            // Kept hidden so the popup cannot be confirmed before OnAllItemShown runs.
            mBtnConfirm.gameObject.SetActive(false);
            //奖励提示
            ResetShowData();
            // These three run after ResetShowData, so each one either sets its value for this show
            // or leaves the cleared default.
            CloseWithShowLevelReward();
            CloseWithShowUnlockBlueprints();
            CloseWithShowStoryDialog();
        }

        void OnAllItemShown()
        {
            mBtnConfirm.gameObject.SetActive(true);
            // Started without awaiting, so the event below fires while "In2" is still playing.
            mUIAnimation.PlayAnimAsync("In2").Forget();
            GameEvent.EventMgr.I.FireEvent(TEventType.OnCheckOnce);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mBuildingFuncInfo.Hide();
            // Sends the values gathered at show time; listeners receive 0 or an empty list when
            // nothing applies.
            EventMgr.I.FireEvent(TEventType.HiddenBuildingLevelUpFinish,mShowRewardID,mShowBlueprintIDs,mShowStoryID);
        }

        /// <summary>
        /// 确认按钮点击
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            // Closing leads to OnHidden, which hides the function info and fires the follow-up
            // event.
            CloseSelf();
        }

        void ResetShowData()
        {
            mShowRewardID = 0;
            mShowBlueprintIDs.Clear();
            mShowStoryID = 0;
        }
        
        void CloseWithShowUnlockBlueprints()
        {
            // With no player, nothing is recorded and the list stays empty from the reset.
            BuildingMeta buildingMeta = G.Player?.GetMeta<BuildingMeta>();
            if (buildingMeta == null)
            {
                return;
            }
            // Only a Level upgrade that leaves the building at level 1 records blueprints.
            if (Data.UpgradeType != BuildingConst.BuildingUpgradeType.Level || buildingMeta.GetBuildingLevel(Data.BuildingID) != 1)
            {
                //新建造 等级为1 才会触发
                return;
            }

            var cfg = buildingMeta.GetBuildingCfg(Data.BuildingID);
            mShowBlueprintIDs.Clear();
            // Replaces any earlier content with the config's BlueprintUnlock IDs.
            mShowBlueprintIDs.AddRange(cfg.BlueprintUnlock);
        }
        
        void CloseWithShowLevelReward()
        {
            int buildingID = Data.BuildingID;
            CBuildingCfg cBuilding = G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(buildingID);
            // A missing config or a Reward of 0 leaves mShowRewardID at 0.
            if (cBuilding == null || cBuilding.Reward == 0)
            {
                return;
            }
            
            var previewEndowItems = EndowHelper.GetPreviewEndowItems(cBuilding.Reward);
            // The reward is recorded only when its preview yields at least one item, so an empty
            // reward is not sent as non-zero.
            if (previewEndowItems == null || previewEndowItems.Count == 0)
            {
                return;
            }
            mShowRewardID = cBuilding.Reward;
        }

        void CloseWithShowStoryDialog()
        {
            int buildingID = Data.BuildingID;
            CBuildingCfg cBuilding = G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(buildingID);
            // A missing config or a Story of 0 leaves mShowStoryID at 0.
            if (cBuilding == null || cBuilding.Story == 0)
            {
                return;
            }
            mShowStoryID = cBuilding.Story;
        }

        #region Auto Generate Code —— UIBuildingLevelUpFinish

        /// <summary>功能解锁UI</summary>
        protected GameObject mGoUIBuildingFuncInfo;
        /// <summary>Star</summary>
        protected GameObject mGoStar;
        /// <summary>Level</summary>
        protected GameObject mGoLevel;
        /// <summary>建筑头像</summary>
        protected GARBEZOImage mImageBuildingIcon;
        /// <summary>TextTips</summary>
        protected GARBEZOText mTextTips;
        /// <summary>TextTipsDesc</summary>
        protected GARBEZOText mTextTipsDesc;
        /// <summary>TextLevel</summary>
        protected GARBEZOText mTextLevel;
        /// <summary>TextTipsDesc</summary>
        protected GARBEZOText mGARBEZOTextTextStarTipsDesc;
        /// <summary>TextStar</summary>
        protected GARBEZOText mGARBEZOTextTextStar;
        /// <summary>返回</summary>
        protected GameObject mBtnConfirm;

        private void OnAutoLoad()
        {
            // Every widget is found by a fixed path inside the prefab, so renaming or moving a
            // node there breaks this lookup.
            mGoUIBuildingFuncInfo = mGameObject.FindByFullPath("Root/Animation/UIBuildingFuncInfo");
            mGoStar = mGameObject.FindByFullPath("Root/Animation/Star");
            mGoLevel = mGameObject.FindByFullPath("Root/Animation/Level");
            mImageBuildingIcon = mGameObject.GetComponent<GARBEZOImage>("Root/Animation/ImageBuildingIcon");
            mTextTips = mGameObject.GetComponent<GARBEZOText>("Root/Animation/Level/TextTips");
            mTextTipsDesc = mGameObject.GetComponent<GARBEZOText>("Root/Animation/Level/TextTipsDesc");
            mTextLevel = mGameObject.GetComponent<GARBEZOText>("Root/Animation/Level/level/TextLevel");
            mGARBEZOTextTextStarTipsDesc = mGameObject.GetComponent<GARBEZOText>("Root/Animation/Star/TextTipsDesc");
            mGARBEZOTextTextStar = mGameObject.GetComponent<GARBEZOText>("Root/Animation/Star/Star/TextStar");
            // Binds a pointer click on BtnConfirm to OnBtnConfirmTrigger and stores that button
            // object for the show and hide toggling.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGameObject, "Root/Animation/BtnConfirm", OnBtnConfirmTrigger, out mBtnConfirm);
        }
        #endregion
    }
    /// <summary>
    /// Optional tuning component for the popup; at most one can be attached to the object.
    /// </summary>
    [System.Serializable][DisallowMultipleComponent]
    public class UIBuildingLevelUpFinishConfig : UIConfig
    {
        /// <summary>
        /// Read in OnShown as the delay between function items, replacing the default of 300.
        /// </summary>
        public int FuncItemAddInterval;
    }
}
