/*
 * Draws one soldier-type group of hero cards: a title from the type's name and one UIHeroCardUnit
 * for each hero config ID. BindData copies both ID lists, so later edits to the caller's lists do
 * not change this group. A group with no heroes hides its own object.
 */
using System.Collections.Generic;
using GameCommon.Const;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UIHeroGroupItem : UIWidget
    {
        private GARBEZOText mTextTitle;

        private ChildGroupController mChildGroupContent;

        private int mHeroSoldierType;
        /// <summary>
        /// mHeroCfgIDs holds the cards drawn here; mAllHeroCfgIDs is handed unchanged to every
        /// card.
        /// </summary>
        private readonly List<int> mHeroCfgIDs = new List<int>();
        private readonly List<int> mAllHeroCfgIDs = new List<int>();
        
        public UIHeroGroupItem()
        {
        }

        public UIHeroGroupItem(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mTextTitle = mGo.GetComponent<GARBEZOText>("Title/Title");
            mChildGroupContent = mGo.GetComponent<ChildGroupController>("Content");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mChildGroupContent.AddRefreshBarEvent<UIHeroCardUnit>(BindUnitData);
        }

        public void BindData(int heroSoldierType, List<int> heroCfgIDs, List<int> allHeroCfgIDs)
        {
            Show();
            mHeroSoldierType = heroSoldierType;
            mHeroCfgIDs.Clear();
            mHeroCfgIDs.AddRange(heroCfgIDs);
            mAllHeroCfgIDs.Clear();
            mAllHeroCfgIDs.AddRange(allHeroCfgIDs);
            RefreshView();
        }

        private void RefreshView()
        {
            // An empty list hides the group even though BindData just called Show.
            mGo.SetActive(mHeroCfgIDs.Count > 0);
            mTextTitle.text = HeroConst.GetHeroSoldierTypeName(mHeroSoldierType);
            // Setting the child count makes the controller call BindUnitData once per index, 0 up
            // to Count − 1.
            mChildGroupContent.RefreshChildCount(mHeroCfgIDs.Count);
        }
        private void BindUnitData(int index, UIHeroCardUnit model)
        {
            model.Show(mHeroCfgIDs[index], true, mAllHeroCfgIDs);
        }
    }
}
