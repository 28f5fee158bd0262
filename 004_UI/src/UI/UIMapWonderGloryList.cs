/*
 * Shows a window that lists the occupation records of one wonder unit in a looping vertical scroll
 * list. OnShown takes the unit ID from Data, clears the local list, asks CityComp to pull the
 * records and draws the empty state straight away. The reply comes back as the
 * OnPullWonderOccupyRecords event; when its unit ID matches, the list is replaced and redrawn. The
 * scroll list fills each cell through ProvideData, which reads the records newest first. Each slot
 * item shows the leader's avatar, name, rank and time, and opens that player's info when the head
 * is clicked.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    [Identifier(716830303)]
    [UIDescribe("Assets/Res/UI/Prefab/Map/UIMapWonderGloryList.prefab", "Window", UILabel.Common)]
    public class UIMapWonderGloryList : UIBase<UIMapWonderGloryListData>
    {
        protected GameObject mGoUIPlayerTemplate;
        protected GameObject mGoTxtNone;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectPlayerList;
        protected GameObject mBtnBtnClose;

        /// <summary>
        /// This is the only data source for ProvideData. It is refilled from the event reply and
        /// cleared on every OnShown.
        /// </summary>
        List<WonderOccupyRecord> mRecords = new List<WonderOccupyRecord>();

        /// <summary>
        /// Holds the unit whose records were requested. Replies for any other unit are ignored.
        /// </summary>
        private long mUnitId;

        #region [ExtraUIBind]
        private void OnAutoLoad()
        {
            mGoUIPlayerTemplate = GameObject.FindByFullPath("Root/Animation/PlayerList/Viewport/UIPlayerTemplate");
            mGoTxtNone = GameObject.FindByFullPath("Root/Animation/Txt_None");
            mLoopVerticalScrollRectPlayerList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/PlayerList");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
        #endregion

        #region [DefineClass]

        /// <summary>
        /// One cell of the scroll list. It is built from the UIPlayerTemplate object and filled
        /// through BindData.
        /// </summary>
        class UIMapWonderGlorySlotItem : UIWidget
        {
            private GameObject mGoPlayerHead;
            private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtOrder;
            private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtName;
            private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTime;
            /// <summary>
            /// Holds the leader whose head click opens player info. It is set in BindData.
            /// </summary>
            private long mPlayerId;

            public UIMapWonderGlorySlotItem()
            {
            }

            public UIMapWonderGlorySlotItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoPlayerHead
            {
                get { return mGoPlayerHead; }
            }

            public GARBEZO.UI.GARBEZOText GARBEZOTextTxtOrder
            {
                get { return mGARBEZOTextTxtOrder; }
            }

            public GARBEZO.UI.GARBEZOText GARBEZOTextTxtName
            {
                get { return mGARBEZOTextTxtName; }
            }

            public GARBEZO.UI.GARBEZOText GARBEZOTextTxtTime
            {
                get { return mGARBEZOTextTxtTime; }
            }

            #region ExtraUIBind

            private void OnAutoLoad()
            {
                mGoPlayerHead = mGo.FindByFullPath("PlayerHead").gameObject;
                mGARBEZOTextTxtOrder = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_order");
                mGARBEZOTextTxtName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_name");
                mGARBEZOTextTxtTime = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_time");
            }

            #endregion ExtraUIBind

            UIPlayerAvatar mAvatar;

            protected override void OnLoad()
            {
                OnAutoLoad();
                // The avatar widget is created here on the PlayerHead object. RegisterEvent
                // dereferences mAvatar, so it depends on this having run first.
                mAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayerHead);
            }
            
            protected override void RegisterEvent()
            {
                mAvatar.OnClick += OnPlayerHeadClicked;
            }

            protected override void UnregisterEvent()
            {
                mAvatar.OnClick -= OnPlayerHeadClicked;
            }
            
            public void BindData(WonderOccupyRecord record, int index)
            {
                mPlayerId = record.leaderPlayerId;
                
                // The name label and the avatar are filled from the player's cached basic info,
                // looked up by the leader's ID.
                UIHelper.ShowPlayerBasicCacheInfo(record.leaderPlayerId, mGARBEZOTextTxtName, mAvatar);

                // The rank text shows the index plus one. ProvideData passes the reversed record
                // index, so the rank follows the record's position in the list and not the cell's
                // position.
                mGARBEZOTextTxtOrder.text = LocalizationMgr.Format("Text_Btn_Wonder_Glory_List_Order", index + 1);
                mGARBEZOTextTxtTime.text = LocalizationMgr.Format("Text_Btn_Wonder_Glory_List_Time", UIHelper.FormatTimestamp(record.timestamp));
            }

            private void OnPlayerHeadClicked()
            {
                UIHelper.ShowPlayerInfo(mPlayerId);
            }
        }
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Connects the scroll list to the template object and to ProvideData, which binds a
            // record to each cell the list shows.
            LoopScrollFactory.Create<UIMapWonderGlorySlotItem>(mLoopVerticalScrollRectPlayerList, mGoUIPlayerTemplate, ProvideData, null);
        }

        protected override void OnShown()
        {
            base.OnShown();

            mUnitId = Data.unitID;
            // Clearing the list before the request makes the first ShowGloryRecords draw zero rows
            // and the "none" text. This stops records from an earlier unit showing until the reply
            // arrives.
            mRecords.Clear();
            Logic.G.City.GetComponent<Map.CityComp>().ReqPullWonderOccupyRecords(mUnitId);

            ShowGloryRecords();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // The handler is registered with this window as its owner. UnregisterEvent then
            // removes it by owner alone.
            GameEvent.EventMgr.I.RegisterEvent<long, List<WonderOccupyRecord>>(GameEvent.TEventType.OnPullWonderOccupyRecords, OnPullWonderOccupyRecords, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void ShowGloryRecords()
        {
            int count = mRecords.Count;
            // Sets the row count, then RefreshCells redraws the visible cells, and those cells
            // call back into ProvideData.
            mLoopVerticalScrollRectPlayerList.totalCount = count;
            mLoopVerticalScrollRectPlayerList.RefreshCells();

            mGoTxtNone.SetActive(count == 0);
        }

        void ProvideData(UIMapWonderGlorySlotItem model, int index)
        {
            int count = mRecords.Count;
            // An index outside the list leaves the cell unbound and unchanged.
            if (index >= count || index < 0)
                return;

            // Maps cells to records in reverse. For example, with 5 records cell 0 gets record 4
            // (shown with rank 5) and cell 4 gets record 0 (rank 1).
            int idx = count -index -1;

            // 反序取数据
            model.BindData(mRecords[idx], idx);
        }

        private void OnPullWonderOccupyRecords(long unitId, List<WonderOccupyRecord> records)
        {
            // Drops replies meant for another unit, for example a reply that arrives late after
            // the window was opened for a different wonder.
            if (unitId != mUnitId)
            {
                return;
            }

            // The reply replaces the whole list instead of adding to it, so a repeated pull does
            // not produce duplicate rows.
            mRecords.Clear();
            mRecords.AddRange(records);

            ShowGloryRecords();
        }
        
        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
