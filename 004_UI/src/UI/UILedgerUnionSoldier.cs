/*
 * Shows the soldiers of the mail's own troop, the scout troop whose playerID is 0, in a panel that
 * BtnShow collapses and expands. Show stores the mail, opens the panel and calls RefreshView,
 * which rebuilds mSoldierDetailInfos, writes the power and soldier totals, and sets the cell
 * count. BindSoldierItemData then fills each UITroopSoldierItem by index. Collapsing hides both
 * the soldier panel and the tips without rebuilding the list.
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
    public class UILedgerUnionSoldier : UIWidget
    {
        private GameObject mGoImgUp;
        private GameObject mGoImgDown;
        private GameObject mGoSoldier;
        private GameObject mGoNullTips;

        private ChildGroupController mChildGroupSoldier;
        private GARBEZOText mTextTroopPower;
        private GARBEZOText mTextTroopSoldierNum;

        private GameObject mBtnShow;

        private TGS.MailDataEx mMailData;
        /// <summary>
        /// When true, the content is shown. Show sets it to true, so each new mail opens expanded.
        /// </summary>
        private bool mShowInfo;
        private List<TroopSoldierDetailInfo> mSoldierDetailInfos = new List<TroopSoldierDetailInfo>();
        public UILedgerUnionSoldier() { }
        public UILedgerUnionSoldier(GameObject go) { this.GameObject = go; }
        private void OnAutoLoad()
        {
            mGoImgUp = mGo.FindByFullPath("Title/BtnShow/ImgUp");
            mGoImgDown = mGo.FindByFullPath("Title/BtnShow/ImgDown");
            mGoSoldier = mGo.FindByFullPath("Soldier");
            mGoNullTips = mGo.FindByFullPath("NullTips");
            mChildGroupSoldier = mGo.GetComponent<ChildGroupController>("Soldier/Content");
            mTextTroopPower = mGo.GetComponent<GARBEZOText>("Soldier/Info/troopPower");
            mTextTroopSoldierNum = mGo.GetComponent<GARBEZOText>("Soldier/Info/troopSoldierNum");
            mBtnShow = mGo.FindByFullPath("Title/BtnShow");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnShow, OnBtnShowTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mChildGroupSoldier.AddRefreshBarEvent<UITroopSoldierItem>(BindSoldierItemData);
        }

        public void Show(TGS.MailDataEx mailDataEx)
        {
            base.Show();
            mMailData = mailDataEx;
            mShowInfo = true;
            RefreshView();
        }
        private void RefreshView()
        {
            // Both panels are hidden first, so every return below leaves at most one of them
            // visible.
            mGoNullTips.SetActive(false);
            mGoSoldier.SetActive(false);
            if (!mShowInfo)
            {
                return;
            }

            if (mMailData.MailTypeDetailInfo == null)
            {
                return;
            }
            MailScoutExtraInfo mailScout = mMailData.MailTypeDetailInfo.scoutInfo;
            this.mSoldierDetailInfos.Clear();
            // The own troop is the first troop whose playerID is 0. If there is none, or it has no
            // soldiers, the tips are shown instead of the panel.
            MailTroopInfo selfTroopInfo = mailScout?.troops.Find(t => t.playerID == 0);
            if (selfTroopInfo != null)
            {
                mSoldierDetailInfos.AddRange(selfTroopInfo.soldierInfos);
            }
            if (mSoldierDetailInfos.Count == 0)
            {
                this.mGoNullTips.SetActive(true);
                return;
            }
            if (selfTroopInfo == null)
            {
                return;
            }
            mGoSoldier.SetActive(true);
            mTextTroopPower.text = LocalizationMgr.Format("Text_Log_Power_01", UIHelper.ThreeDigitsCommaSeparated(selfTroopInfo.power));
            // Summed from the same list the cells display, so the header total matches the rows.
            var totalSoldier = mSoldierDetailInfos.Sum(soldierInfo => soldierInfo.totalCount);
            mTextTroopSoldierNum.text = LocalizationMgr.Format("Text_Log_Power_02", UIHelper.ThreeDigitsCommaSeparated(totalSoldier));
            mChildGroupSoldier.RefreshChildCount(mSoldierDetailInfos.Count);
        }

        private void BindSoldierItemData(int index, UITroopSoldierItem model)
        {
            model.Refresh(mSoldierDetailInfos[index].soldierId, mSoldierDetailInfos[index].totalCount);
        }

        private void OnBtnShowTrigger(GameObject go, PointerEventData data)
        {
            // Expanding re-runs RefreshView, which rebuilds everything from the stored mail.
            mShowInfo = !mShowInfo;
            RefreshView();
        }
    }
}
