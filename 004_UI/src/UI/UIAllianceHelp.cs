/*
 * Shows the alliance help window: a daily silver-coin progress bar and a recycling vertical list
 * of help requests. OnLoad binds the prefab nodes and hooks ProviderData into the loop scroll.
 * OnShown only refreshes the coin counter; the list is rebuilt each time the
 * OnRefreshUnionHelpList event fires. That rebuild puts the player's own requests first, then
 * other members' requests, into mUnionHelpInfos and sets the scroll's cell count from it, and
 * ProviderData hands each visible cell the entry at its index. Help All calls
 * ReqSupportUnionHelp(true) and pops a tip for any non-success error code.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Cysharp.Threading.Tasks;
using alteria;
using Logic;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UI;
using GARBEZO;
using GARBEZO.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{ 
    [Identifier(1748268420), UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceHelp.prefab", nameof(UILayer.Window), UILabel.Normal)]
    public class UIAllianceHelp : UIBase
    {
        protected GameObject mGoTemplate;
        protected GameObject mGoContent2;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollView;
        protected Slider mSliderGetCountProgress;
        protected GARBEZOText mGARBEZOTextGetCount;
        protected GameObject mBtnClose;
        protected GameObject mBtnHelpAll;
        protected GameObject mBtnRuleInfo;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // OnAutoLoad must run first, because Create takes the scroll rect and template fields
            // it assigns; after that the scroll asks ProviderData to fill each cell by index.
            LoopScrollFactory.Create<UIAllianceHelpSlotItem>(mLoopVerticalScrollRectScrollView, mGoTemplate, ProviderData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Only the counter is refreshed here; the list keeps its previous contents until the
            // OnRefreshUnionHelpList event arrives.
            ShowTodayGetCount();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.OnRefreshUnionHelpList, OnRefreshUnionHelpList, this);
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Passes the same owner object used at registration, which covers the list refresh
            // handler.
            EventMgr.I.UnregisterEvent(this);
        }

        void ShowTodayGetCount()
        {
            var unionMeta = Logic.G.Player.GetMeta<UnionMeta>();
            var maxCount = CConstCfg.Instance.GuildHelpSilverCoinLimit;
            var curCount = unionMeta.DailyUnionHelpGetSilverCount;
            // Both numbers get thousands separators, so 1500 of 3000 shows as "1,500/3,000" and
            // the slider below sits at 0.5.
            mGARBEZOTextGetCount.text = UIHelper.ThreeDigitsCommaSeparated(curCount) + "/" + UIHelper.ThreeDigitsCommaSeparated(maxCount);
            mSliderGetCountProgress.value = (float)curCount / maxCount;
        }

        /// <summary>
        /// Backing store for the scroll cells: entry i is the data for cell i, so it must be
        /// rebuilt before totalCount is set.
        /// </summary>
        List<UnionHelpInfo> mUnionHelpInfos = new List<UnionHelpInfo>();
        void OnRefreshUnionHelpList()
        {
            ShowTodayGetCount();
            mUnionHelpInfos.Clear();
            var unionMeta = Logic.G.Player.GetMeta<UnionMeta>();
            foreach (var helpInfo in unionMeta.SelfReqUnionHelpInfos())
            {
                mUnionHelpInfos.Add(helpInfo);
            }
            // Counts only other players' requests that are not ActivityRevive; revive requests are
            // still listed but cannot make Help All appear. With two revive requests and one
            // other, cnt is 1 and the button shows; with only revive requests it stays hidden.
            int cnt = 0;
            foreach (var helpInfo in unionMeta.UnionOtherPlayerHelpInfos())
            {
                if (helpInfo.type != UnionHelpType.ActivityRevive)
                    cnt++;
                mUnionHelpInfos.Add(helpInfo);
            }
            mBtnHelpAll.SetActive(cnt>0);
            
            // totalCount is set from the rebuilt list before RefreshCells, so the scroll asks
            // ProviderData for exactly that many indices.
            mLoopVerticalScrollRectScrollView.totalCount = mUnionHelpInfos.Count;
            mLoopVerticalScrollRectScrollView.RefreshCells();

            // Content2 is shown only when there are neither own nor other players' requests.
            mGoContent2.SetActive(mUnionHelpInfos.Count==0);
        }

        private void ProviderData(UIAllianceHelpSlotItem unit, int index)
        {
            // An out-of-range index leaves the cell with its earlier binding instead of throwing.
            if (index<0 || index>=mUnionHelpInfos.Count)
            {
                return;
            }
            var helpInfo = mUnionHelpInfos[index];
            unit.BindData(helpInfo);
        }

        void OnBtnCloseTrigger(GameObject go, PointerEventData data) {
            CloseSelf();
        }
        
        void OnBtnRuleInfoTrigger(GameObject go, PointerEventData data) {
            UIHelper.ShowRuleTips(CConstCfg.Instance.GuildHelpIntrodution);
        }
        
        void OnBtnHelpAllTrigger(GameObject go, PointerEventData data) {
            // Nothing here changes the list on success; in this window it changes only through
            // OnRefreshUnionHelpList.
            ErrorCode err = G.Player.GetMeta<UnionMeta>().ReqSupportUnionHelp(true);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(err);
                return;
            }
        }

        /// <summary>
        /// Resolves nodes by path below the window root and wires the three click handlers, so
        /// these paths must match the prefab hierarchy.
        /// </summary>
        protected void OnAutoLoad() 
        {
            mGoTemplate = GameObject.FindByFullPath( "CentreOther/Animation/Content1/ScrollView/Viewport/Template");
            mGoContent2 = GameObject.FindByFullPath( "CentreOther/Animation/Content2");
            mLoopVerticalScrollRectScrollView = GameObject.GetComponent<LoopVerticalScrollRect>("CentreOther/Animation/Content1/ScrollView");
            mSliderGetCountProgress = GameObject.GetComponent<Slider>("CentreOther/Animation/GuildMedal/SliderProgress");
            mGARBEZOTextGetCount = GameObject.GetComponent<GARBEZOText>("CentreOther/Animation/GuildMedal/SliderProgress/txtCount");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/BtnHelpAll", OnBtnHelpAllTrigger, out mBtnHelpAll);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/BtnInfo", OnBtnRuleInfoTrigger, out mBtnRuleInfo);
        }
    }
}
