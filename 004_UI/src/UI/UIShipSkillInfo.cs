/*
 * Shows a reusable widget with one ship skill's star level, strengthen level and level-based
 * description, plus an optional exchange button and max-level preview switch. A host window wraps
 * a prefab node with it and calls ShowSkill. ShowSkill stores the ship and skill ids, sets button
 * visibility, turns preview off and calls RefreshView. RefreshView reads the player's ship data,
 * or config maxima in preview mode, adds the two levels into a hero skill id and shows that
 * skill's description. The preview switch flips the flag, redraws and broadcasts ChangeMaxPreview.
 */
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Text = GARBEZO.UI.GARBEZOText;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Ship/ShipSkill/UIShipSkillInfo.prefab")]
    public class UIShipSkillInfo : UIWidget
    {
        private GameObject mGoUIShipSkill;
        private GameObject mGoMaxLevelPreviewBtn;
        private GameObject mGoPreviewOff;
        private GameObject mGoPreviewOn;
        private Text mTextStarLevel;
        private Text mTextUpLevel;
        private Text mTextDesc;
        private GameObject mBtnExchangeSkill;
        private GameObject mBtnInfo;
        private GameObject mBtnPreviewSwitch;

        private int mShipID;
        private int mSkillCfgID;
        private UIShipSkill mUIShipSkill;
        /// <summary>
        /// Preview flag. Each ShowSkill resets it to false, so a newly shown skill starts with the
        /// player's real levels.
        /// </summary>
        private bool mShowMaxPreview;
        public bool ShowMaxPreview => mShowMaxPreview;

        public UIShipSkillInfo() { }

        /// <summary>
        /// Binds the widget to a node already inside a host prefab. Its children are found in
        /// OnAutoLoad when the widget loads.
        /// </summary>
        public UIShipSkillInfo(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            this.mGoUIShipSkill = mGo.FindByFullPath("ShipSkill/UIShipSkill");
            this.mGoMaxLevelPreviewBtn = mGo.FindByFullPath("MaxLevelPreviewBtn");
            this.mGoPreviewOff = mGo.FindByFullPath("MaxLevelPreviewBtn/PreviewSwitch/PreviewOff");
            this.mGoPreviewOn = mGo.FindByFullPath("MaxLevelPreviewBtn/PreviewSwitch/PreviewOn");
            this.mTextStarLevel = mGo.GetComponent<Text>("ShipSkill/info/information");
            this.mTextUpLevel = mGo.GetComponent<Text>("ShipSkill/info/information (1)");
            this.mTextDesc = mGo.GetComponent<Text>("ShipSkill/Base/Txt");
            this.mBtnExchangeSkill = mGo.FindByFullPath("ShipSkill/UIBtnCommon");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.mBtnExchangeSkill, OnBtnExchangeSkillTrigger, false);
            this.mBtnInfo = mGo.FindByFullPath("ShipSkill/btn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.mBtnInfo, OnBtnInfoTrigger, false);
            this.mBtnPreviewSwitch = mGo.FindByFullPath("MaxLevelPreviewBtn/PreviewSwitch");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.mBtnPreviewSwitch, OnBtnPreviewSwitchTrigger, false);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            this.mUIShipSkill = new UIShipSkill(this.mGoUIShipSkill);
        }

        protected override void OnHide()
        {
            base.OnHide();
            this.mUIShipSkill.Hide();
        }
        
        public void ShowSkill(int shipID, int skillCfgID, bool showExchange = false, bool showSwitch = false)
        {
            // Shows the widget first if it is inactive, so ShowSkill also works after a Hide.
            if (!IsActive)
            {
                Show();
            }
            this.mShipID = shipID;
            this.mSkillCfgID = skillCfgID;
            // Both buttons default to hidden. The hosts in this code pass only two arguments, so
            // those hosts show neither button.
            this.mBtnExchangeSkill.SetActive(showExchange);
            this.mGoMaxLevelPreviewBtn.SetActive(showSwitch);
            mShowMaxPreview = false;
            
            RefreshView();
        }

        private void RefreshView()
        {
            var shipMeta = G.Player.GetMeta<ShipMeta>();   
            // The star level is looked up by ship id; the strengthen level is looked up by skill
            // config id.
            var starLevel = shipMeta.GetShipAssemblySkillLevel(this.mShipID);
            var upLevel = shipMeta.GetShipAssemblySkillUpLevel(this.mSkillCfgID);
            if (mShowMaxPreview)
            {
                // In preview, the star level becomes the last id in CShipStarGiveLevel.AllIDs (0
                // via LastOrDefault if that list is empty), and the up level becomes the
                // configured strengthen maximum.
                starLevel = CShipStarGiveLevel.Instance.AllIDs.LastOrDefault();
                upLevel = CShipSkillStrengthenLevel.Instance.MaxLevel;
            }

            this.mTextStarLevel.text = LocalizationMgr.Format("Text_ShipSkill_Star_Level", starLevel);
            this.mTextUpLevel.text = LocalizationMgr.Format("Text_ShipSkill_Strengthen_Level", upLevel);
            this.mUIShipSkill.ShowName(this.mSkillCfgID);
            // The description level is the sum, raised to at least 1. For example, star 2 plus up
            // 3 gives level 5, and 0 plus 0 gives 1, so an unowned skill still shows level-1 text.
            var level = starLevel + upLevel;
            if (level <= 0)
            {
                level = 1;
            }

            // Combines the skill config id and the computed level into the id whose description is
            // displayed.
            var skillID = HeroUtils.GenHeroSkillID(this.mSkillCfgID, level);
            this.mTextDesc.text = UIHelper.GetHeroSkillDesc(skillID);
            RefreshPreviewSwitch();
        }

        private void RefreshPreviewSwitch()
        {
            // Exactly one of the two switch icons is active, matching the flag.
            mGoPreviewOn.SetActive(mShowMaxPreview);
            mGoPreviewOff.SetActive(!mShowMaxPreview);
        }
        
        #region 事件

        private void OnBtnExchangeSkillTrigger(GameObject go, PointerEventData data)
        {
            // Opens the exchange window for the ship and skill currently shown.
            WndMgr.Show<UIShipSkillExchange>(new UIShipSkillExchangeData
            {
                shipId = this.mShipID,
                skillCfgId = this.mSkillCfgID
            });
        }
        
        private void OnBtnPreviewSwitchTrigger(GameObject go, PointerEventData data)
        {
            mShowMaxPreview = !mShowMaxPreview;
            RefreshView();
            // Fired after the redraw, and carries the new flag value.
            EventMgr.I.FireEvent(TEventType.ChangeMaxPreview, mShowMaxPreview);
        }
        
        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            // Opens star tips for this ship, anchored on the info button's RectTransform.
            WndMgr.Show<UIShipAssemblyPartStarTips>(new UIShipAssemblyPartStarTipsData
            {
                rect = mBtnInfo.GetComponent<RectTransform>(),
                arr = ArrowDir.Top,
                shipId = mShipID,
            });
        }

        #endregion
    } // end class
} // end namespace
