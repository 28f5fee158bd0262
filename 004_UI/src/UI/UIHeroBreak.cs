/*
 * Shows what a hero gained from its latest break: the new level cap in the description and a
 * scrolling list of affix changes. On show, Refresh compares a clone of the hero one break level
 * lower against the hero itself, fills mAffixImproveDatas and sizes the list. The list then calls
 * ProvideData for each cell, which passes each entry to a UIHeroAttributeUpItem. The collect
 * button only closes the window.
 */
using System.Collections.Generic;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    [UIDescribeAttribute("Assets/Res/UI/Prefab/Role/UIHeroBreak.prefab", nameof(UILayer.Window), UILabel.AudioDuck), Identifier(1703316092)]
    public class UIHeroBreak : UIBase<UIHeroBreakData>
    {
        protected UnityEngine.GameObject mGoUIHeroAttributeUpItem;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtDesc;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopScrollRect;
        protected UnityEngine.GameObject mBtnCollect;
        private void OnAutoLoad()
        {
            mGoUIHeroAttributeUpItem = GameObject.FindByFullPath("Root/CollectContent/UIHeroAttributeUpItem");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/CollectContent/Title/Txt _desc");
            mLoopScrollRect = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/CollectContent/ItemScroll");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/CollectContent/CollectBtn", OnBtnCollectTrigger, out mBtnCollect);
        }        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // OnAutoLoad must run first so that the list and the template node exist; cells are
            // built from the UIHeroAttributeUpItem template.
            LoopScrollFactory.Create<UIHeroAttributeUpItem>(mLoopScrollRect, mGoUIHeroAttributeUpItem, ProvideData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            Refresh();
        }

        private void Refresh()
        {
            var heroData = Data.heroData;
            // The level cap comes from the hero's config ID and current break level.
            var uplimit = GameCommon.Hero.HeroUtils.GetHeroLevelUpperLimit(heroData.cfgID, heroData.breakLevel);
            mGARBEZOTextTxtDesc.text = GARBEZO.Localization.LocalizationMgr.Format("Text_LevelUp_Desc", uplimit);

            // The same list object is reused, so clearing it first keeps entries from an earlier
            // showing out.
            mAffixImproveDatas.Clear();
            // Cloning keeps the lowered breakLevel off the shown hero's data. For example,
            // breakLevel 3 compares the hero at 2 against 3, and the helper fills the list through
            // ref.
            var heroDataPrev = heroData.Clone();
            heroDataPrev.breakLevel = heroData.breakLevel - 1;
            UIHelper.GetHeroImprovedAffixes(heroDataPrev, heroData, ref mAffixImproveDatas);

            // The count is set after the list is filled so that ProvideData indexes stay inside
            // it.
            mLoopScrollRect.totalCount = mAffixImproveDatas.Count;
            mLoopScrollRect.RefreshCells();
        }

        private List<AffixImproveData> mAffixImproveDatas = new List<AffixImproveData>();

        private void ProvideData(UIHeroAttributeUpItem item, int index)
        {
            var affixImproveData = mAffixImproveDatas[index];
            item.Show(affixImproveData);
        }

        private void OnBtnCollectTrigger(GameObject go, PointerEventData data)
        {            
            CloseSelf();
        }

        /// <summary>
        /// Binds an AffixImproveData to the title, icon and value texts like
        /// UIHeroAttributeUpItem's affix overload, but without toggling the icon.
        /// </summary>
        class AttributeItem : UIWidget
        {
            public GARBEZO.UI.GARBEZOText mTextTitle;
            public GARBEZO.UI.GARBEZOImage mImageIcon;
            public GARBEZO.UI.GARBEZOText mTextValueBefore;
            public GARBEZO.UI.GARBEZOText mTextValueAfter;

            // Constructors
            public AttributeItem() { }
            public AttributeItem(GameObject go)
            {
                GameObject = go;
            }
            
            private void OnAutoLoad()
            {
                mTextTitle = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("title");
                mImageIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("FuncIcon");
                mTextValueBefore = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("FuncValueBefore");
                mTextValueAfter = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("FuncValueAfter");
            }
            
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void BindData(AffixImproveData data)
            {
                UIHelper.SetImageWithDisplayKey(mImageIcon, UIHelper.GetNumericIconDisplayKey(data.attrId));
                mTextTitle.text = UIHelper.GetAffixName(data.affixId);
                mTextValueBefore.text = UIHelper.GetAffixShowVal(data.affixId, data.fromValue);
                mTextValueAfter.text = UIHelper.GetAffixShowVal(data.affixId, data.toValue);
            }
        }
    }
}
