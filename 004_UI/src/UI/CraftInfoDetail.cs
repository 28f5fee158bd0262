/*
 * Shows the detail panel for one manufacture blueprint: the item description, the materials it
 * needs, the building levels it requires, the craft time, and craft and share buttons. Show stores
 * the ManufactureInfoData and rebuilds the view through RefreshView. RefreshView fills two lists
 * that the ChildGroupController callbacks BindResData and BindBuildingData then read by row index.
 * OnLoad must run first, so that OnAutoLoad resolves the child nodes before the refresh callbacks
 * are attached. Clicking craft asks ManufactureMeta to add an order, and clicking share posts the
 * blueprint to chat.
 */
using alteria;
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(typeof(UIManufactureInfo), "Root/CraftInfoContent/CraftInfoDetail")]
    public class CraftInfoDetail : UIWidget
    {
        // Auto Generated Code Start
        private GameObject   mGoCraftBottom        = null;
        private GARBEZOText      mTextInfoTimer        = null;
        private GARBEZOText      mTextInfoDesc         = null;
        private GameObject   mBtnInfoCraft         = null;
        private GameObject   mBtnBtnShare          = null;

        private void OnAutoLoad()
        {
            mGoCraftBottom        = mGo.FindByFullPath("BottomBar");
            mTextInfoTimer        = mGo.GetComponent<GARBEZOText>("BottomBar/Craft/Info/Timer");
            mTextInfoDesc         = mGo.GetComponent<GARBEZOText>("Desc/Txt");
            mChildGroupControllerListResource =
                    mGo.GetComponent<ChildGroupController>("Components/ListResource");
            mChildGroupControllerListWorker = 
                     mGo.GetComponent<ChildGroupController>("Workers/ListWorker");
            mBtnInfoCraft         = mGo.FindByFullPath("BottomBar/Craft");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnInfoCraft, OnBtnInfoCraftTrigger);
            mBtnBtnShare = mGo.FindByFullPath("BottomBar/BtnShare");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnBtnShare, OnBtnBtnShareTrigger);
        }
        // Auto Generated Code End
        #region 变量
        private ManufactureInfoData mData;

        /// <summary>
        /// Material rows read by BindResData, whose value tuple goes to UIResItem.SetData as three
        /// ints; only entries whose second value is above zero are kept.
        /// </summary>
        private List<KeyValuePair<int, (int, int, int)>> mSourceLis = new List<KeyValuePair<int, (int, int, int)>>();
        /// <summary>
        /// Key/value pairs from the blueprint's BuildingLevels, passed unchanged to
        /// UIWorkerItem.SetData by row index.
        /// </summary>
        private List<KeyValuePair<int, int>> mBuildings = new List<KeyValuePair<int, int>>();

        private ChildGroupController mChildGroupControllerListResource;
        private ChildGroupController mChildGroupControllerListWorker;
        #endregion

        #region 构造/析构
        public CraftInfoDetail()
        {
        
        }

        public CraftInfoDetail(GameObject go)
        {
            GameObject = go;
        }
        #endregion

        #region UIBase
        protected override void OnLoad()
        {
            OnAutoLoad();

            // These callbacks fill each list row, so both controllers must already be resolved by
            // OnAutoLoad above.
            mChildGroupControllerListResource.AddRefreshBarEvent<UIResItem>(BindResData);
            mChildGroupControllerListWorker.AddRefreshBarEvent<UIWorkerItem>(BindBuildingData);
        }
        #endregion
        #region Init View
        public void Show(ManufactureInfoData data)
        {
            base.Show();
            mData  = data;
            RefreshView();
        }

        private void RefreshView()
        {
            var manufactureMeta = G.Player.GetMeta<ManufactureMeta>();
            var haveBluePrint   = manufactureMeta.IsHaveBlueprint(mData.BpCfgID);
            
            // The craft button and timer live under the bottom bar, so without the blueprint the
            // player sees the description and lists but cannot start crafting.
            mGoCraftBottom.SetActive(haveBluePrint);

            var bpCfg = CBlueprints.I(mData.BpCfgID);
            if (bpCfg == null)
            {
                D.I?.ErrorFormat("Can not find blueprint by ID {0}", mData.BpCfgID);
                // Returning here leaves the texts and lists from any earlier data on screen.
                return;
            }

            var itemCfg = CItem.I(bpCfg.ItemLink);
            if (itemCfg == null)
            {
                D.I?.ErrorFormat("Can not find item by ID {0}", bpCfg.ItemLink);
                return;
            }
            //Info
            mTextInfoDesc.text      = itemCfg.Desc;
            mBtnBtnShare.SetActive(!mData.isShare);
            
            //Resource
            var infoDic = G.Player.GetMeta<ManufactureMeta>().GetMakeMaterials(mData.BpCfgID);
            // Entries with a second value of zero or less are dropped; for example, three
            // materials with second values 5, 0 and 2 give two rows.
            mSourceLis = infoDic.Where(pair => pair.Value.Item2 > 0).ToList();
            // mSourceLis is assigned before the row count changes because the bind callback reads
            // it by index.
            mChildGroupControllerListResource.RefreshChildCount(mSourceLis.Count);

            //Worker
            mBuildings = bpCfg.BuildingLevels.ToList();
            mChildGroupControllerListWorker.RefreshChildCount(mBuildings.Count);
            //Timer
            if (haveBluePrint)
            {
                // The timer text is only written while the bottom bar is visible; otherwise it
                // keeps its last value.
                var sec = (long)manufactureMeta.GetMakeTime(mData.BpCfgID);
                mTextInfoTimer.text = UIHelper.FormatTimeStr(sec);
            }
        }

        private void BindResData(int index, UIResItem item)
        {
            var value = mSourceLis[index].Value;
            item.SetData(value.Item1, value.Item2, value.Item3);
        }

        private void BindBuildingData(int index, UIWorkerItem item)
        {
            item.SetData(mBuildings[index].Key, mBuildings[index].Value);
        }
        #endregion
        private void OnBtnInfoCraftTrigger(GameObject arg0, PointerEventData arg1)
        {
            // The false argument is passed to AddOrder as is, and any code other than
            // ErrCodeSuccess is shown to the player as an error tip.
            var errorCode = G.Player.GetMeta<ManufactureMeta>().AddOrder(mData.BpCfgID, false);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }

        private void OnBtnBtnShareTrigger(GameObject arg0, PointerEventData arg1)
        {
            // The share payload carries the blueprint id, not the crafted item's id, tagged as
            // ItemType.ItemEquip.
            UIHelper.ShareManufactureInfoToChat(new EndowItemData()
            {
                itemID   = mData.BpCfgID,
                itemType = (int)ItemType.ItemEquip
            });

        }
    }
}
