/*
 * Shows a popup where the player picks a rally wait time from the configured list and toggles a
 * flag, then opens the troop-creation window. OnShown restores the selected index from
 * PanelTabRecord and the flag from per-role player prefs, then Refresh rebuilds the time rows.
 * Each row is filled by OnRefreshBar and reports clicks back through OnClickTimeUnit, which saves
 * the index and rebuilds the rows to move the highlight. The confirm button checks the troop queue
 * and builds a TroopRallyInfo. It attaches that info to map-unit creation data, shows
 * UIMapCreateTroop with the same Data, and closes the popup.
 */
using System;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-210855802)]
    [UIDescribe("Assets/Res/UI/Prefab/Map/UIRallyTimePop.prefab", "Window")]
    public class UIRallyTimePop: UIBase<UIMapCreateTroopData>
    {
        protected GameObject mGoRallyTimeUnit;
        protected GameObject mmGoPeopleChoose;
        protected GameObject mGoToggleRoot;

        protected ChildGroupController mChildGroupControllerChoose;

        protected GameObject mBtnCloseBtn;
        protected GameObject mBtnPeopleChoose;
        protected GameObject mBtnUIBtnCommon;

        /// <summary>
        /// Index into CConstCfg.Instance.RallyWaitTimeList, sent as readyTimeIndex; OnShown
        /// overwrites the default 0 with the saved index.
        /// </summary>
        private int mSelectTimeIndex = 0;
        /// <summary>
        /// Mirrors the role-scoped pref stored under RALLY_PEOPLE_CHOOSE and is sent as
        /// numFullReadyFinished.
        /// </summary>
        private bool mPeopleChoose = false;

        private const string RALLY_PEOPLE_CHOOSE = "RallyPeopleChoose";
        
        /// <summary>
        /// Looks up children by hierarchy path, so these paths must match the prefab layout. Also
        /// wires the three buttons, storing each resolved button object in its field.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoRallyTimeUnit = this.GameObject.FindByFullPath("Root/Content/Choose/RallyTimeUnit");
            mmGoPeopleChoose = this.GameObject.FindByFullPath("Root/ToggleRoot/PeopleChoose/Btn/Choose");
            mGoToggleRoot = this.GameObject.FindByFullPath("Root/ToggleRoot");
            mChildGroupControllerChoose = this.GameObject.GetComponent<ChildGroupController>("Root/Content/Choose");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/CloseBtn", OnBtnCloseBtnTrigger, out mBtnCloseBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/ToggleRoot/PeopleChoose", OnBtnPeopleChooseTrigger, out mBtnPeopleChoose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The row callback is registered at load, before any RefreshChildCount call, so rows
            // created later are filled through OnRefreshBar.
            mChildGroupControllerChoose.AddRefreshBarEvent<UIClassRallyTimeUnit>(OnRefreshBar);
        }

        protected override void OnShown()
        {
            base.OnShown();
            
            // Both values persist across openings: the index through PanelTabRecord and the flag
            // through role-scoped prefs.
            mSelectTimeIndex = PanelTabRecord.TabIndex.RallyTimeChooseIndex;
            mPeopleChoose = GamePlayerPrefs.GetBoolByRole(RALLY_PEOPLE_CHOOSE);

            Refresh();
        }

        private void Refresh()
        {
            RefreshTimeList();
            RefreshPeopleChoose();
        }

        private void RefreshTimeList()
        {
            // Row count equals the config list length, so each row index is also a valid index
            // into RallyWaitTimeList in OnRefreshBar.
            mChildGroupControllerChoose.RefreshChildCount(CConstCfg.Instance.RallyWaitTimeList.Count);
        }

        private void OnRefreshBar(int index, UIClassRallyTimeUnit unit)
        {
            var time = CConstCfg.Instance.RallyWaitTimeList[index];
            unit.Refresh(time, index);
            unit.SetSelect(index == mSelectTimeIndex);
            // Assigned with = rather than +=, so refilling a reused row never stacks click
            // handlers.
            unit.mClickEvent = OnClickTimeUnit;
        }

        private void RefreshPeopleChoose()
        {
            mmGoPeopleChoose.SetActive(mPeopleChoose);
        }
        
        private void OnBtnCloseBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnPeopleChooseTrigger(GameObject go, PointerEventData data)
        {
            mPeopleChoose = !mPeopleChoose;
            // The toggle is saved as soon as it is clicked, so closing the popup without
            // confirming still keeps the new value.
            GamePlayerPrefs.SetByRole(RALLY_PEOPLE_CHOOSE, mPeopleChoose);
            RefreshPeopleChoose();
        }

        private void OnClickTimeUnit(UIClassRallyTimeUnit unit)
        {
            mSelectTimeIndex = unit.Index;
            // Written back so the next OnShown starts on this choice.
            PanelTabRecord.TabIndex.RallyTimeChooseIndex = mSelectTimeIndex;
            // Rebuilding the rows re-runs SetSelect against the new mSelectTimeIndex, so the
            // highlight moves to the clicked row.
            RefreshTimeList();
        }

        private void OnBtnUIBtnCommonTrigger(GameObject arg0, PointerEventData arg1)
        {
            // When the queue check fails the popup stays open and nothing is sent.
            if (Map.TroopUnitHelper.CheckTroopQueue() == false)
                return;

            var troopRallyInfo = new TroopRallyInfo
            {
                readyTimeIndex = mSelectTimeIndex,
                numFullReadyFinished = mPeopleChoose
            };

            // Only UITroopCreateDataMapUnit creation data gets the rally info attached; any other
            // type opens the troop window without it.
            var unitTroopData = Data.createData as UITroopCreateDataMapUnit;
            if (unitTroopData != null)
            {
                unitTroopData.RallyInfo = troopRallyInfo;
                var targetInfoData = unitTroopData.Target;
                troopRallyInfo.targetPower = unitTroopData.TargetPower;

                // A positive expdTpUnitID marks an expedition portal target. If it is the union's
                // own portal, its stored position is used; otherwise a point on the negative z
                // axis at the configured distance is used, e.g. a distance of 500 gives (0, 0,
                // -500).
                if (targetInfoData.expdTpUnitID > 0)
                {
                    var unionMeta = Logic.G.Player.GetMeta<Logic.UnionMeta>();
                    if (unionMeta.ExpdTpUnitID == targetInfoData.expdTpUnitID)
                    {
                        troopRallyInfo.expdTpPos = new Vec3 {V3 = unionMeta.ExpdTpPos};
                    }
                    else
                    {
                        troopRallyInfo.expdTpPos = new Vec3 { V3 = new Vector3(0, 0, -CConstCfg.Instance.ExpeditionPublicPortalDistance) };//公共之门
                    }
                    troopRallyInfo.targetName = Data.createData.TargetName;
                }
            }
            
            // The same Data instance is passed on, so the troop window reads the rally info
            // through createData.
            WndMgr.Show<UIMapCreateTroop>(this.Data);
            CloseSelf();
        }

        /// <summary>
        /// One selectable wait-time row; it keeps its list index and reports clicks to the popup
        /// through mClickEvent.
        /// </summary>
        private class UIClassRallyTimeUnit : UIWidget
        {
            private GameObject mGoChoose;
            private GARBEZOText mGARBEZOTextTxt;

            public Action<UIClassRallyTimeUnit> mClickEvent;
            /// <summary>
            /// Set by Refresh and read by OnClickTimeUnit to know which entry was chosen.
            /// </summary>
            public int Index;

            public UIClassRallyTimeUnit()
            {
                
            }

            public UIClassRallyTimeUnit(GameObject go)
            {
                this.GameObject = go;
            }
            public GameObject GoChoose => mGoChoose;
            public GARBEZOText GARBEZOTextTxt => mGARBEZOTextTxt;

            private void OnAutoLoad()
            {
                mGoChoose = mGo.FindByFullPath("Btn/Choose");
                mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("Txt");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnRallyTimeUnitTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void Refresh(long time,  int index)
            {
                // Converts milliseconds to whole minutes with integer division, e.g. 300000 gives
                // 5 and 90000 gives 1.
                long minutes = time / 60 / 1000;
                mGARBEZOTextTxt.text = LocalizationMgr.Format("Text_Rally_Wait_Time_Pop_Time", minutes);
                Index = index;
            }

            public void SetSelect(bool isSelect)
            {
                mGoChoose.SetActive(isSelect);
            }

            private void OnBtnRallyTimeUnitTrigger(GameObject go, PointerEventData data)
            {
                // Does nothing until the popup has assigned mClickEvent in OnRefreshBar.
                mClickEvent?.Invoke(this);
            }
        }
    }
}
