/*
 * Shows one alliance row in a wonder ranking list: its rank, its score and its name. OnLoad
 * resolves the child objects once by path, and BindData stores a RankSlotItemData and redraws the
 * row, so OnLoad must run before BindData. If the data already carries a name, that name is shown.
 * If not, the name is fetched by the alliance id, and the callback stores it back into the same
 * data object.
 */
using alteria;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;


namespace UI
{
    public class UIMainWonderRankUnionSlotItem : UIWidget
    {

        /// <summary>
        /// The three rank objects and the order text are all handed to UIHelper.ShowRank with the
        /// bound rank.
        /// </summary>
        private GameObject mGoRank1;
        private GameObject mGoRank2;
        private GameObject mGoRank3;
        private GameObject mGoTxtOrder;

        private GARBEZO.UI.GARBEZOText mGARBEZOTextName;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextScore;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextOrder;

        //数据
        private RankSlotItemData mData;
        #region 构造函数

        public UIMainWonderRankUnionSlotItem()
        {
        }

        public UIMainWonderRankUnionSlotItem(GameObject go)
        {
            GameObject = go;
        }

        #endregion

        private void OnAutoLoad()
        {
            {
                mGoRank1 = mGo.FindByFullPath("Bg/Rank1");
            }
            {
                mGoRank2 = mGo.FindByFullPath("Bg/Rank2");
            }
            {
                mGoRank3 = mGo.FindByFullPath("Bg/Rank3");
            }
            {
                // The same txt_order child is used two ways: this object is switched on here, and
                // its text component goes to ShowRank.
                mGoTxtOrder = mGo.FindByFullPath("txt_order");
            }
            {
                mGARBEZOTextName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_name");
            }
            {
                mGARBEZOTextScore = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_Score");
            }
            {
                mGARBEZOTextOrder = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_order");
            }
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }


        //数据赋值
        public void BindData(RankSlotItemData data)
        {
            mData = data;
            RefreshView();
        }

        //刷新界面
        private void RefreshView()
        {
            // The name and its pending lookup are cleared first because rows are reused; without
            // this a recycled row would show, and cache, the previous alliance's name.
            mGARBEZOTextName.text = "";
            mGARBEZOTextName.AsyncReqId = 0;
            // The order text is switched back on at every refresh, before ShowRank, so a reused
            // row starts visible whatever an earlier bind left.
            mGoTxtOrder.SetActive(true);
            UIHelper.ShowRank(mData.rank, mGoRank1, mGoRank2, mGoRank3, mGARBEZOTextOrder);
            mGARBEZOTextScore.text = mData.score.ToString();
            // A null or empty ShowName takes the lookup branch.
            if (!string.IsNullOrEmpty(mData.ShowName))
                ShowNameInfo();
            else
                UIHelper.ShowUnionBasicCacheInfo(mData.id, mGARBEZOTextName,null,null,"",(uniCacheInfo =>
                {
                    // The name is written back into the bound data, so a later bind of the same
                    // object takes the ShowName branch and skips the lookup.
                    mData.ShowName = uniCacheInfo.name;
                    return;
                }));
        }

        private void ShowNameInfo()
        {
            mGARBEZOTextName.text = mData.ShowName;
        }
    }
}
