/*
 * Draws a square portrait for a hero or a monster, with head image, frame, level, power, stars,
 * name and a soldier-type corner icon. OnLoad caches the prefab's original frame sprite and
 * creates the star sub-widget. RefreshHero draws a hero, with flags for each optional part, or an
 * empty slot when heroCfgID is 0 or less. RefreshMonster reuses the same layout but shows only the
 * head image. Clicks on Root are forwarded through onClickUnit.
 */
using System;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    /// <summary>
    ///     需手动挂接脚本UIHeroSquareUnitBehaviour
    /// </summary>
    [UINodeDescribe(FilePath = "Assets/Res/UI/Prefab/Map/HeroSquareTemplate.prefab")]
    public class UIHeroSquareUnit : UIWidget
    {
        private GameObject mGoFrame;
        private GameObject mGoPower;
        private GameObject mGoLevel;
        private GameObject mGoUIHeroStarUnit;
        private GameObject mGoCorner;
        private GARBEZOImage mGARBEZOImageFrame;
        private GARBEZOImage mGARBEZOImageImgHead;
        private GARBEZOText mGARBEZOTextTxtPower;
        private GARBEZOText mTextLevelTxt;
        private GARBEZOText mTextName;
        private GARBEZOImage mGARBEZOImageCornerIcon;
        private GameObject mBtnRoot;
        /// <summary>
        /// Captured from the prefab in OnLoad so RefreshHero can restore the frame on every redraw.
        /// </summary>
        private Sprite DefaultSprite;
        private UIHeroStarUnit UIHeroStarUnit;

        public UIHeroSquareUnit()
        {
        }

        public UIHeroSquareUnit(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoFrame = GameObjectExtensions.FindByFullPath(mGo, "Root/Frame");
            mGoPower = GameObjectExtensions.FindByFullPath(mGo, "Root/Power");
            mGoLevel = GameObjectExtensions.FindByFullPath(mGo, "Root/level");
            mGoUIHeroStarUnit = GameObjectExtensions.FindByFullPath(mGo, "Root/UIHeroStarUnit");
            mGoCorner = GameObjectExtensions.FindByFullPath(mGo, "Root/Corner");
            mGARBEZOImageFrame = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Root/Frame");
            mGARBEZOImageImgHead = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Root/Frame/mask/Img_head");
            mGARBEZOTextTxtPower = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Root/Power/txt_power");
            mTextLevelTxt = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Root/level/txt");
            mTextName = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Root/name");
            mGARBEZOImageCornerIcon = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Root/Corner/CornerIcon");
            mBtnRoot = GameObjectExtensions.FindByFullPath(mGo, "Root");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            DefaultSprite = mGARBEZOImageFrame.sprite;

            // Built directly on the star child object rather than through WidgetContainer.
            UIHeroStarUnit = new UIHeroStarUnit(mGoUIHeroStarUnit);
        }

        /// <summary>
        /// Every parameter is optional; a call with no arguments draws the empty slot.
        /// </summary>
        public void RefreshHero(int heroCfgID = 0, int level = 0, int star = 0, int step = 0, bool showName = false,
                                bool showStart = true, bool showLevel = true, bool showCornerIcon = false, int dressID = 0,long power = 0, int soldierType = 0)
        {
            Show();

            // Name visibility follows showName in both branches, even when the text is cleared.
            mTextName.gameObject.SetActive(showName);
            if (heroCfgID > 0)
            {
                var heroCfg = CHero.I(heroCfgID);

                mGoUIHeroStarUnit.SetActive(showStart);
                mGoLevel.SetActive(showLevel);

                // A positive dressID decides the head image; with dressID 0, the hero config's
                // HeroGroup is used instead.
                UIHelper.SetHeroSkinBasicInfo(dressID > 0 ? dressID : heroCfg.HeroGroup, null, false, mGARBEZOImageImgHead, null, null, false, null, null);
                mTextLevelTxt.text = level.ToString();
                mGARBEZOImageFrame.sprite = DefaultSprite;
                // The text is only rewritten for positive power; otherwise the Power node is
                // hidden below, so stale text stays out of view.
                if (power > 0)
                {
                    mGARBEZOTextTxtPower.text = UIHelper.ExchangeValue(power);
                }

                mGoPower.SetActive(power > 0);

                UIHelper.SetHeroBasicInfo(heroCfgID, this.mTextName);
                UIHeroStarUnit.Refresh(star, step);

                // soldierType of 0 or less falls back to the hero config's Soldier value.
                soldierType = soldierType > 0 ? soldierType : heroCfg.Soldier;
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageCornerIcon, UIHelper.GetSoldierTypeDk(soldierType));
                // The icon is set even when the corner is hidden, so only visibility depends on
                // showCornerIcon.
                mGoCorner.SetActive(showCornerIcon);
            }
            else
            {
                // The empty slot hides level, power, stars and corner, clears the name and shows a
                // fixed head image key.
                mGoLevel.SetActive(false);
                mGoPower.SetActive(false);
                mGoUIHeroStarUnit.SetActive(false);
                mGoCorner.SetActive(false);
                mTextName.text = string.Empty;
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageImgHead, "DK_Img_C_H_0");
            }
        }

        private void OnBtnRootTrigger(GameObject arg0, PointerEventData arg1)
        {
            onClickUnit?.Invoke(this);
        }

        public Action<UIHeroSquareUnit> onClickUnit;

        // 怪物没有星级，技能，沿用Hero组件
        public void RefreshMonster(int monsterCfgID)
        {
            Show();
            // Stars are hidden through the widget's Hide, while level, power and corner are hidden
            // by their objects.
            UIHeroStarUnit.Hide();
            mGoLevel.SetActive(false);
            mGoPower.SetActive(false);
            mTextName.text = string.Empty;
            mGoCorner.SetActive(false);

            var monsterCfg = CUnitConfigMonster.I(monsterCfgID);
            // Only the head image comes from the monster config.
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageImgHead, monsterCfg.DKHead);
        }
    }
}
