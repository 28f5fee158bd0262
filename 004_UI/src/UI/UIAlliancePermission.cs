/*
 * A window listing each union permission, with markers for which classes hold it. The permission
 * IDs are read from the class detail config once at load and sorted. A loop list view is set up on
 * the first show with one row per config. Rows are wrapped in UIAlliancePermissionItem widgets
 * cached by the row GameObject's instance ID, so a recycled row object reuses its widget and only
 * its content is refreshed. Each item shows the permission text and toggles five markers by the
 * class IDs in its config.
 */
namespace UI
{
    using System.Collections.Generic;
    using System.Linq;
    using Logic;
    using ClientText;
    using GameCommon.Cfg;
    using GameCommon.Const;
    using GameCommon;
    using GameEvent;
    using GARBEZO;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.EventSystems;
    
    [Identifier(496397778)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAlliancePermission.prefab", "Window", UILabel.NONE)]
    public class UIAlliancePermission : UIBase
    {
        protected GameObject mGoItem;
        protected GARBEZOLoopListView mLoopListScroll;
        protected GameObject mBtnClose;
        /// <summary>
        /// Sorted config IDs; list index i maps to the i-th smallest ID.
        /// </summary>
        List<int> mPermissionIDs = new();
        /// <summary>
        /// Widgets keyed by row GameObject instance ID, one for each distinct row object the list
        /// view creates.
        /// </summary>
        Dictionary<int, UIAlliancePermissionItem> mPermissionItems = new();
        protected override void OnLoad()
        {
            OnAutoLoad();
            mPermissionIDs = CUnionClassDetail.Instance.Configs.Keys.ToList();
            // Sorting makes the row order independent of the config dictionary's key order.
            mPermissionIDs.Sort();
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }
       
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, this.CloseSelf, this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        protected override void OnDestroyed()
        {

        }

        void RefreshView()
        {
            // The list is set up only once; later shows keep the existing list and its rows.
            if(!mLoopListScroll.ListViewInitialized)
                mLoopListScroll.InitListView(CUnionClassDetail.Instance.Configs.Count, InitBarFuncPermission);
        }
        
        GARBEZOLoopListViewItem InitBarFuncPermission(GARBEZOLoopListView loopListView, int index)
        {
            if (index < 0 && CUnionClassDetail.Instance.Configs.Count > index)
            {
                return null;
            }

            // Takes a row from the list view's Item template, new or recycled, and fills it for
            // this index.
            GARBEZOLoopListViewItem curItem = loopListView.NewListViewItem("Item");
            RefreshPermissionItem(curItem.gameObject, index);
            return curItem;
        }
        
        private void RefreshPermissionItem(GameObject go, int index)
        {
            var cfg = CUnionClassDetail.I(mPermissionIDs[index]);
            // Keyed by instance ID, so when the same GameObject comes back for another index it
            // reuses its widget instead of creating a second one.
            var objId = go.GetInstanceID();
            if (!mPermissionItems.TryGetValue(objId, out var item))
            {
                item = new UIAlliancePermissionItem(go);
                mPermissionItems.Add(objId, item);
            }
            // Refresh runs on every call, for new and cached widgets alike, so a recycled row
            // shows the config for its new index.
            item.Refresh(cfg);
        }
        
        private void OnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
        
        private void OnAutoLoad()
        {
            this.mGoItem = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/ScrollView/Touch/Item");
            this.mLoopListScroll = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOLoopListView>(this.GameObject, "Root/ScrollView");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Title/BtnClose", this.OnBtnCloseTrigger, out this.mBtnClose);
        }
    }

    public class UIAlliancePermissionItem : UIWidget
    {
        private GameObject mGoR5;
        private GameObject mGoR4;
        private GameObject mGoR3;
        private GameObject mGoR2;
        private GameObject mGoR1;
        private GARBEZOText mTextTitle;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(CUnionClassDetailCfg detailCfg)
        {
            this.mTextTitle.text = detailCfg.Desc;
            // Each marker is shown when the config's class list contains its number; e.g. class
            // IDs 4 and 5 show R4 and R5 and hide R1 to R3.
            this.mGoR5.SetActive(detailCfg.ClassIDs.Contains(5));
            this.mGoR4.SetActive(detailCfg.ClassIDs.Contains(4));
            this.mGoR3.SetActive(detailCfg.ClassIDs.Contains(3));
            this.mGoR2.SetActive(detailCfg.ClassIDs.Contains(2));
            this.mGoR1.SetActive(detailCfg.ClassIDs.Contains(1));
        }
        
        // Automatic code generation tag. 
        // Do not modify this method manually!===AutoAgent==
        public UIAlliancePermissionItem()
        {
        }
        
        public UIAlliancePermissionItem(UnityEngine.GameObject go)
        {
            this.GameObject = go;
        }
        
        private void OnAutoLoad()
        {
            this.mGoR5 = GARBEZO.GameObjectExtensions.FindByFullPath(this.mGo, "grid/R5");
            this.mGoR4 = GARBEZO.GameObjectExtensions.FindByFullPath(this.mGo, "grid/R4");
            this.mGoR3 = GARBEZO.GameObjectExtensions.FindByFullPath(this.mGo, "grid/R3");
            this.mGoR2 = GARBEZO.GameObjectExtensions.FindByFullPath(this.mGo, "grid/R2");
            this.mGoR1 = GARBEZO.GameObjectExtensions.FindByFullPath(this.mGo, "grid/R1");
            this.mTextTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(this.mGo, "Title");
        }
        // ===AutoAgent==Automatic code generation tag. End!
    }
}
