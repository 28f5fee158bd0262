/*
 * Shows one troop's soldiers with a casualty breakdown in a collapsible panel. Show takes a
 * MailTroopInfo, opens the panel and calls RefreshView. RefreshView copies the troop's soldier
 * list and sets the cell count, and the child group then calls BindSoldierItemData so each
 * SoldierInfo cell shows one soldier's head and four counts. A null troop, or one with no
 * soldiers, shows the tips instead. BtnShow toggles the panel and re-runs RefreshView.
 */
using Cinemachine;
using alteria;
using DG.Tweening;
using Framework;
using Sirenix.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using static GARBEZO.Common;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class UILedgerUnionTroop : UIWidget
    {
        private GameObject mGoSoldier;
        private GameObject mGoNullTips;
        private GameObject mGoSoldierInfo;
        private GameObject mGoImgUp;
        private GameObject mGoImgDown;
        private ChildGroupController mChildGroupSoldier;
        private GameObject mBtnShow;

        /// <summary>
        /// The troop passed to Show. It may be null, and RefreshView then shows the tips.
        /// </summary>
        private MailTroopInfo mTroopInfo;
        private bool mShowInfo;
        /// <summary>
        /// A copy of the troop's soldier list that the cells index into; it is rebuilt on every
        /// refresh.
        /// </summary>
        private List<TroopSoldierDetailInfo> mSoldierInfos = new List<TroopSoldierDetailInfo>();
        public UILedgerUnionTroop() { }
        public UILedgerUnionTroop(GameObject go) { this.GameObject = go; }

        private void OnAutoLoad()
        {
            mGoSoldier = mGo.FindByFullPath("Soldier");
            mGoNullTips = mGo.FindByFullPath("NullTips");
            mGoSoldierInfo = mGo.FindByFullPath("Soldier/Content/SoldierInfo");
            mGoImgUp = mGo.FindByFullPath("Title/BtnShow/ImgUp");
            mGoImgDown = mGo.FindByFullPath("Title/BtnShow/ImgDown");
            mChildGroupSoldier = mGo.GetComponent<ChildGroupController>("Soldier/Content");
            mBtnShow = mGo.FindByFullPath("Title/BtnShow");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnShow, OnBtnShowTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mChildGroupSoldier.AddRefreshBarEvent<SoldierInfo>(BindSoldierItemData);
        }

        public void Show(MailTroopInfo troopInfo)
        {
            base.Show();
            mTroopInfo = troopInfo;
            mShowInfo = true;
            RefreshView();
        }
        private void RefreshView()
        {
            // Both panels start hidden. In the collapsed state they stay hidden and the list is
            // not rebuilt.
            mGoSoldier.SetActive(false);
            mGoNullTips.SetActive(false);
            if (!mShowInfo)
            {
                return;
            }

            if (mTroopInfo == null)
            {
                mGoNullTips.SetActive(true);
                return;
            }
            // Cleared before copying so that repeated refreshes do not duplicate rows.
            mSoldierInfos.Clear();
            mSoldierInfos.AddRange(mTroopInfo.soldierInfos);
            if (mSoldierInfos.Count == 0)
            {
                mGoNullTips.SetActive(true);
                return;
            }
            mGoSoldier.SetActive(true);
            mChildGroupSoldier.RefreshChildCount(mSoldierInfos.Count);
        }
        private void BindSoldierItemData(int index, SoldierInfo model)
        {
            model.Show(mSoldierInfos[index]);
        }

        private void OnBtnShowTrigger(GameObject go, PointerEventData data)
        {
            mShowInfo = !mShowInfo;
            RefreshView();
        }

        /// <summary>
        /// One soldier cell: a head template plus the death, serious, minor and healthy counts of a
        /// TroopSoldierDetailInfo.
        /// </summary>
        private class SoldierInfo : UIWidget
        {
            private GameObject mGoSoldierHeadTemplate;
            private GARBEZOText mTextDeathNum;
            private GARBEZOText mTextSeriouslyNum;
            private GARBEZOText mTextMinorNum;
            private GARBEZOText mTextSurviveNum;

            private TroopSoldierDetailInfo mSoldierInfo;
            private SoldierHeadTemplate mSoldierHead;
            public SoldierInfo() { }
            public SoldierInfo(GameObject go) { this.GameObject = go; }
            public GameObject GoSoldierHeadTemplate { get { return mGoSoldierHeadTemplate; } }
            public GARBEZOText TextDeathNum { get { return mTextDeathNum; } }
            public GARBEZOText TextSeriouslyNum { get { return mTextSeriouslyNum; } }
            public GARBEZOText TextMinorNum { get { return mTextMinorNum; } }
            public GARBEZOText TextSurviveNum { get { return mTextSurviveNum; } }
            private void OnAutoLoad()
            {
                mGoSoldierHeadTemplate = mGo.FindByFullPath("Head/SoldierHeadTemplate");
                mTextDeathNum = mGo.GetComponent<GARBEZOText>("Num/DeathNum");
                mTextSeriouslyNum = mGo.GetComponent<GARBEZOText>("Num/SeriouslyNum");
                mTextMinorNum = mGo.GetComponent<GARBEZOText>("Num/MinorNum");
                mTextSurviveNum = mGo.GetComponent<GARBEZOText>("Num/SurviveNum");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                // The head template is created once per cell here and reused by every later
                // RefreshView call.
                mSoldierHead = new SoldierHeadTemplate(mGoSoldierHeadTemplate);
            }
            public void Show(TroopSoldierDetailInfo soldierInfo)
            {
                mSoldierInfo = soldierInfo;
                RefreshView();
            }
            private void RefreshView()
            {
                mSoldierHead.Refresh(mSoldierInfo.soldierId);
                // If the formatter returns null, it is replaced by an empty string, so each count
                // text is set to a string.
                mTextDeathNum.text = UIHelper.ThreeDigitsCommaSeparated(mSoldierInfo.deathCount) ?? "";
                mTextSeriouslyNum.text = UIHelper.ThreeDigitsCommaSeparated(mSoldierInfo.seriousCount) ?? "";
                mTextMinorNum.text = UIHelper.ThreeDigitsCommaSeparated(mSoldierInfo.minorCount) ?? "";
                mTextSurviveNum.text = UIHelper.ThreeDigitsCommaSeparated(mSoldierInfo.healthCount) ?? "";
            }
        }
    }
}
