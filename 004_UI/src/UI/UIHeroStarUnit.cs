/*
 * Draws a hero's star rating as five star items, each showing a count of step pips.
 * UIHeroStarUnit.Refresh stores star, step and hero config ID, then asks its controller for five
 * children. The controller calls OnRefreshBar for each index, which works out that star's step
 * count and, when a hero config ID is given, attaches a red point to the star of the next upgrade.
 */
using GameCommon;
using GameCommon.Hero;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using Red;

namespace UI
{
    /// <summary>
    ///     需手动挂接脚本UIHeroStarUnitBehaviour
    /// </summary>
    public class UIHeroStarItem : UIWidget
    {
        private ChildGroupController mChildGroupCtrStep;
        private GARBEZOImage mImageStarGray;

        public UIHeroStarItem()
        {
        }

        public UIHeroStarItem(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mChildGroupCtrStep = GameObjectExtensions.GetComponent<ChildGroupController>(mGo, "StepRoot");
            mImageStarGray = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "StarGray");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(int step)
        {
            // The number of step pips under StepRoot equals the given value.
            mChildGroupCtrStep.RefreshChildCount(step);
        }
    }

    /// <summary>
    ///     需手动挂接脚本UIHeroStarUnitBehaviour
    /// </summary>
    public class UIHeroStarUnit : UIWidget
    {
        private GameObject mGoStar;
        private ChildGroupController mChildGroupCtrStar;
        private int mStar;
        private int mStep;
        private int mHeroCfgID;

        public UIHeroStarUnit()
        {
        }

        public UIHeroStarUnit(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoStar = GameObjectExtensions.FindByFullPath(mGo, "StarGroup/Star");
            mChildGroupCtrStar = GameObjectExtensions.GetComponent<ChildGroupController>(mGo, "StarGroup");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mChildGroupCtrStar.AddRefreshBarEvent<UIHeroStarItem>(OnRefreshBar);
        }

        public void Refresh(int star, int step, int heroCfgID = 0)
        {
            mStar = star;
            mStep = step;
            mHeroCfgID = heroCfgID;
            // Always five stars; star counts above 5 wrap into further rounds through the modulo
            // in OnRefreshBar.
            mChildGroupCtrStar.RefreshChildCount(5);
        }

        private void OnRefreshBar(int index, UIHeroStarItem model)
        {
            // For example, mStar 7 and step 2 give currentStar 2 and starNode 1: index 0 gets 12,
            // index 1 gets 8 and indexes 2 to 4 get 6. mStar 5 gives currentStar 5 and starNode 0,
            // which fills the fifth star instead of wrapping. mStar 0 gives 0 everywhere.
            var currentStar = mStar % 5;
            var starNode = mStar / 5;
            if (mStar > 0 && currentStar == 0)
            {
                currentStar = 5;
                starNode = starNode - 1;
            }
                

            var currValue = 0;
            if (index + 1 == currentStar)
            {
                currValue = mStep + (starNode * 6);//6台阶最大阶位
            }
            else if (index + 1 < currentStar)
            {
                currValue = 6 + (starNode * 6);
            }
            else
            {
                currValue = starNode * 6;
            }

            model.Refresh(currValue);

            if (mHeroCfgID > 0)
            {
                // 下一个星级可升级
                var upgradeRedType = RedPointType.None;
                // Only the star at the next upgrade's position among the five gets the HeroStar
                // type when not at max; for example, nextStar 7 marks index 1.
                var maxStar = HeroUtils.IsMaxStar(mStar, mStep);
                HeroUtils.NextStarLevelStep(mStar, mStep, out var nextStar, out var nextStep);
                if (!maxStar && index == (nextStar - 1) % 5)
                {
                    upgradeRedType = RedPointType.HeroStar;
                }
                // Every star gets a call, with None for those that are not the next upgrade.
                RedPointComponentHelper.AddRedPoint(model.GameObject, upgradeRedType, mHeroCfgID, redPointMode: RedPointMode.Star);
            }
        }
    }
}
