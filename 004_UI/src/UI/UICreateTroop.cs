/*
 * Provides two widgets for the troop creation window. UICreateTroopUnit is a hero slot that shows
 * an empty slot, a hero card or a lock overlay, and reports clicks through OnClickAdd.
 * UICreateTroopOptionUnit is a preset button that shows either an icon or a text label, and
 * reports clicks through onClick. Both classes only display selection; the owner decides which
 * item is selected and calls SetSelected. Both look up their children in OnLoad, so every Refresh
 * call depends on OnLoad having run first.
 */
using System;
using GameCommon;
using GameCommon.Const;
using GameCommon.Hero;
using Logic;
using Network;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Toggle = UnityEngine.UI.Toggle;
using Utils;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using UnityEngine.EventSystems;

namespace UI
{
    [UINodeDescribe(typeof(UIMapCreateTroop), "Root/Top/Content/3")]
    public class UICreateTroopUnit : UIWidget
    {
        private GameObject mGoLockRoot;
        private GameObject mGoHeroRoot;
        private GameObject mGoEmptyRoot;
        private GameObject mGoUIHeroTemplate;
        private GameObject mGoSelectRoot;
        private GARBEZOText mTextLockLevel;
        private GameObject mBtnHeroRoot;
        private GameObject mBtnEmptyRoot;

        /// <summary>
        /// Raised by clicks on both the hero area and the empty area. The owner can tell them apart
        /// only by what it last passed to Refresh.
        /// </summary>
        public Action<UICreateTroopUnit> OnClickAdd;

        private UIHeroCardUnit mHeroStarUnit;

        public int Index { get; set; }
        public UICreateTroopUnit() { }
        public UICreateTroopUnit(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoLockRoot = mGo.FindByFullPath("LockRoot");
            mGoHeroRoot = mGo.FindByFullPath("HeroRoot");
            mGoEmptyRoot = mGo.FindByFullPath("EmptyRoot");
            mGoUIHeroTemplate = mGo.FindByFullPath("HeroRoot/UIHeroTemplate");
            mGoSelectRoot = mGo.FindByFullPath("SelectRoot");
            mTextLockLevel = mGo.GetComponent<GARBEZOText>("LockRoot/Txt");
            mBtnHeroRoot = mGo.FindByFullPath("HeroRoot");

            // The hero root and the empty root each get a click listener. Refresh keeps at most
            // one of them active, so a click comes from whichever state is showing.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnHeroRoot, OnBtnHeroRootTrigger);
            mBtnEmptyRoot = mGo.FindByFullPath("EmptyRoot");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnEmptyRoot, OnBtnEmptyRootTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            mHeroStarUnit = new UIHeroCardUnit(mGoUIHeroTemplate);
        }

        /**  Auto Generate End **/

        bool mIncludeTryOutHero;

        /// <summary>
        /// Shows the empty root or the hero card. A hero that is not owned is shown only when
        /// includeTryOutHero is true, and then at its maximum data. The recommend badge comes from
        /// the scene's skill recommendation or from any unlocked talent.
        /// </summary>
        public void Refresh(long heroID, HeroRecommendSceneType sceneType, bool includeTryOutHero = false, bool includeInInjured = true)
        {
            mIncludeTryOutHero = includeTryOutHero;

            // Both roots are hidden first, so each return path leaves exactly one visible. The
            // lock root is left to RefreshUnLock.
            mGoEmptyRoot.SetActive(false);
            mGoHeroRoot.SetActive(false);

            if (heroID == 0)
            {
                mGoEmptyRoot.SetActive(true);
                return;
            }

            Logic.HeroMeta heroMeta = Logic.G.Player.GetMeta<Logic.HeroMeta>();
            alteria.HeroData heroData = heroMeta.GetHeroWithID(heroID);
            if (heroData == null && !includeTryOutHero)
            {
                mGoEmptyRoot.SetActive(true);
                return;
            }

            //为空则是借来的武将，此时需要显示出最大等级的信息
            bool isBorrow = (heroData == null);

            // Runs only for heroes the player does not own; the long ID is narrowed to int for
            // this lookup.
            if(heroData == null)
                heroData = HeroUtils.GetMaxHeroData((int)heroID, includeTryOutHero);

            mGoHeroRoot.SetActive(true);

            bool heroRecommend = false;

            // In the Home scene the recommend check is skipped, so heroRecommend stays false
            // unless the hero has unlocked talents.
            if (sceneType != HeroRecommendSceneType.HeroRecommendSceneType_Home)
            {
                heroRecommend = heroMeta.IsContainRecommendSceneSkill(heroData.cfgID, (int)sceneType);
            }

            // Unlocked talents force the badge on in any scene; for example, Home with one
            // unlocked talent gives true.
            if (heroData.unlockTalentIDs.Count > 0)
            {
                heroRecommend = true;
            }

            //武将
            mHeroStarUnit.Refresh(heroData.cfgID, false, heroRecommend, false, isBorrow, false, !includeInInjured);
            mHeroStarUnit.ShowSKillByRecommendScene(heroData, (int)sceneType, false);
        }

        //如果 show == false，则level无效
        public void RefreshUnLock(int level, bool show)
        {
            // When show is false, only the lock root is hidden; the empty and hero roots keep
            // their current state.
            mGoLockRoot.SetActive(show);
            if (show)
            {
                // Hides the empty root so the add area is not shown under the lock. The hero root
                // is not touched here.
                mGoEmptyRoot.SetActive(false);
                // A positive level is formatted into the unlock text, for example level 5. A level
                // of 0 or below shows a fixed text instead.
                if (level > 0)
                {
                    mTextLockLevel.text = LocalizationMgr.Format("Text_Ship_Part_Locked", level);
                }
                else
                {
                    mTextLockLevel.text = "Text_Route_Not_Use";
                }
            }
        }

        public void SetSelected(bool selected)
        {
            mGoSelectRoot.SetActive(selected);
        }

        private void OnBtnHeroRootTrigger(GameObject arg0, PointerEventData arg1)
        {
            OnClickAdd?.Invoke(this);
        }

        private void OnBtnEmptyRootTrigger(GameObject arg0, PointerEventData arg1)
        {
            OnClickAdd?.Invoke(this);
        }
    }

    /// <summary>
    /// A preset option button in the troop creation window. It shows either an icon or a text label
    /// in both its normal and selected variants.
    /// </summary>
    [UINodeDescribe(typeof(UIMapCreateTroop), "Root/Animation/CreateRoot/Presets/Options/UICreateTroopOptionUnit")]
    public class UICreateTroopOptionUnit : UIWidget
    {
        private GameObject mGoSelect;
        private GameObject mGoLock;
        private GARBEZOImage mGARBEZOImageBg;
        private GARBEZOText mGARBEZOTextNormalTxt;
        private GARBEZOImage mGARBEZOImageNormalIcon;
        private GARBEZOImage mGARBEZOImageSelectIcon;
        private GARBEZOText mGARBEZOTextSelectTxt;

        public Action<UICreateTroopOptionUnit> onClick;

        /// <summary>
        /// Set only by Refresh(int, int); Refresh(string, string) leaves it unchanged.
        /// </summary>
        public int mTemplateID;
        public UICreateTroopOptionUnit() { }
        public UICreateTroopOptionUnit(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoSelect = mGo.FindByFullPath("Select");
            mGoLock = mGo.FindByFullPath("Lock");
            mGARBEZOImageBg = mGo.GetComponent<GARBEZOImage>("Normal");
            mGARBEZOTextNormalTxt = mGo.GetComponent<GARBEZOText>("Normal/Txt");
            mGARBEZOImageNormalIcon = mGo.GetComponent<GARBEZOImage>("Normal/Icon");
            mGARBEZOImageSelectIcon = mGo.GetComponent<GARBEZOImage>("Select/Icon");
            mGARBEZOTextSelectTxt = mGo.GetComponent<GARBEZOText>("Select/Txt");


            // The listener sits on the widget root, so a click anywhere on the option raises
            // onClick.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnUICreateTroopOptionUnitTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

        }

        /**  Auto Generate End **/

        public void Refresh(int templateID, int templateIconIndex)
        {
            this.mTemplateID = templateID;

            // The icon comes from templateIconIndex. The template ID's text is used as the label
            // only when that icon key is null or empty; for example, template 3 then shows "3".
            string iconDk = TroopConst.GetTroopTemplateIcon(templateIconIndex);
            Refresh(templateID.ToString(), iconDk);
        }

        public void Refresh(string name, string iconDkName)
        {
            // A null or empty icon key switches to text mode. The normal and selected variants are
            // always switched together, so the option looks the same whichever one is showing.
            if (string.IsNullOrEmpty(iconDkName))
            {
                mGARBEZOImageNormalIcon.gameObject.SetActive(false);
                mGARBEZOImageSelectIcon.gameObject.SetActive(false);
                mGARBEZOTextNormalTxt.gameObject.SetActive(true);
                mGARBEZOTextSelectTxt.gameObject.SetActive(true);

                mGARBEZOTextNormalTxt.text = name;
                mGARBEZOTextSelectTxt.text = name;
            }
            else
            {
                mGARBEZOImageNormalIcon.gameObject.SetActive(true);
                mGARBEZOImageSelectIcon.gameObject.SetActive(true);
                mGARBEZOTextNormalTxt.gameObject.SetActive(false);
                mGARBEZOTextSelectTxt.gameObject.SetActive(false);

                UIHelper.SetImageWithDisplayKey(mGARBEZOImageNormalIcon, iconDkName, false);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageSelectIcon, iconDkName, false);
            }
        }

        public void SetSelected(bool selected)
        {
            // Selection toggles only the Select child; this class does not change the Normal child
            // here.
            mGoSelect.SetActive(selected);
        }

        private void OnBtnUICreateTroopOptionUnitTrigger(GameObject go, PointerEventData data)
        {
            onClick?.Invoke(this);
        }
    }
}
