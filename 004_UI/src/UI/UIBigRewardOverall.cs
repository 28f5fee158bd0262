/*
 * Popup listing the server-wide best records of the tavern adventure activity in a recycling
 * vertical scroll list. On each show the caller's records are copied into mServerBestRecords. The
 * list count is set from that copy, and ProviderData binds the row for each index. Each
 * ItemDetails row asks UIHelper for the player's cached basic info. In the callback it writes a
 * localized line from the record type, the player's rank name and, for item records, the item name
 * and amount.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GARBEZO.UI;
using GARBEZO;
using GARBEZO.Localization;
using GameCommon.Cfg;
using static GameCommon.ErrCodeCommon;
using GameEvent;
using GameCommon.Endow;
using alteria;
using Logic;
using GameCommon;

namespace UI
{

    public class UIBigRewardOverallData : UIData
    {
        /// <summary>
        /// Starts as an empty list, so a caller that only adds records never hands a null list to
        /// the AddRange in OnShown.
        /// </summary>
        public List<ServerActivityTavernAdventureBestRecordItem> serverBestRecords = new List<ServerActivityTavernAdventureBestRecordItem>();
    }

    [Identifier(839012701)] // ctrl+c 鑷姩鐢熸垚
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIBigRewardOverall.prefab", nameof(UILayer.Window))]
    public partial class UIBigRewardOverall : UIBase<UIBigRewardOverallData>
    {
        #region private methods
        protected override void OnLoad()
        {
            OnAutoLoad(); // ctrl+c 鑷姩鐢熸垚
                          // 鍦ㄨ繖涔嬪悗锛屼綘鍙兘浼氱敤鍒扮殑
                          //  (AUGOLoad 鍙戠幇鏂扮殑鍚庯紝鐢熸垚鍦ㄨ繖閲?
            LoopScrollFactory.Create<ItemDetails>(mLoopVerticalScrollRectScrollRect, mGoDetails, ProviderData);
        }
        private void ProviderData(ItemDetails unit, int index)
        {
            // An out-of-range index leaves the row untouched.
            if (index < 0 || index >= mServerBestRecords.Count)
            {
                return;
            }
            unit.BindData(mServerBestRecords[index]);
        }
        protected override void OnShown()
        {
            base.OnShown();
            // Working copy: later changes to the caller's list do not reach the rows until the
            // next show.
            mServerBestRecords.Clear();
            mServerBestRecords.AddRange(base.Data.serverBestRecords);
            // The count is set before RefreshCells so the list binds exactly as many rows as there
            // are records.
            this.mLoopVerticalScrollRectScrollRect.totalCount = mServerBestRecords.Count;
            this.mLoopVerticalScrollRectScrollRect.RefreshCells();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }
        //娉ㄥ唽浜嬩欢
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        #region ui trigger
        void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            this.CloseSelf();
        }

        private List<ServerActivityTavernAdventureBestRecordItem> mServerBestRecords = new List<ServerActivityTavernAdventureBestRecordItem>();


        #endregion

        [UINodeDescribe(typeof(UIBigRewardOverall), "Root/Animation/ItemList/ScrollRect/Viewport/Content/details")]
        private partial class ItemDetails : UIWidget
        {
            GARBEZOText mGARBEZOTextTxtName;

            protected override void OnLoad()
            {
                this.OnAutoLoad(); // ctrl+c 鑷姩鐢熸垚
                                   // 鍦ㄨ繖涔嬪悗锛屼綘鍙兘浼氱敤鍒扮殑
                                   //  (AUGOLoad 鍙戠幇鏂扮殑鍚庯紝鐢熸垚鍦ㄨ繖閲?
            }
            public void BindData(ServerActivityTavernAdventureBestRecordItem serverBestRecord)
            {
                // The same text field goes to the helper and is overwritten in the callback with
                // the record-specific line.
                UIHelper.ShowPlayerBasicCacheInfo(serverBestRecord.playerId, mGARBEZOTextTxtName, null, null, null, "", true, (PlayerCacheInfoNew cache) =>
                {
                    // Group records show only the rank name, while every other record needs an
                    // item config.
                    if (serverBestRecord.type == alteria.ServerActivityTavernAdventureBestRecordType.Group)
                    {
                        mGARBEZOTextTxtName.text = LocalizationMgr.Format("Text_Actv_Tavern_Adventure_Marquee_Run2", cache.ShowRankName);
                        return;
                    }

                    var item = CItem.I(serverBestRecord.itemCfgId);
                    // With no item config, this callback leaves the text as it is.
                    if (item != null)
                    {
                        string itemName = LocalizationMgr.Get(item.Name);
                        mGARBEZOTextTxtName.text = LocalizationMgr.Format("Text_Actv_Tavern_Adventure_Marquee_Run", cache.ShowRankName, itemName, UIHelper.ThreeDigitsCommaSeparated(serverBestRecord.num));
                    }
                });
            }
        }
    }
}
