/*
 * Shows a chest's contents in a window with two tabs: a scrolling list of reward entries and a
 * page of drop chances. OnLoad resolves the prefab's child objects, registers the tab click
 * handler and sets up the looping scroll with ProvideRewardData as its cell provider. On each
 * show, RefreshUI selects the tab from Data.TabIdx and fills the header, the list size and the
 * chance rows. Both the chest config and the item config are looked up by the same Data.ChestID.
 */
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using TGS;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [Identifier(1128292650)]
    [UIDescribe("Assets/Res/UI/Prefab/Chest/UIChestContents.prefab", "Window", default(UILabel))]
    public class UIChestRewardInfo : UIBase<UIChestData>
    {
        /// <summary>
        /// Wraps one row under the chance list so its Name and Num text children can be set.
        /// </summary>
        private class ChestInfo : UIWidget
        {
            private GARBEZOText mTextName;

            private GARBEZOText mTextNum;

            public ChestInfo() { }

            public ChestInfo(GameObject go) { this.GameObject = go; }

            public GARBEZOText TextName
            {
                get => mTextName;
            }

            public GARBEZOText TextNum
            {
                get => mTextNum;
            }

            private void OnAutoLoad()
            {
                mTextName = mGo.GetComponent<GARBEZOText>("Name");
                mTextNum = mGo.GetComponent<GARBEZOText>("Num");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
        }

        #region auto

        protected GameObject mGoChances;

        protected GameObject mGoChancesPage;

        protected GameObject mGoShowPage;

        protected GameObject mGoChestRewardItemTemplate;

        protected GameObject mGo1;

        protected LoopVerticalScrollRect mLoopVerticalScrollRectShowPages;

        protected TabGroupController mTabs;

        protected GARBEZOImage mImageChestIcon;

        protected GARBEZOText mTextChestName;

        protected GameObject mBtnClose;

        /// <summary>
        /// Every path is fixed relative to the prefab root, so renaming or moving a node in the
        /// prefab must be matched here.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoChances = GameObject.FindByFullPath("Root/Animation/ChancesPage/Nums");
            mGoChancesPage = GameObject.FindByFullPath("Root/Animation/ChancesPage");
            mGoShowPage = GameObject.FindByFullPath("Root/Animation/ShowPages");
            mGoChestRewardItemTemplate = GameObject.FindByFullPath("Root/Animation/ShowPages/View/Content/ChestRewardItemTemplate");
            mGo1 = GameObject.FindByFullPath("Root/Animation/ChancesPage/Nums/1");
            mLoopVerticalScrollRectShowPages = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/ShowPages");
            mTabs = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs");
            mImageChestIcon = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Top/Icon");
            mTextChestName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Item_name/txt_name");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_close", OnBtnCloseTrigger, out mBtnClose);
        }
        #endregion auto

        protected override void OnLoad()
        {
            OnAutoLoad();

            mTabs.AddAnyButtonClickEvent(OnClickTab);

           LoopScrollFactory.Create<UIChestRewardItemTemplate>(mLoopVerticalScrollRectShowPages, mGoChestRewardItemTemplate, ProvideRewardData, this.WidgetContainer);

        }
        /// <summary>
        /// The scroll calls this for each cell it shows; idx stays below RewardShow.Count because
        /// RefreshUI sets totalCount to that count.
        /// </summary>
        private void ProvideRewardData(UIChestRewardItemTemplate item, int idx)
        {
            var cfg = CChest.I(Data.ChestID);
            item.BindData(cfg.RewardShow[idx]);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshUI();
        }

        private void RefreshUI()
        {
            mTabs.SwitchTab(Data.TabIdx, true);
           
            int chestId = Data.ChestID;
            var chestCfg = CChest.I(chestId);
            // The item config is read with the chest ID, so each chest also needs an item entry
            // for its icon and name.
            var itemCfg = CItem.I(chestId);
            UIHelper.SetImageWithDisplayKey(mImageChestIcon, itemCfg.DKIcon, false);
            mTextChestName.text = itemCfg.Name;
            // totalCount is set before RefreshCells so the rebuilt cells request only indices that
            // exist in RewardShow.
            mLoopVerticalScrollRectShowPages.totalCount = chestCfg.RewardShow.Count;
            mLoopVerticalScrollRectShowPages.RefreshCells();
            int i = 0;
            // Rows come from the children already in the Nums node; rows past ShowNames.Count are
            // hidden, and names beyond the row count are not shown. ShowNums is read with the same
            // index as ShowNames.
            foreach (Transform node in mGoChances.transform)
            {
                var go = node.gameObject;
                if (i >= chestCfg.ShowNames.Count)
                {
                    go.SetActive(false);
                    continue;
                }
                go.SetActive(true);
                var chestInfo = new ChestInfo(go);
                chestInfo.TextName.text = chestCfg.ShowNames[i];
                // ShowNums holds hundredths of a percent: 1250 becomes 12.5 and shows as "12.5%".
                // The float cast keeps the fraction that integer division would drop.
                float num = (float)chestCfg.ShowNums[i] / 100;
                chestInfo.TextNum.text = $"{num}%";
                i++;
            }

        }

        /// <summary>
        /// Index 0 shows the reward list and 1 shows the chances page; any other index leaves both
        /// pages as they are.
        /// </summary>
        private void OnClickTab(int idx)
        {
            if (idx == 0)
            {
                mGoShowPage.SetActive(true);
                mGoChancesPage.SetActive(false);
            }
            else if (idx == 1)
            {
                mGoShowPage.SetActive(false);
                mGoChancesPage.SetActive(true);
            }
        }

        private void OnBtnCloseTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            CloseSelf();
        }

        #region 暴露变量
        /// <summary>
        /// Callers can pass these as the tab index; they match the branches in OnClickTab.
        /// </summary>
        public const int TAB_BP_LIST = 0;    // 奖池

        public const int TAB_CHANCE = 1;    // 爆率

         #endregion

    }
}
