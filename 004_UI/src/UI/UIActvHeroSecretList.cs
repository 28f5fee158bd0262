/*
 * Shows a scrollable list of heroes for a hero secret activity and hands the tapped hero back to
 * whoever opened the window. When the window is shown, it resolves the activity's content config
 * and collects the main hero of each entry in the config's order list, stopping at the current
 * entry. That list sets the scroll view's cell count, and BindHeroData binds each cell from it by
 * index. Each cell's button calls SelectHero, which passes the hero id to the caller's
 * selectAction and then closes the window.
 */
using GameCommon.Cfg;
using GameCommon;
using System.Collections.Generic;
using Logic;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-67432725)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvHeroSecretList.prefab", nameof(UILayer.Window))]
    public partial class UIActvHeroSecretList : UIBase<UIActvHeroSecretListData>
    {
        #region Member

        private long mActivityId;
        private int  mActivityCfgId;
        private int  mContentID;

        #endregion

        #region UI

        /// <summary>
        /// Hero config ids in display order, rebuilt on every show; scroll cell index i shows
        /// mHeroList[i].
        /// </summary>
        private List<int> mHeroList = new List<int>();
        protected override void OnLoad()
        {
            OnAutoLoad();

            // BindHeroData is passed as the binding callback, so every cell reads its hero from
            // mHeroList by index.
            LoopScrollFactory.Create<HeroUnit>(mLoopVerticalScrollRectLoopVer, mGoHeroUnit, BindHeroData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityCfgId = Data.cfgId;
            // The activity config only points to a content id; the hero secret config is looked up
            // from that content id.
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;
            var cfg = CHeroSecretActv.I(mContentID);
            if (cfg == null)
            {
                // A missing config returns before the list or the scroll count is touched.
                return;
            }
            mHeroList.Clear();
            // Entries up to and including the current config are added, so later entries stay
            // hidden. For example, with an OrderList of [3, 5, 8, 9] and cfg.ID 8, the list gets
            // the MainHero of 3, 5 and 8, so it has 3 cells. If cfg.ID is absent, every entry is
            // added.
            foreach (int heroSecretActvId in CHeroSecretActv.Instance.OrderList)
            {
                mHeroList.Add(CHeroSecretActv.I(heroSecretActvId).MainHero);
                if (heroSecretActvId == cfg.ID)
                {
                    break;
                }
            }

            // The count is set before RefreshCells so the scroll view rebinds exactly
            // mHeroList.Count cells.
            mLoopVerticalScrollRectLoopVer.totalCount = mHeroList.Count;
            mLoopVerticalScrollRectLoopVer.RefreshCells();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        private void SelectHero(int heroCfgId)
        {
            // The callback is optional; the window closes whether or not a caller supplied one.
            Data.selectAction?.Invoke(heroCfgId);
            CloseSelf();
        }
        
        private void BindHeroData(HeroUnit hero, int index)
        {
            // Guards against cell indexes outside the current list, for example from cells the
            // scroll view asks for after the list has shrunk.
            if (index < 0 || index >= mHeroList.Count)
            {
                return;
            }
            hero.BindData(mHeroList[index], SelectHero);
        }
        
        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }

    public partial class UIActvHeroSecretList
    {
        protected GameObject mGoHeroUnit;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectLoopVer;
        protected GameObject mBtnBtnClose;

        private void OnAutoLoad()
        {
            mGoHeroUnit = this.GameObject.FindByFullPath("Root/Content/LoopVer/Viewpoint/Content/HeroUnit");
            mLoopVerticalScrollRectLoopVer = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/LoopVer");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Content/Bottom/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
    }
}
