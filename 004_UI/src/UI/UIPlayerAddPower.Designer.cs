using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.UI;
using GARBEZO;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using UnityEngine.Events;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/BattleReplay/UIPlayerAddPower.prefab", "Window")]
    [Identifier(13759080)]
    public partial class UIPlayerAddPower : UIBase
    {
        protected GameObject mGoUIPlayerAddPowerUnit;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectLoop;
        protected GameObject mBtnCloseBtn;

        private void OnAutoLoad()
        {
            mGoUIPlayerAddPowerUnit = this.GameObject.FindByFullPath("Root/Content/Loop/Viewport/Content/UIPlayerAddPowerUnit");
            mLoopVerticalScrollRectLoop = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/Loop");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Content/CloseBtn", OnBtnCloseBtnTrigger, out mBtnCloseBtn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIPlayerAddPowerUnit>(mLoopVerticalScrollRectLoop, mGoUIPlayerAddPowerUnit, OnRefreshBar, this.WidgetContainer);
        }

        private void OnRefreshBar(UIPlayerAddPowerUnit unit, int index)
        {
            if (index < 0 || index >= mShowList.Count)
            {
                return;
            }
            var cfgId = mShowList[index];
            unit.Refresh(cfgId);
            unit.onClick = OnClickUnit;
        }

        protected override void OnShown()
        {
            base.OnShown();
            GenerateData();
            Refresh();
        }

        private List<int> mShowList = new List<int>();

        private void GenerateData()
        {
            mShowList.Clear();
            var ignoreData = new ItemObtainIgnoreData();
            foreach (var kv in CAddPower.Instance.Configs)
            {
                if (UIHelper.CanShowItemObtain(0, kv.Value.JumpType, ignoreData))
                {
                    mShowList.Add(kv.Key);
                }
            }
            mShowList.Sort();
        }

        private void Refresh()
        {
            mLoopVerticalScrollRectLoop.totalCount = mShowList.Count;
            mLoopVerticalScrollRectLoop.RefreshCells();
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
            
            // unregister all evens
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private class UIPlayerAddPowerUnit : UIWidget
        {
            private GARBEZOImage mGARBEZOImageIcon;
            private GARBEZOText mGARBEZOTextDesc;
            private GameObject mBtnUIBtnCommon;

            public Action<UIPlayerAddPowerUnit> onClick;

            public UIPlayerAddPowerUnit()
            {
            }

            public UIPlayerAddPowerUnit(GameObject go)
            {
                this.GameObject = go;
            }

            public GARBEZOImage GARBEZOImageIcon => mGARBEZOImageIcon;

            public GARBEZOText GARBEZOTextDesc => mGARBEZOTextDesc;

            public GameObject BtnUIBtnCommon => mBtnUIBtnCommon;

            public int CfgId { get; private set; }

            private void OnAutoLoad()
            {
                mGARBEZOImageIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("Icon");
                mGARBEZOTextDesc = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Desc");
                mBtnUIBtnCommon = mGo.FindByFullPath("Btn/UIBtnCommon");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnUIBtnCommon, OnBtnUIBtnCommonTrigger, false);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            private void OnBtnUIBtnCommonTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                onClick?.Invoke(this);
            }

            public void Refresh(int cfgId)
            {
                var config = CAddPower.I(cfgId);
                if (config == null)
                {
                    return;
                }

                CfgId = cfgId;
                mGARBEZOTextDesc.text = config.Name;
                mGARBEZOImageIcon.SetImageWithDisplayKey(config.Icon);
            }
        }
    }
}
