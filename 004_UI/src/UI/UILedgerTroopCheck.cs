/*
 * Shows the troops listed in a mail's scout info as an expandable list, with power and soldier
 * totals at the top. Show stores the mail and calls RefreshView, which fills mMailTroopInfos with
 * the troops whose playerID is not 0 and sets the cell count. The ChildGroupController then calls
 * BindItemData for each index, and each TroopItem fills its own header, hero list and soldier
 * list. OnLoad must run before Show, because it looks up the child objects and registers the row
 * binder. GetChatShareMailInfo reads the unit name and icon that the last RefreshView stored and
 * builds a chat share payload from them.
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
    public class UILedgerTroopCheck : UIWidget
    {
        private GameObject mGoItem;
        private GameObject mGoTroop;
        private ChildGroupController mChildGroupTroop;
        private GARBEZOText mTextNullTips;
        private GARBEZOText mTextTotalPower;
        private GARBEZOText mTextTotalSoldier;

        /// <summary>
        /// The mail last passed to Show; RefreshView reads its scout info every time it runs.
        /// </summary>
        private TGS.MailDataEx mMailData;
        /// <summary>
        /// These hold the name and head icon of the scouted unit for GetChatShareMailInfo. They
        /// keep their previous values when the new mail has no scout info.
        /// </summary>
        private string mRightName;
        private string mRightImage;
        /// <summary>
        /// Rows for the troop list, read by index in BindItemData. RefreshView fills it with only
        /// the troops whose playerID is not 0.
        /// </summary>
        private List<MailTroopInfo> mMailTroopInfos = new List<MailTroopInfo>();
        public UILedgerTroopCheck() { }
        public UILedgerTroopCheck(GameObject go) { this.GameObject = go; }
        private void OnAutoLoad()
        {
            mGoItem = mGo.FindByFullPath("Content/Item");
            mGoTroop = mGo.FindByFullPath("Troop");
            mChildGroupTroop = mGo.GetComponent<ChildGroupController>("Content");
            mTextNullTips = mGo.GetComponent<GARBEZOText>("NullTips");
            mTextTotalPower = mGo.GetComponent<GARBEZOText>("Troop/Content/Power/Txt");
            mTextTotalSoldier = mGo.GetComponent<GARBEZOText>("Troop/Content/Soldier/Txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Registers BindItemData as the callback the group uses to fill a TroopItem cell. Each
            // index it passes refers to mMailTroopInfos.
            mChildGroupTroop.AddRefreshBarEvent<TroopItem>(BindItemData);
        }

        public void Show(TGS.MailDataEx mailDataEx)
        {
            base.Show();
            mMailData = mailDataEx;
            RefreshView();
        }
        private void RefreshView()
        {
            // Without detail info nothing is refreshed, so the totals, the list and the tips keep
            // what the previous mail showed.
            if (mMailData.MailTypeDetailInfo == null)
            {
                return;
            }
            // totalSoldierTroop adds up each troop's power, and totalSoldierTime adds up the
            // totalCount of every soldier entry.
            long totalSoldierTroop = 0;
            long totalSoldierTime = 0;
            MailScoutExtraInfo mailScout = mMailData.MailTypeDetailInfo.scoutInfo;
            // The list is cleared before filling so that showing another mail does not append to
            // the previous mail's rows.
            mMailTroopInfos.Clear();
            if (mailScout != null)
            {
                mRightName = UIHelper.GetUnitName(mailScout.unitType, mailScout.typeID);
                mRightImage = UIHelper.GetUnitHeadIcon(mailScout.unitType, mailScout.typeID);
            }
            // The totals count every troop, including the one with playerID 0 that is left out of
            // the list. For example, a troop with playerID 5 (power 100, soldiers 10 and 20) and
            // one with playerID 0 (power 50, soldiers 5) give power 150 and soldiers 35, but only
            // one row.
            if (mailScout != null && mailScout.troops is { Count: > 0 })
            {
                foreach (var mailTroopInfo in mailScout.troops)
                {
                    if (mailTroopInfo.playerID != 0)
                    {
                        mMailTroopInfos.Add(mailTroopInfo);
                    }

                    foreach (var soldierInfo in mailTroopInfo.soldierInfos)
                    {
                        totalSoldierTime += soldierInfo.totalCount;
                    }

                    totalSoldierTroop += mailTroopInfo.power;
                }
            }

            UIHelper.SetLongText(mTextTotalPower, totalSoldierTroop);
            UIHelper.SetLongText(mTextTotalSoldier, totalSoldierTime);
            // With no listed troop, the tips replace the list. The totals above are still written,
            // so they can be non-zero while the list is empty.
            if (mMailTroopInfos.Count == 0)
            {
                mTextNullTips.gameObject.SetActive(true);
                mChildGroupTroop.gameObject.SetActive(false);
                return;
            }

            mTextNullTips.gameObject.SetActive(false);
            mChildGroupTroop.gameObject.SetActive(true);
            // Sets the number of cells; the group then calls BindItemData for each index.
            mChildGroupTroop.RefreshChildCount(mMailTroopInfos.Count);
        }
        private void BindItemData(int index, TroopItem model)
        {
            model.BindData(mMailTroopInfos[index]);
        }

        /// <summary>
        /// Builds the share payload from the name and icon RefreshView stored. Both are null until
        /// a mail with scout info has been shown.
        /// </summary>
        public ChatShareMailInfo GetChatShareMailInfo()
        {
            return new ChatShareMailInfo()
            {
                contentTid = "Text_Log_Share_Tips_03",
                imageDK = mRightImage,
                contentParams = {mRightName}
            };
        }

        /// <summary>
        /// One expandable row per troop. Its header holds the player name, the avatar and two power
        /// lines. A hidden Info panel holds the heroes and soldiers, and BtnShow toggles it.
        /// </summary>
        private class TroopItem : UIWidget
        {
            private GameObject mGoInfo;
            private GameObject mGoUIPlayerAvatar;
            private GameObject mGoImgUp;
            private GameObject mGoImgDown;
            private GameObject mGoTxt;
            private ChildGroupController mChildGroupHero;
            private ChildGroupController mChildGroupSoldier;
            private GARBEZOText mTextName;
            private ChildGroupController mChildGroupPower;
            private GameObject mBtnShow;

            /// <summary>
            /// Whether the Info panel is expanded. BindData resets it to collapsed each time a
            /// troop is bound.
            /// </summary>
            private bool mShowInfo;
            private UIPlayerAvatar mUIPlayerAvatar;
            private MailTroopInfo mMailTroopInfo;
            /// <summary>
            /// These are the backing lists for the power, hero and soldier child groups.
            /// RefreshView rebuilds them, and the Bind methods read them by index.
            /// </summary>
            private List<string> mPowerStrs = new List<string>();
            private List<MapHeroData> mHeroDatas = new List<MapHeroData>();
            private List<TroopSoldierDetailInfo> mTroopSoldierDetailInfos = new List<TroopSoldierDetailInfo>();
            public TroopItem() { }
            public TroopItem(GameObject go) { this.GameObject = go; }
            public GameObject GoInfo { get { return mGoInfo; } }
            public GameObject GoUIPlayerAvatar { get { return mGoUIPlayerAvatar; } }
            public GameObject GoImgUp { get { return mGoImgUp; } }
            public GameObject GoImgDown { get { return mGoImgDown; } }
            public GameObject GoTxt { get { return mGoTxt; } }
            public ChildGroupController ChildGroupHero { get { return mChildGroupHero; } }
            public ChildGroupController ChildGroupSoldier { get { return mChildGroupSoldier; } }
            public GARBEZOText TextName { get { return mTextName; } }
            public ChildGroupController ChildGroupPower { get { return mChildGroupPower; } }
            public GameObject BtnShow { get { return mBtnShow; } }
            private void OnAutoLoad()
            {
                mGoInfo = mGo.FindByFullPath("Info");
                mGoUIPlayerAvatar = mGo.FindByFullPath("Troop/UIPlayerAvatar");
                mGoImgUp = mGo.FindByFullPath("Troop/BtnShow/ImgUp");
                mGoImgDown = mGo.FindByFullPath("Troop/BtnShow/ImgDown");
                mGoTxt = mGo.FindByFullPath("Troop/Power/Txt");
                mChildGroupHero = mGo.GetComponent<ChildGroupController>("Info/Hero/Content");
                mChildGroupSoldier = mGo.GetComponent<ChildGroupController>("Info/Soldier/Content");
                mTextName = mGo.GetComponent<GARBEZOText>("Troop/Name");
                mChildGroupPower = mGo.GetComponent<ChildGroupController>("Troop/Power");
                mBtnShow = mGo.FindByFullPath("Troop/BtnShow");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnShow, OnBtnShowTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                // The avatar widget is created once per item in OnLoad and reused by every later
                // BindData.
                mUIPlayerAvatar = (UIPlayerAvatar)this.WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
                mChildGroupPower.AddRefreshBarEvent<PowerItem>(BindPowerItemData);
                mChildGroupHero.AddRefreshBarEvent<UIHeroSquareUnit>(BindHeroItemData);
                mChildGroupSoldier.AddRefreshBarEvent<UITroopSoldierItem>(BindSoldierItemData);
            }

            public void BindData(MailTroopInfo mailTroopInfo)
            {
                mMailTroopInfo = mailTroopInfo;
                mShowInfo = false;
                RefreshView();
            }

            private void RefreshView()
            {
                // Loads the player's cached basic info by playerID. The callback receives it and
                // shows its BasicInfo on the avatar.
                UIHelper.ShowPlayerBasicCacheInfo(mMailTroopInfo.playerID, mTextName, mUIPlayerAvatar, null, null, "", true, p =>
                {
                    mUIPlayerAvatar.Show(p.BasicInfo);
                });

                mHeroDatas.Clear();
                mHeroDatas.AddRange(mMailTroopInfo.heroDatas);
                // An empty hero list gets one default MapHeroData, so the hero group still shows
                // one cell.
                if (mHeroDatas.Count == 0)
                {
                    mHeroDatas.Add(new MapHeroData());
                }
                mChildGroupHero.RefreshChildCount(mHeroDatas.Count);

                mTroopSoldierDetailInfos.Clear();
                mTroopSoldierDetailInfos.AddRange(mMailTroopInfo.soldierInfos);
                mChildGroupSoldier.RefreshChildCount(mTroopSoldierDetailInfos.Count);

                // Sums this row's soldier total for its own header, separately from the grand
                // total in the parent widget.
                var totalSoldier = mTroopSoldierDetailInfos.Sum(soldierInfo => soldierInfo.totalCount);
                mPowerStrs.Clear();
                // The header gets two lines, the troop power and the soldier total. mPowerStrs
                // feeds them to the PowerItem cells by index.
                mPowerStrs.Add(LocalizationMgr.Format("Text_Log_Power_01", UIHelper.ThreeDigitsCommaSeparated(mMailTroopInfo.power)));
                mPowerStrs.Add(LocalizationMgr.Format("Text_Log_Power_02", UIHelper.ThreeDigitsCommaSeparated(totalSoldier)));
                mChildGroupPower.RefreshChildCount(mPowerStrs.Count);

                // Applies the collapsed state that BindData set.
                RefreshInfo();
            }

            private void RefreshInfo()
            {
                // ImgDown shows while the panel is expanded, and ImgUp shows while it is
                // collapsed.
                mGoImgDown.SetActive(mShowInfo);
                mGoImgUp.SetActive(!mShowInfo);
                mGoInfo.SetActive(mShowInfo);
            }

            private void BindPowerItemData(int index, PowerItem model)
            {
                model.Show(mPowerStrs[index]);
            }

            private void BindHeroItemData(int index, UIHeroSquareUnit model)
            {
                var mapHeroData = mHeroDatas[index];
                model.RefreshHero(mapHeroData.cfgID, mapHeroData.level, mapHeroData.starLevel, mapHeroData.starStep, true, true, true, false, mapHeroData.dressCfgID);
            }

            private void BindSoldierItemData(int index, UITroopSoldierItem model)
            {
                model.Refresh(mTroopSoldierDetailInfos[index].soldierId, mTroopSoldierDetailInfos[index].totalCount);
            }

            private void OnBtnShowTrigger(GameObject go, PointerEventData data)
            {
                // This only toggles visibility; RefreshView has already filled the lists.
                mShowInfo = !mShowInfo;
                RefreshInfo();
            }
        }

        /// <summary>
        /// Text cell of the power header. The empty path binds the GARBEZOText on this item's own
        /// object.
        /// </summary>
        private class PowerItem : UIWidget
        {
            private GARBEZOText mTextContent;
            public PowerItem() { }
            public PowerItem(GameObject go) { this.GameObject = go; }
            public GARBEZOText TextContent { get { return mTextContent; } }
            private void OnAutoLoad()
            {
                mTextContent = mGo.GetComponent<GARBEZOText>("");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            public void Show(string content)
            {
                mTextContent.text = content;
            }
        }
    }
}
