/*
 * A window for picking a nation flag for an alliance. The flag configs are read once at load and
 * sorted by display order. Each show starts from the flag passed in the data, or from a fixed
 * default when none is given. Rows report toggles back through OnToggleItem, which keeps the
 * current choice. Confirm passes that choice to the data's OnOK and closes the window, while Close
 * closes it without calling OnOK.
 */
namespace UI
{
    using System;
    using System.Collections.Generic;
    using GameCommon;
    using GameCommon.Cfg;
    using System.Linq;
    using GameEvent;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class UIAllianceSelectCountryData : UIData
    {
        public int NationFlag;
        public Action<int> OnOK;
    }
    
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceSelectCountry.prefab", "Window", UILabel.NONE)]
    [Identifier(-567927785)]
    public class UIAllianceSelectCountry : UIBase<UIAllianceSelectCountryData>
    {
        protected GameObject mGoItem;
        protected ChildGroupController mChildGroupCtrNationFlags;
        protected GameObject mBtnConfirm;
        protected GameObject mBtnClose;
        private List<CNationFlagCfgCfg> mNationFlagCfgs;
        private int mNationFlag;

        protected override void OnLoad()
        {
            OnAutoLoad();
            mChildGroupCtrNationFlags.AddRefreshBarEvent<UIAllianceNationFlagSelecItem>(OnRefreshBar);
            mNationFlagCfgs = CNationFlagCfg.Instance.Configs.Values.ToList();
            // Ascending display order; row i shows the i-th config.
            mNationFlagCfgs.Sort((a, b) => a.DisplayOrder - b.DisplayOrder);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // A null Data and a zero flag both lead to the default id below.
            mNationFlag = Data?.NationFlag ?? 0;
            if (mNationFlag == 0)
            {
                mNationFlag = 141000;
            }
            RefreshView();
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

        void RefreshView()
        {
            mChildGroupCtrNationFlags.RefreshChildCount(mNationFlagCfgs.Count);
            var index = mNationFlagCfgs.FindIndex(nationFlagCfg => nationFlagCfg.Id == mNationFlag);
            // If no config has the current id, no toggle is switched on, but the id is kept and
            // Confirm still returns it.
            if (index != -1)
            {
                mChildGroupCtrNationFlags.GetChildBindObject<UIAllianceNationFlagSelecItem>(index).ToggleItem.isOn = true;
            }
        }

        void OnRefreshBar(int index, UIAllianceNationFlagSelecItem model)
        {
            // Every row gets OnToggleItem, so the last flag toggled is the one Confirm returns.
            model.Refresh(mNationFlagCfgs[index], OnToggleItem);
        }

        private void OnToggleItem(int nationFlag)
        {
            mNationFlag = nationFlag;
        }

        private void OnBtnConfirmTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            Data.OnOK?.Invoke(mNationFlag);
            CloseSelf();
        }
        
        private void OnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
        
        private void OnAutoLoad()
        {
            this.mGoItem = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "CentreOther/Animation/Scroll View/Viewport/Content/Item");
            this.mChildGroupCtrNationFlags = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(this.GameObject, "CentreOther/Animation/Scroll View");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "CentreOther/Animation/BtnConfirm", this.OnBtnConfirmTrigger, out this.mBtnConfirm);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "CentreOther/Animation/Title/BtnClose", this.OnBtnCloseTrigger, out this.mBtnClose);
        }
    }
}
