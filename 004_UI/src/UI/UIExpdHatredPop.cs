/*
 * Shows a popup that ranks the players recorded in an activity's transport data, highest plundered
 * count first. OnShown reads the activity named by the window data, sorts player ids by their
 * count into mPlayerIds and sizes the loop scroll. ProvideData then hands each cell a player id
 * and a one-based rank. An empty result shows the null tip instead.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon.Const;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using UnityEngine.EventSystems;
using alteria;
using GameCommon;
using GameCommon.Const;

namespace UI
{ 
    public class UIExpdHatredPopData : UIData
    {
        public long activityId;
    }
    
    [Identifier(-716806894)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvExpdTransport/UIExpdHatredPop.prefab", "Window", UILabel.None)]
    public class UIExpdHatredPop : UIBase<UIExpdHatredPopData>
    {
        /// <summary>
        /// Player ids in display order; index i is shown with rank i + 1.
        /// </summary>
        private List<long> mPlayerIds = new List<long>();
        private long mActivityId;
        protected GameObject mGoUIHatredItem;
        protected GameObject mGoNullTip;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectContent;
        protected GameObject mBtnBtnClose;

        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIHatredItem>(mLoopVerticalScrollRectContent, mGoUIHatredItem, ProvideData,WidgetContainer);
        }

        private void OnAutoLoad()
        {
            mGoUIHatredItem = GameObject.FindByFullPath("Root/Content/Viewport/UIHatredItem");
            mGoNullTip = GameObject.FindByFullPath("Root/NullTip");
            mLoopVerticalScrollRectContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }

        protected override void OnShown()
        {
            base.OnShown();
            var data = G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.activityId);
            // With no data for the activity the method stops and leaves the list and tip as they
            // were.
            if (data == null)
                return;
            mActivityId = Data.activityId;
            // Creates empty transport data when it is missing, so the read below has an object to
            // read from.
            data.transportData ??= new ActivityTransportData();
            // Example: counts {A: 5, B: 9} give the order B, A, so B is rank 1.
            var playerInfo = data.transportData.plunderedNums.OrderByDescending(pair => pair.Value).Select(pair => pair.Key).ToList();
            mPlayerIds.Clear();
            mGoNullTip.SetActive(playerInfo.Count<=0);
            mPlayerIds.AddRange(playerInfo);
            // totalCount comes from the same list that ProvideData reads.
            mLoopVerticalScrollRectContent.totalCount = mPlayerIds.Count;
            mLoopVerticalScrollRectContent.RefreshCells();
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
            // Removes any event handlers owned by this window.
            EventMgr.I.UnregisterEvent(this);
        }
        
        
        private void ProvideData(UIHatredItem item, int index)
        {
            // An index outside the list leaves the cell unchanged.
            if (index < 0 || index >= mPlayerIds.Count)
                return;
            item.Refresh(mActivityId,mPlayerIds[index], index + 1);
        }

        #region OnTrigger
        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        #endregion
    }
}
