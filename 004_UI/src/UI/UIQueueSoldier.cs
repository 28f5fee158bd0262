/*
 * Container widget for the soldier queue list, built either for personal or for union use, as
 * chosen by QueueType when it is constructed. On first show, InitItems wraps the prefab's child
 * objects in widgets. It creates three recruit slots keyed by soldier type and two tech research
 * buttons with group types 1 and 2; for union use it also creates the flagship slot. Show and hide
 * then pass straight through to the created children, and each recruit slot is told its soldier
 * type on show.
 */
using System.Collections.Generic;
using alteria;
using Framework;
using GameCommon;
using Red;
using GARBEZO;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Soldier/UIQueueSoldier.prefab")]
    public partial class UIQueueSoldier : UIWidget
    {
        /// <summary>
        /// The queue type selects which red points, data providers, tech kind and extra slots the
        /// children use.
        /// </summary>
        public enum UIQueueType
        {
            Personal,
            Union
        }

        private GameObject mGoRecruitHunter;
        private GameObject mGoRecruitFighter;
        private GameObject mGoRecruitShooter;
        private GameObject mGoTechResearchBtn;
        private GameObject mGoFlagShip;
        private GameObject mGoTechResearchBtn2;
        private TechResearchBtn mTechResearchBtn;
        private TechResearchBtn mTechResearchBtnPort;

        /// <summary>
        /// The key is the int value of GameCommon.SoldierType. It is filled once by InitItems and
        /// passed back to each item as its soldier type in OnShow.
        /// </summary>
        private Dictionary<int, UIQueueSoldierRecruitItem> mRecruitItems = new();
        private UIQueueSoldierFlagShipItem mFlagShipItem;

        /// <summary>
        /// The children are created on the first OnShow, not in OnLoad, and this flag keeps
        /// InitItems from rebuilding them on later shows.
        /// </summary>
        private bool mInited;

        public UIQueueSoldier()
        {
        }

        public UIQueueSoldier(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoRecruitHunter = mGo.FindByFullPath("List/Viewport/Content/RecruitHunter");
            mGoRecruitFighter = mGo.FindByFullPath("List/Viewport/Content/RecruitFighter");
            mGoRecruitShooter = mGo.FindByFullPath("List/Viewport/Content/RecruitShooter");
            mGoTechResearchBtn = mGo.FindByFullPath("List/Viewport/Content/TechResearchBtn");
            mGoFlagShip = mGo.FindByFullPath("List/Viewport/Content/FlagShip");
            mGoTechResearchBtn2 = mGo.FindByFullPath("List/Viewport/Content/TechResearchBtn2");
        }

        /// <summary>
        /// This is init-only and must be set in the constructing initializer. InitItems copies it
        /// into every child on first show, so a different type would need a new widget.
        /// </summary>
        public UIQueueType QueueType { get; init; }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShow()
        {
            InitItems();
            foreach (var recruitItem in mRecruitItems)
            {
                // The dictionary key becomes the soldier type, and the item chooses its data
                // provider during this call.
                recruitItem.Value.Show(recruitItem.Key);
            }

            mTechResearchBtn?.Show();
            mTechResearchBtnPort?.Show();
            // The flagship slot stays null for personal queues, so the null-conditional calls skip
            // it.
            mFlagShipItem?.Show();
        }

        protected override void OnHide()
        {
            foreach (var recruitItem in mRecruitItems)
            {
                recruitItem.Value.Hide();
            }

            mTechResearchBtn?.Hide();
            mTechResearchBtnPort?.Hide();
            mFlagShipItem?.Hide();
        }

        private void InitItems()
        {
            if (mInited)
            {
                return;
            }

            mInited = true;
            // Each recruit slot receives the parent's QueueType in its initializer, before its
            // first Show reads it.
            mRecruitItems[(int)GameCommon.SoldierType.SoldierHunter] = new UIQueueSoldierRecruitItem(mGoRecruitHunter)
                { QueueType = QueueType };
            mRecruitItems[(int)GameCommon.SoldierType.SoldierFighter] = new UIQueueSoldierRecruitItem(mGoRecruitFighter)
                { QueueType = QueueType };
            mRecruitItems[(int)GameCommon.SoldierType.SoldierShooter] = new UIQueueSoldierRecruitItem(mGoRecruitShooter)
                { QueueType = QueueType };
            // Personal slots get a Soldier red point scoped to their soldier type id. Union slots
            // get None here, and the recruit item may switch that to UnionFreeSpeedUp while a
            // union recruit is counting down.
            if (QueueType == UIQueueType.Personal)
            {
                mRecruitItems[(int)GameCommon.SoldierType.SoldierHunter].GameObject.AddRedPoint(RedPointType.Soldier
                    , (int)GameCommon.SoldierType.SoldierHunter, redPointMode: RedPointMode.Point);
                mRecruitItems[(int)GameCommon.SoldierType.SoldierFighter].GameObject.AddRedPoint(RedPointType.Soldier
                    , (int)GameCommon.SoldierType.SoldierFighter, redPointMode: RedPointMode.Point);
                mRecruitItems[(int)GameCommon.SoldierType.SoldierShooter].GameObject.AddRedPoint(RedPointType.Soldier
                    , (int)GameCommon.SoldierType.SoldierShooter, redPointMode: RedPointMode.Point);
            }
            else
            {
                mRecruitItems[(int)GameCommon.SoldierType.SoldierHunter].GameObject.AddRedPoint(RedPointType.None
                    , redPointMode: RedPointMode.Point);
                mRecruitItems[(int)GameCommon.SoldierType.SoldierFighter].GameObject.AddRedPoint(RedPointType.None
                    , redPointMode: RedPointMode.Point);
                mRecruitItems[(int)GameCommon.SoldierType.SoldierShooter].GameObject.AddRedPoint(RedPointType.None
                    , redPointMode: RedPointMode.Point);
            }

            // Both tech buttons take their union flag from the queue type; group types 1 and 2 are
            // the only difference between them.
            mTechResearchBtn = new TechResearchBtn(mGoTechResearchBtn) { IsUnionTech = this.QueueType == UIQueueType.Union, PersonalTechGroupType = 1};
            mTechResearchBtnPort = new TechResearchBtn(mGoTechResearchBtn2) { IsUnionTech = this.QueueType == UIQueueType.Union, PersonalTechGroupType = 2};
            
            // Only union queues get a flagship slot; its GameObject is never wrapped for personal
            // queues.
            if (QueueType == UIQueueType.Union)
            {
                mFlagShipItem = new UIQueueSoldierFlagShipItem(mGoFlagShip);
            }
        }
    }
}
