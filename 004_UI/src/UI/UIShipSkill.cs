/*
 * Renders one ship-assembly skill, identified by a skill config id, inside a reusable widget: its
 * name, icon, level, upgrade-piece progress and a synthesize hint. ShowName gives a name-and-icon
 * form. ShowInfo takes toggles for the level, the piece bar, the background, the synthesize hint,
 * the gray-out check and a red point. Both store the id and call RefreshView. RefreshView also
 * reruns when that skill is composed, or when any item listed as a ship-skill upgrade item changes
 * count. A click on the content forwards the stored id to onClick.
 */
using System;
using System.Linq;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(PrefabPath = "Assets/Res/UI/Prefab/Ship/ShipSkill/UIShipSkill.prefab")]
    public class UIShipSkill : UIWidget
    {
        #region  AutoAddCodeStart
        void OnAutoLoad()
        {
            mGoBottom = mGo.FindByFullPath("Bottom");
            mGoClickSynthesize = mGo.FindByFullPath("Content/Common/ClickSynthesize");
            mGoBg = mGo.FindByFullPath("Content/bg");
            mImageShipSkillIcon = mGo.GetComponent<GARBEZOImage>("Content/Common/Mask/Icon");
            mTextShipSkillName = mGo.GetComponent<GARBEZOText>("Content/Common/Txt");
            mTextShipSkillLevel = mGo.GetComponent<GARBEZOText>("Content/Common/Lv");
            mImageShipSkillBar = mGo.GetComponent<GARBEZOImage>("Bottom/PiecesBar/Bg/Bar");
            mTextShipSkillPieceNum = mGo.GetComponent<GARBEZOText>("Bottom/PiecesBar/Bg/Text");
            mImageShipSkillPieceIcon = mGo.GetComponent<GARBEZOImage>("Bottom/PiecesBar/Bg/Icon");
            mBtnContent = mGo.FindByFullPath("Content");
            UIHelper.AddListener(EventTriggerType.PointerDown, mBtnContent, OnBtnContentTrigger);
        }
        #endregion //AutoAddCodeEnd

        private GameObject mGoBottom;
        private GameObject mGoClickSynthesize;
        private GameObject mGoBg;

        private GARBEZOImage mImageShipSkillIcon;
        private GARBEZOText mTextShipSkillName;
        private GARBEZOText mTextShipSkillLevel;
        private GARBEZOImage mImageShipSkillBar;
        private GARBEZOText mTextShipSkillPieceNum;
        private GARBEZOImage mImageShipSkillPieceIcon;
        private GameObject mBtnContent;

        public Action<int> onClick;
        private int mSkillCfgID;
        private bool mNeedShowSynthesis;
        private bool mNeedCheckGray;  // 是否需要根据技能能否升级，对技能是否置灰

        /// <summary>
        /// The parameterless form leaves GameObject unset; the other binds the widget to an
        /// existing object.
        /// </summary>
        public UIShipSkill() { }

        public UIShipSkill(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void RegisterEvent()
        {
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.OnShipAssemblySkillComposed, OnShipAssemblySkillComposed, this);
            GameEvent.EventMgr.I.RegisterEvent<int, long, string>(GameEvent.TEventType.ResChanged, OnResChanged, this);
        }

        protected override void UnregisterEvent()
        {
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnShipAssemblySkillComposed(int skillCfgID)
        {
            if (mSkillCfgID == skillCfgID)
            {
                RefreshView();
            }
        }

        /// <summary>
        /// Ignores changes to resources that are not ship-skill upgrade items. A change to any
        /// upgrade item redraws this widget, even when it belongs to a different skill.
        /// </summary>
        private void OnResChanged(int resID, long count, string reason)
        {
            var cfgShipSkillIDs = GameCommon.Cfg.CShipSkill.Instance.UpItemIDs;
            if (cfgShipSkillIDs.Contains(resID))
            {
                RefreshView();
            }
        }

        /// <summary>
        /// Hides the piece bar, the level and the background. It keeps onClick, mNeedShowSynthesis
        /// and mNeedCheckGray from any earlier ShowInfo call on the same widget.
        /// </summary>
        public void ShowName(int skillCfgID)
        {
            if (!IsActive)
            {
                Show();
            }

            mSkillCfgID = skillCfgID;

            mGoBottom.SetActive(false);
            mTextShipSkillLevel.gameObject.SetActive(false);
            mGoBg.SetActive(false);

            RefreshView();
        }

        public void ShowInfo(int skillCfgID, Action<int> action = null, bool needShowSynthesis = false, bool showLevel = false
            , bool showPiece = false, bool showBg = false, bool needCheckGray = false, bool addRedPoint = false)
        {
            if (!IsActive)
            {
                Show();
            }

            mSkillCfgID = skillCfgID;
            // Replaced on every call, so passing no action clears a handler set by an earlier
            // ShowInfo.
            onClick = action;
            mNeedShowSynthesis = needShowSynthesis;

            mGoBottom.SetActive(showPiece);
            mTextShipSkillLevel.gameObject.SetActive(showLevel);
            mGoBg.SetActive(showBg);
            mNeedCheckGray = needCheckGray;

            if (addRedPoint)
            {
                global::RedPointComponentHelper.AddRedPoint(mGo, Red.RedPointType.ShipSkillUpgrade, mSkillCfgID, Red.RedPointMode.Point, true);
            }

            RefreshView();
        }

        private void RefreshView()
        {
            int currShipSkillLv = Logic.G.Player.GetMeta<Logic.ShipMeta>().GetShipAssemblySkillUpLevel(mSkillCfgID);
            mTextShipSkillLevel.text = LocalizationMgr.Format("Text_Player_Lv", currShipSkillLv);

            var cfgHeroSkillInfo = GameCommon.Cfg.CHeroSkillInfo.I(mSkillCfgID);
            if (cfgHeroSkillInfo != null)
            {
                mTextShipSkillName.text = cfgHeroSkillInfo.Name;
                UIHelper.SetImageWithDisplayKey(mImageShipSkillIcon, cfgHeroSkillInfo.DKIcon);
            }

            // The hint starts hidden, so it stays off when the skill or strengthen config is
            // missing.
            mGoClickSynthesize.SetActive(false);
            var cfgShipSkill = GameCommon.Cfg.CShipSkill.I(mSkillCfgID);
            if (cfgShipSkill != null)
            {
                var haveCount = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemNum(cfgShipSkill.UpItem, alteria.ItemQualityType.White);
                // Shows the cost of the next level, clamped to the max. For example, with MaxLevel
                // 10, a skill at level 10 gives nextUpLv 11, which is clamped to 10, so the bar
                // shows the level-10 cost rather than looking up a missing row.
                int nextUpLv = currShipSkillLv + 1;
                if (nextUpLv > GameCommon.Cfg.CShipSkillStrengthenLevel.Instance.MaxLevel)
                {
                    nextUpLv = GameCommon.Cfg.CShipSkillStrengthenLevel.Instance.MaxLevel;
                }
                var cfgStrengthenLv = GameCommon.Cfg.CShipSkillStrengthenLevel.I(nextUpLv);
                if (cfgStrengthenLv != null)
                {
                    mTextShipSkillPieceNum.text = UIHelper.ThreeDigitsCommaSeparated(haveCount) + "/" + UIHelper.ThreeDigitsCommaSeparated(cfgStrengthenLv.ItemNum);
                    // The ratio is computed in float, so 30 of 50 pieces gives 0.6. Unity's
                    // Image.fillAmount clamps to 0 through 1, so 80 of 50 shows a full bar.
                    mImageShipSkillBar.fillAmount = (float)haveCount / (float)cfgStrengthenLv.ItemNum;
                    // The synthesize hint appears only when enabled by ShowInfo, the skill is
                    // still at level 0, and the owned pieces are at least the required count.
                    mGoClickSynthesize.SetActive(mNeedShowSynthesis && currShipSkillLv == 0 && !(haveCount < cfgStrengthenLv.ItemNum));
                }

                var cfgItem = GameCommon.Cfg.CItem.I(cfgShipSkill.UpItem);
                if (cfgItem != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageShipSkillPieceIcon, cfgItem.DKIcon);
                }
            }

            if (mNeedCheckGray)
            {
                // With the gray check on, the widget takes input only if it can be synthesized now
                // or is already above level 0. Otherwise it is always enabled.
                UIHelper.SetEventEnabled(GameObject, mGoClickSynthesize.activeSelf || currShipSkillLv > 0);
            }
            else
            {
                UIHelper.SetEventEnabled(GameObject, true);
            }
        }

        private void OnBtnContentTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            onClick?.Invoke(mSkillCfgID);
        }
    }
}
