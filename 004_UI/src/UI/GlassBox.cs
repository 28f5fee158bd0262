/*
 * Shows one glass slot of a tavern adventure activity and asks for it to be opened on click.
 * BindData stores the activity id and slot index, looks up the activity's content id and draws the
 * given reward info. The refresh event later redraws the slot from the activity's current
 * rewardInfos list. The click listener is added once in OnLoad, while the event subscription
 * follows RegisterEvent and UnregisterEvent.
 */
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(uiPath= "Assets/Res/UI/Prefab/Activity/GlassBox.prefab")]
    public class GlassBox : UIWidget
    {
        /// <summary>
        /// Used both as the position in rewardInfos and as the slot argument of the open request.
        /// </summary>
        private int mIndex;
        private long mActivityId;
        private int mContentId;
        private GameObject mGoCommonGlass;
        private GameObject mGoSilverGlass;
        private GameObject mGoGoldGalss;
        private GameObject mGoRewardItem;
        private GameObject mGoFxUITechResearching;
        private ItemUnitView mItemUnitViewUIItemTemplate;
        protected override void OnLoad()
        {
            OnAutoLoad();
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnBtnClickTrigger);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long,int>(GameEvent.TEventType.OnRefreshActivityTavernAdventureGlass,OnRefreshActivityTavernAdventureGlass,this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        public void BindData(alteria.ActivityTavernAdventureRewardInfo rewardInfo, long activityId, int index)
        {
            mActivityId = activityId;
            mIndex = index;
            // The content id keys the tavern adventure config read in RefreshView.
            mContentId = G.Player.GetMeta<ActivityMeta>().GetContentId(activityId);
            RefreshView(rewardInfo);
        }

        public void RefreshView(alteria.ActivityTavernAdventureRewardInfo rewardInfo)
        {
            // At most one glass visual is active, the one matching the reward's type.
            mGoCommonGlass.SetActive(rewardInfo.type == alteria.ActivityTavernAdventureGlassType.Common);
            mGoSilverGlass.SetActive(rewardInfo.type == alteria.ActivityTavernAdventureGlassType.Silver);
            mGoGoldGalss.SetActive(rewardInfo.type == alteria.ActivityTavernAdventureGlassType.Gold);
            mGoRewardItem.SetActive(rewardInfo.endowItemData != null);
            if (rewardInfo.endowItemData != null)
            {
                // When the config is missing, the method returns before the item view is
                // refreshed, so the item keeps its previous contents.
                var cfg = CTavernAdventureMain.I(mContentId);
                if (cfg == null)
                {
                    return;
                }
                //永久奖励特效
                mGoFxUITechResearching.SetActive(rewardInfo.endowItemData.itemID == cfg.BigReward[0] && rewardInfo.endowItemData.num == cfg.BigReward[1]);
                mItemUnitViewUIItemTemplate.Refresh(rewardInfo.endowItemData);
            }
        }

        private void OnRefreshActivityTavernAdventureGlass(long activityId, int index)
        {
            // Index 0 refreshes every box of the activity; any other index refreshes only the box
            // with that mIndex.
            if (activityId != mActivityId || (index != 0 && index != mIndex))
            {
                return;
            }

            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            // Skips when the tavern data or list is missing or too short. Example: 3 entries and
            // mIndex 3 gives a count of 3, which is not above 3, so nothing is drawn.
            if ((activityData.tavernAdventureData?.rewardInfos?.Count ?? 0) <= mIndex)
            {
                return;
            }

            var rewardInfo = activityData.tavernAdventureData.rewardInfos[mIndex];
            RefreshView(rewardInfo);
        }

        private void OnBtnBtnClickTrigger(GameObject go, PointerEventData data)
        {
            // Sends the open request for this slot; a non-success code is shown as a tip.
            var ret = G.Player.GetMeta<ActivityMeta>().ReqActivityTavernAdventureOpenGlassReq(mActivityId,mIndex);
            if (ret != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
                return;
            }
        }

        public GlassBox()
        {
        }

        public GlassBox(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoCommonGlass = mGo.FindByFullPath("CommonGlass");
            mGoSilverGlass = mGo.FindByFullPath("SilverGlass");
            mGoGoldGalss = mGo.FindByFullPath("GoldGalss");
            mGoRewardItem = mGo.FindByFullPath("RewardItem");
            mGoFxUITechResearching = mGo.FindByFullPath("RewardItem/Fx_UITech_Researching");
            mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("RewardItem/UIItemTemplate");
        }
    }
}// namespace UI
