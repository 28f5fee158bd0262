/*
 * Shows an activity's day-by-day mail rewards: a header with title, description, time, background
 * and role effect, a daily gift widget, and a vertical list with one row per configured day. On
 * show it reads the activity instance ID and config ID and resolves the content ID from the
 * activity config. RefreshView then sizes the day list from that content's day list. The scroll
 * calls BindUnitData for each row, which maps the row index to a day key, checks the player's
 * activity data for whether that day is finished, and passes the day's mail config ID to DayInfo.
 * DayInfo's own horizontal scroll lists the mail's reward preview items.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvMail.prefab", "Window", UILabel.Activity)]
    [Identifier(0x2469ED5A)]
    public class UIActvMail : UIBase<UIActivityData>
    {
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentId;
        private IReadOnlyDictionary<int, int> mDayInfos;

        private DailyGift mDailyGift;
        private IReadOnlyList<int> mDayList;

        protected GameObject mGoTime;
        protected GameObject mGoDay;
        protected GameObject mGoDailyGift;
        protected GARBEZOImage mGARBEZOImageBG;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectContent;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Runs after OnAutoLoad because the scroll rect and the Day1 row template are both
            // resolved there.
            LoopScrollFactory.Create<DayInfo>(mLoopVerticalScrollRectContent, mGoDay, BindUnitData, WidgetContainer);
            mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            // Falls back to 0 when the activity config is missing, and the content lookups then
            // use 0 as their key.
            mContentId = CActvOnline.I(Data.CfgId)?.ContentID ?? 0;
            
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops the timing UIHelper keeps on the time label, which RefreshView passes to
            // SetActivityBaseInfo.
            UIHelper.StopTiming(mGARBEZOTextTime);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }
        
        private void BindUnitData(DayInfo unit, int index)
        {
            // Both tables are keyed by content ID; if either lacks it, the row is left untouched.
            if (!CActvMail.Instance.ContentDay2ID.TryGetValue(mContentId, out var day2IDList))
            {
                return;
            }

            if (!CActvMail.Instance.Content2DayList.TryGetValue(mContentId, out var dayList))
            {
                return;
            }
            
            // The row index picks a key from the content's ordered day list, with 0 past its end.
            // With Vals [11, 12, 13] and index 1 the key is 12, which is used both to find the
            // finished flag and to look up the mail config ID in ContentDay2ID.
            var index2Item = dayList.Vals.Count > index ? dayList.Vals[index] : 0;
            var receivedIndex = Logic.G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            bool received = false;
            if (receivedIndex.finishSubItems.TryGetValue(index2Item, out var subItem))
            {
                // A missing entry or a null sub-item both count as not received.
                received = subItem?.finished ?? false;
            }
            unit.initData(day2IDList.Vals.GetValueOrDefault(index2Item, 0), received);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered with this window as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshView()
        {
            mDailyGift.Show(mActivityId);
            
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG,
                null, null, mGoTime, null, mEffectDisplayRole);

            // Without a day list for the content, the row count keeps its previous value.
            if (!CActvMail.Instance.Content2DayList.TryGetValue(mContentId, out var dayList))
            {
                return;
            }
            
            mLoopVerticalScrollRectContent.totalCount = dayList.Vals.Count;
            mLoopVerticalScrollRectContent.RefreshCells();
        }

        private void OnAutoLoad()
        {
            mGoTime = GameObject.FindByFullPath("Root/Top/Time");
            mGoDay = GameObject.FindByFullPath("Root/Content/Viewport/Content/Day1");
            mGoDailyGift = GameObject.FindByFullPath("Root/Top/DailyGift");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/Role");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Top/txt_title");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Top/Time/txt");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Top/txt_desc");
            mLoopVerticalScrollRectContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/Viewport/Content");
        }

        [UINodeDescribe(typeof(UIActvMail), "Root/Content/Viewport/Content/Day1")]
        private class DayInfo : UIWidget
        {
            private IReadOnlyList<EndowItemData> mEndowItemDatas;
            private bool mReceived;
            private GameObject mGoUIItemTemplate;
            private GARBEZOText mGARBEZOTextTxt;
            private LoopHorizontalScrollRect mLoopHorizontalScrollRectReward;
            private ItemUnitView mItemUnitViewUIItemTemplate;
            private GARBEZOImage mGARBEZOImageImg;

            public DayInfo()
            {
            }

            public DayInfo(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoUIItemTemplate => mGoUIItemTemplate;

            public GARBEZOText GARBEZOTextTxt => mGARBEZOTextTxt;

            public LoopHorizontalScrollRect LoopHorizontalScrollRectReward => mLoopHorizontalScrollRectReward;

            public ItemUnitView ItemUnitViewUIItemTemplate => mItemUnitViewUIItemTemplate;

            public GARBEZOImage GARBEZOImageImg => mGARBEZOImageImg;

            protected override void OnLoad()
            {
                OnAutoLoad();
                LoopScrollFactory.Create<UIItemTemplate>(mLoopHorizontalScrollRectReward, mGoUIItemTemplate, ProvideItemData);
            }

            public void initData(int cfgId, bool received)
            {
                // Stored before the config check, so it changes even when the row's text and
                // rewards do not.
                mReceived = received;
                var cfg = CActvMail.I(cfgId);
                if(cfg == null)
                {
                    return;
                }

                var day = cfg.Day;

                // The heading is the localized login-count title formatted with the config's day
                // value.
                mGARBEZOTextTxt.text = LocalizationMgr.Format("Text_Actv_Login_Count_Title", day);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageImg, cfg.DayImg);
                // A missing mail template gives reward ID 0, which is still passed to the preview
                // lookup.
                int rewardId = CMailTemplate.I(cfg.Mail)?.RewardID ?? 0;
                mEndowItemDatas = EndowHelper.GetPreviewEndowItems(rewardId);
                // Clears the reward cells left by any earlier day bound to this reused row before
                // the new count is set and the cells are refreshed.
                mLoopHorizontalScrollRectReward.ClearCells();
                mLoopHorizontalScrollRectReward.totalCount = mEndowItemDatas.Count;
                mLoopHorizontalScrollRectReward.RefreshCells();
            }

            private void ProvideItemData(UIItemTemplate model, int index)
            {
                if (index >= mEndowItemDatas.Count || index < 0)
                {
                    return;
                }
            
                model.ItemUnitView.Refresh(mEndowItemDatas[index]);
                // Every reward in a day gets the same received mark, taken from that day's
                // finished flag.
                model.ItemUnitView.SetReceived(mReceived);
            }

            private void OnAutoLoad()
            {
                mGoUIItemTemplate = mGo.FindByFullPath("Reward/Viewport/Content/UIItemTemplate");
                mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("Txt");
                mLoopHorizontalScrollRectReward = mGo.GetComponent<LoopHorizontalScrollRect>("Reward");
                mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("Reward/Viewport/Content/UIItemTemplate");
                mGARBEZOImageImg = mGo.GetComponent<GARBEZOImage>("Img");
            }
        }
    }
}
