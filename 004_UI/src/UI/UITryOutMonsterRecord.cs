/*
 * Popup listing the try-out battle records for one soldier type in a recycling vertical scroll
 * list. OnLoad binds the widgets and registers RecordItem as the cell type, with BindItemData as
 * the binder. Each OnShown copies the records from StrengthVerifyMeta into mRecordInfos and
 * resizes the list. Each cell shows time, damage and combat power, and can open the team details
 * of its record.
 */
#region Using Directives

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using EventTriggerType = GARBEZO.EventTriggerType;

using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;


using alteria;

using Logic;
using static Logic.G;

using GameEvent;
#endregion


namespace UI
{
    /// <summary>
    /// Filled by the monster window; soldierType selects which records are listed.
    /// </summary>
    public class UITryOutMonsterRecordData : UIData
    {
        public int soldierType;
    }
    
    [Identifier(470687644)]
    [UIDescribe("Assets/Res/UI/Prefab/Arena/UITryOutMonsterRecord.prefab", "Window", UILabel.None)]
    public class UITryOutMonsterRecord : UIBase<UITryOutMonsterRecordData>
    {
        protected GameObject mGoItem;
        protected GameObject mGoEmptyTips;
        protected GameObject mBtnClose;      //关闭

        protected LoopVerticalScrollRect mLoopScrollContent;
        
        /// <summary>
        /// List filled at show time, which the cells read from. Later changes in StrengthVerifyMeta
        /// appear only after the window is shown again.
        /// </summary>
        private List<VerifyBattleRecordInfo> mRecordInfos = new List<VerifyBattleRecordInfo>();

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Must follow OnAutoLoad, since it uses the scroll rect and item template found there.
            LoopScrollFactory.Create<RecordItem>(mLoopScrollContent, mGoItem, BindItemData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        void RefreshView()
        {
            var strengthVerifyMeta = Player.GetMeta<StrengthVerifyMeta>();
            mRecordInfos.Clear();
            // A null result is treated as no records, which gives a zero-length list and shows the
            // empty tip.
            var curRecords = strengthVerifyMeta.GetRecordInfos(Data.soldierType);
            if (null != curRecords)
            {
                mRecordInfos.AddRange(curRecords);
            }
            //逆排序,最新的信息在最前面
            mLoopScrollContent.totalCount = mRecordInfos.Count;
            mLoopScrollContent.RefreshCells();
            
            mGoEmptyTips.SetActive(mRecordInfos.Count == 0);
        }

        void BindItemData(RecordItem model, int index)
        {
            if (mRecordInfos.Count == 0)
                return;
            // Cells are filled from the end of the list backwards: with 5 records, cell 0 shows
            // element 4 and cell 4 shows element 0. The early return keeps an empty list from
            // being indexed at -1.
            var count = mRecordInfos.Count - 1;
            model.SetData(mRecordInfos[count - index]);
        }

        void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        void OnAutoLoad()
        {
            mGoItem = base.GameObject.FindByFullPath("Root/LoopScroll/Viewport/Content/Item");
            mGoEmptyTips = base.GameObject.FindByFullPath("Root/EmptyTips");
            mLoopScrollContent = base.GameObject.GetComponent<LoopVerticalScrollRect>("Root/LoopScroll");
            UIHelper.AddListener(EventTriggerType.PointerClick, base.GameObject, "Root/Title/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }
        
        /// <summary>
        /// Scroll cell whose instances are reused, so SetData replaces the shown record and redraws
        /// every field.
        /// </summary>
        class RecordItem : UIWidget
        {
            private VerifyBattleRecordInfo mRecordInfo;

            protected GARBEZOText mTextTime;
            protected GARBEZOText mTextDamage;
            protected GARBEZOText mTextPower;
            protected GameObject mBtnInfo;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public RecordItem()
            {
            }

            public RecordItem(GameObject go)
            {
                GameObject = go;
            }

            public void SetData(VerifyBattleRecordInfo recordInfo)
            {
                mRecordInfo = recordInfo;
                RefreshView();
            }
            
            private void RefreshView()
            {
                // Damage goes into a localized log line, power goes through SetLongText, and the
                // time is always formatted with showUtc set to true.
                mTextDamage.text = LocalizationMgr.Format("Text_TryOut_Hero_Damage_Log", UIHelper.ThreeDigitsCommaSeparated(mRecordInfo.damage));
                UIHelper.SetLongText(mTextPower, mRecordInfo.combatPower);
                ShowTime(true);
            }

            private void ShowTime(bool showUtc)
            {
                mTextTime.text = UIHelper.GetFormatDateTime(mRecordInfo.battleTime, showUtc);
            }
            
            /// <summary>
            /// Opens the team details for whichever record this cell holds at click time.
            /// </summary>
            void OnBtnInfoTrigger(GameObject go, PointerEventData data)
            {
                UIHelper.ShowVerifyTeamInfo(mRecordInfo);
            }

            /// <summary>
            /// Read-only access to the bound widgets.
            /// </summary>
            public GARBEZOText TextTime => mTextTime;

            public GARBEZOText TextDamage => mTextDamage;

            public GARBEZOText TextPower => mTextPower;

            public GameObject BtnInfo => mBtnInfo;

            private void OnAutoLoad()
            {
                // Child paths are relative to the cell. The info button's click is hooked once
                // here, when the cell loads.
                mTextTime = mGo.GetComponent<GARBEZOText>("Time/Txt");
                mTextDamage = mGo.GetComponent<GARBEZOText>("Damage");
                mTextPower = mGo.GetComponent<GARBEZOText>("PowerTitle/Power");
                mBtnInfo = mGo.FindByFullPath("UIBtnCommon");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnInfo, OnBtnInfoTrigger);
            }
        }
    }
}
