/*
 * Shows the purchase popup for a battle pass pack. It lists every pack reward across all levels
 * and, separately, the rewards already earned but not yet claimed, with a purchase button,
 * discount tag and title. Data.FromType picks between the plain battle pass, whose rewards come
 * from CBattlePassReward, and the score pass, where Data.rewardType selects the advance or super
 * pack and its reward column. RefreshView sets the purchase target and title, then one of two fill
 * methods builds merged item lists that the two child groups render through the bind callbacks.
 * The popup closes itself after a successful purchase or when the close button is clicked.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameCommon.Endow;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Opening parameters: activityId is the activity instance; FromType and rewardType are only
    /// read on the score pass path.
    /// </summary>
    public class UIActvBattlePassPopData : UIData
    {
        public long activityId;
        public UIActvBattlePassPopFromType FromType;
        public ActivityBattlePassScoreRewardType rewardType;
    }
    
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvBattlePassPop.prefab", "Window", UILabel.None)]
    public class UIActvBattlePassPop : UIBase<UIActvBattlePassPopData>
    {
        private UIBtnPurchase mUIBtnPurchase;
        /// <summary>
        /// Rebuilt on each refresh and indexed by the child group callbacks: one list holds all
        /// pack rewards, the other only those of finished levels whose pass reward is unclaimed.
        /// </summary>
        private List<EndowItemData> mAllItemDatas = new List<EndowItemData>();
        private List<EndowItemData> mNowItemDatas = new List<EndowItemData>();

        protected GameObject mGoUIBtnPurchase;
        protected GameObject mGoRewardAll;
        protected GameObject mGoRewardNow;
        protected GameObject mGoDiscount;
        protected GameObject mGoTitle;
        protected ChildGroupController mChildGroupAll;
        protected ChildGroupController mChildGroupNow;
        protected GARBEZOText mTextDiscount;
        protected GARBEZOText mTextTitle;
        protected GameObject mBtnClose;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            // Each child of the two reward groups binds to the item at the same index in its list.
            mChildGroupAll.AddRefreshBarEvent<UIItemTemplate>(BindAllItemData);
            mChildGroupNow.AddRefreshBarEvent<UIItemTemplate>(BindNowItemData);
        }

        /// <summary>
        /// Resolves fixed prefab paths under Animation and hooks the close button.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIBtnPurchase = GameObject.FindByFullPath("Animation/UIBtnPurchase");
            mGoRewardAll = GameObject.FindByFullPath("Animation/Reward/Viewport/Content/RewardAll");
            mGoRewardNow = GameObject.FindByFullPath("Animation/Reward/Viewport/Content/RewardNow");
            mGoDiscount = GameObject.FindByFullPath("Animation/Discount");
            mGoTitle = GameObject.FindByFullPath("Animation/Reward/Viewport/Content/Title");
            mChildGroupAll = GameObject.GetComponent<ChildGroupController>("Animation/Reward/Viewport/Content/RewardAll/Content");
            mChildGroupNow = GameObject.GetComponent<ChildGroupController>("Animation/Reward/Viewport/Content/RewardNow/Content");
            mTextDiscount = GameObject.GetComponent<GARBEZOText>("Animation/Discount/Txt");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Animation/Title");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Animation/btn_close", OnBtnCloseTrigger, out mBtnClose);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
            
            // Removing before adding keeps exactly one CloseSelf subscription however many times
            // the popup is shown.
            mUIBtnPurchase.OnBuySuccessEvent -= CloseSelf;
            mUIBtnPurchase.OnBuySuccessEvent += CloseSelf;
        }

        protected override void OnHidden()
        {
            // Detached on hide, pairing with the subscription made in OnShown.
            mUIBtnPurchase.OnBuySuccessEvent -= CloseSelf;
            mUIBtnPurchase.Hide();
            base.OnHidden();
        }

        /// <summary>
        /// Resets the discount, lists and super-pack title, then fills them through one of the two
        /// paths; the title lookup uses the same gift id as the purchase button.
        /// </summary>
        private void RefreshView()
        {
            mGoDiscount.SetActive(false);
            mAllItemDatas.Clear();
            mNowItemDatas.Clear();
            mGoTitle.SetActive(false);
            long activityId = Data.activityId;
            // Score pass: the gift id is looked up by reward type. When the result is zero or
            // less, an id is built from the activity id and reward type, and that id drives both
            // the purchase button and the title.
            if (Data.FromType == UIActvBattlePassPopFromType.BattlePassScore)
            {
                activityId = G.Player.GetMeta<ActivityMeta>().GetBattlePassScoreGiftIdByRewardType(Data.activityId, Data.rewardType);
                if (activityId <= 0)
                {
                    activityId = ActivityUtils.NewBattlePassScoreGiftID(Data.activityId, Data.rewardType);
                }
                mUIBtnPurchase.Show(activityId);
                RefreshViewBattlePassScore();
            }
            else
            {
                mUIBtnPurchase.Show(Data.activityId);
                RefreshViewBattlePass();
            }
             
            // On the plain path activityId is still Data.activityId; without a pack config the
            // title falls back to the fixed text below.
            int giftCfgId = G.Player.GetMeta<GiftMeta>().GetGiftCfgID(activityId);
            CPackCfg packCfg = CPack.I(giftCfgId);
            mTextTitle.text = packCfg?.Name ?? "Text_BattlePass_Pack_Title_Pop";
        }

        private void RefreshViewBattlePass()
        {
            CActvOnlineCfg actvOnlineCfg = CActvOnline.I(G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.activityId).cfgID);
            // contentID is 0 when the online config is missing, and CBattlePass.I(0) then decides
            // whether a config is found.
            int contentID = actvOnlineCfg == null ? 0 : actvOnlineCfg.ContentID;
            CBattlePassCfg battlePassCfg = CBattlePass.I(contentID);
            if (battlePassCfg != null)
            {
                CPackCfg packCfg = CPack.I(battlePassCfg.Pack);
                if (packCfg != null && !string.IsNullOrEmpty(packCfg.Tag))
                {
                    mGoDiscount.SetActive(true);
                    mTextDiscount.text = packCfg.Tag;
                }
            }
            
            List<UISubActivityData> uiSubActivityDatas = new List<UISubActivityData>();
            G.Player.GetMeta<ActivityMeta>().GetSubActivityData(Data.activityId, ref uiSubActivityDatas);
            // allRewardIds gets one pack reward id per level that has a reward config;
            // nowRewardIds gets only those of finished levels whose pass reward is unclaimed.
            List<int> allRewardIds = new List<int>();
            List<int> nowRewardIds = new List<int>();
            foreach (UISubActivityData uiSubActivityData in uiSubActivityDatas)
            {
                CBattlePassRewardCfg battlePassRewardCfg = CBattlePassReward.I(uiSubActivityData.SubActivityId);
                if (battlePassRewardCfg != null)
                {
                    allRewardIds.Add(battlePassRewardCfg.PackReward);
                    if (uiSubActivityData.Finished && !uiSubActivityData.BattlePassReceived)
                    {
                        nowRewardIds.Add(battlePassRewardCfg.PackReward);
                    }
                }
            }
            // The helper turns the reward ids into merged preview items. The child counts below
            // are set from the same lists so the groups match them.
            mAllItemDatas.AddRange(EndowHelper.GetPreviewEndowItemsAndMerge(allRewardIds, new List<int>(), true));
            mNowItemDatas.AddRange(EndowHelper.GetPreviewEndowItemsAndMerge(nowRewardIds, new List<int>(), true));
            
            mChildGroupAll.RefreshChildCount(mAllItemDatas.Count);
            mChildGroupNow.RefreshChildCount(mNowItemDatas.Count);

            // The earned-now section is hidden when nothing is waiting to be claimed.
            mGoRewardNow.SetActive(mNowItemDatas.Count > 0);
        }

        private void RefreshViewBattlePassScore()
        {
            CActvOnlineCfg actvOnlineCfg = CActvOnline.I(G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.activityId).cfgID);
            int contentID = actvOnlineCfg == null ? 0 : actvOnlineCfg.ContentID;

            // The Free type returns before anything is filled, leaving the lists empty and the
            // title hidden as RefreshView reset them.
            if (Data.rewardType == ActivityBattlePassScoreRewardType.Free)
            {
                return;
            }
            // The extra title row shows only for the super pack.
            mGoTitle.SetActive(Data.rewardType == ActivityBattlePassScoreRewardType.SuperPack);
            
            CBattlePassScoreCfg battlePassCfg = CBattlePassScore.I(contentID);
            if (battlePassCfg != null)
            {
                int packId = 0;
                // Pack ids are picked by tier. With two or more, index 0 is the advance pack and
                // index 1 the super pack. With one, only the super pack exists and an advance
                // request returns early. With none, packId stays 0.
                if (battlePassCfg.Pack.Count >= 2)
                {
                    packId = battlePassCfg.Pack[Data.rewardType == ActivityBattlePassScoreRewardType.AdvancePack ? 0 : 1];
                }
                else if (battlePassCfg.Pack.Count == 1)
                {
                    if (Data.rewardType == ActivityBattlePassScoreRewardType.AdvancePack)
                    {
                        return;
                    }
                    packId = battlePassCfg.Pack[0];
                }
                
                CPackCfg packCfg = CPack.I(packId);
                if (packCfg != null && !string.IsNullOrEmpty(packCfg.Tag))
                {
                    mGoDiscount.SetActive(true);
                    mTextDiscount.text = packCfg.Tag;
                }
            }
            
            List<UISubActivityData> uiSubActivityDatas = new List<UISubActivityData>();
            G.Player.GetMeta<ActivityMeta>().GetSubActivityData(Data.activityId, ref uiSubActivityDatas);
            List<int> allRewardIds = new List<int>();
            List<int> nowRewardIds = new List<int>();
            foreach (UISubActivityData uiSubActivityData in uiSubActivityDatas)
            {
                CBattlePassScoreRewardCfg battlePassRewardCfg = CBattlePassScoreReward.I(uiSubActivityData.SubActivityId);
                if (battlePassRewardCfg != null)
                {
                    // Any non-free type other than AdvancePack reads the super reward column, and
                    // the earned-now test uses BattlePassReceived for either tier.
                    int rewardId = Data.rewardType == ActivityBattlePassScoreRewardType.AdvancePack ? battlePassRewardCfg.AdvanceReward : battlePassRewardCfg.SuperReward;
                    allRewardIds.Add(rewardId);
                    if (uiSubActivityData.Finished && !uiSubActivityData.BattlePassReceived)
                    {
                        nowRewardIds.Add(rewardId);
                    }
                }
            }
            mAllItemDatas.AddRange(EndowHelper.GetPreviewEndowItemsAndMerge(allRewardIds, new List<int>(), true));
            mNowItemDatas.AddRange(EndowHelper.GetPreviewEndowItemsAndMerge(nowRewardIds, new List<int>(), true));
            
            mChildGroupAll.RefreshChildCount(mAllItemDatas.Count);
            mChildGroupNow.RefreshChildCount(mNowItemDatas.Count);

            mGoRewardNow.SetActive(mNowItemDatas.Count > 0);
        }

        private void BindAllItemData(int index, UIItemTemplate model)
        {
            // The child index maps straight into the merged list, whose size set the group's child
            // count.
            model.ItemUnitView.Refresh(mAllItemDatas[index]);
        }

        private void BindNowItemData(int index, UIItemTemplate model)
        {
            // Same mapping for the earned-now group and its list.
            model.ItemUnitView.Refresh(mNowItemDatas[index]);
        }
        
        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            // Closes without purchasing; OnHidden then detaches the purchase callback.
            CloseSelf();
        }
    }
}
