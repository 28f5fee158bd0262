/*
 * Renders the troop section of a battle mail as two row lists, the player side and the enemy side,
 * both taken from the mail's battle extra info. Show(MailDataEx) stores the mail and rebuilds both
 * lists. Each ChildGroupController is then resized, and its registered callback fills each
 * TroopItem row from the list entry at the same index. For the PvPPlayer and
 * DefendInSelfLandHasCover UI types, rows with a nonzero playerID go into the lists, and the
 * playerID 0 entry is handed to a UILedgerUnionTroop panel for that side. Each TroopItem shows a
 * name, an avatar and four summary lines, plus a hero and soldier breakdown that its button
 * expands and collapses.
 */
using System.Collections.Generic;
using alteria;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO.Localization;
using UI;
using System.Linq;
using TGS;

namespace UI
{
    public class UILedgerTroop : UIWidget
    {
        private GameObject mGoTroopItem;
        private GameObject mGoUILedgerUnionTroop;
        private GameObject mGoUILedgerUnionTroopEnemy;
        private ChildGroupController mChildGroupTroop;
        private ChildGroupController mChildGroupTroopEnemy;

        /// <summary>
        /// Player-side row data. RefreshView rebuilds it before resizing mChildGroupTroop, because
        /// BindItemData indexes into it and the row count must match the list length.
        /// </summary>
        private List<MailTroopInfo> mMailTroopInfos = new List<MailTroopInfo>();
        private List<MailTroopInfo> mMailTroopInfosEnemy = new List<MailTroopInfo>();

        /// <summary>
        /// Set only by Show(MailDataEx). RefreshView and both row binders read it, so that Show
        /// must run before any refresh.
        /// </summary>
        private MailDataEx mMailData;
        private UILedgerUnionTroop mUILedgerUnionTroop;
        private UILedgerUnionTroop mUILedgerUnionTroopEnemy;

        public UILedgerTroop() { }

        public UILedgerTroop(GameObject go)
        {
            GameObject = go;
            return;
        }

        /// <summary>
        /// Looks up child objects by path under the widget root, so these paths must match the
        /// prefab hierarchy.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTroopItem = mGo.FindByFullPath("Content/Content/Item");
            mGoUILedgerUnionTroop = mGo.FindByFullPath("Content/UILedgerUnionTroop");
            mGoUILedgerUnionTroopEnemy = mGo.FindByFullPath("ContentEnemy/UILedgerUnionTroop");
            mChildGroupTroop = mGo.GetComponent<ChildGroupController>("Content");
            mChildGroupTroopEnemy = mGo.GetComponent<ChildGroupController>("ContentEnemy");
        }

        /// <summary>
        /// OnAutoLoad runs first because the union panels and the row callbacks below use the
        /// objects it finds.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUILedgerUnionTroop = new UILedgerUnionTroop(mGoUILedgerUnionTroop);
            mUILedgerUnionTroopEnemy = new UILedgerUnionTroop(mGoUILedgerUnionTroopEnemy);

            // The callbacks receive a row index and that row's TroopItem widget, and fill the
            // widget from the list entry at that index.
            mChildGroupTroop.AddRefreshBarEvent<TroopItem>(BindItemData);
            mChildGroupTroopEnemy.AddRefreshBarEvent<TroopItem>(BindItemDataEnemy);
        }

        protected override void OnShow()
        {
            base.OnShow();

            mUILedgerUnionTroop.Show();
            mUILedgerUnionTroopEnemy.Show();
        }

        /// <summary>
        /// Hides the union panels before the base hide, the reverse of the order in OnShow.
        /// </summary>
        protected override void OnHide()
        {
            mUILedgerUnionTroop.Hide();
            mUILedgerUnionTroopEnemy.Hide();
            base.OnHide();
        }

        /// <summary>
        /// The base Show runs before the mail is stored, so RefreshView is called explicitly once
        /// mMailData holds the new mail.
        /// </summary>
        public void Show(MailDataEx mailDataEx)
        {
            Show();
            mMailData = mailDataEx;
            RefreshView();
        }

        /// <summary>
        /// Returns early, with both lists and the row counts left as they were, when the mail type
        /// has no config or the mail has no detail info.
        /// </summary>
        private void RefreshView()
        {
            CMailTypeCfg mailTypeCfg = CMailType.I(mMailData.MailType);
            if (mailTypeCfg == null)
                return;

            if (mMailData.MailTypeDetailInfo == null)
                return;

            // Null when the detail info has no battleExtraInfo, which leaves the player list empty
            // unless a later branch fills it.
            MailTroopBattleExtraInfo playerBattleInfo = mMailData.MailTypeDetailInfo.battleExtraInfo?.playerBattleInfo;

            mMailTroopInfos.Clear();
            // A non-empty troops list wins. Otherwise the side's totalTroop becomes the single
            // row, and with neither the list stays empty. For example, troops with playerIDs 0,
            // 101 and 102 under PvPPlayer give rows 101 and 102. Under any other UI type, all
            // three become rows.
            if (playerBattleInfo != null && playerBattleInfo.troops != null && playerBattleInfo.troops.Count > 0)
            {
                mMailTroopInfos.AddRange(
                    mailTypeCfg.UIType switch
                    {
                        (int)MailUIType.PvPPlayer or (int)MailUIType.DefendInSelfLandHasCover =>
                            playerBattleInfo.troops.Where(t => t.playerID != 0),
                        _ => playerBattleInfo.troops,
                    }
                );
            }
            else if (playerBattleInfo?.totalTroop != null)
            {
                mMailTroopInfos.Add(playerBattleInfo.totalTroop);
            }
            // Resizing the group to the list length; a count of zero leaves no player rows.
            mChildGroupTroop.RefreshChildCount(mMailTroopInfos.Count);

            // The enemy side follows the same selection rules as the player side above.
            MailTroopBattleExtraInfo enemyBattleInfo = mMailData.MailTypeDetailInfo.battleExtraInfo?.enemyBattleInfo;

            mMailTroopInfosEnemy.Clear();
            if (enemyBattleInfo != null && enemyBattleInfo.troops != null && enemyBattleInfo.troops.Count > 0)
            {
                mMailTroopInfosEnemy.AddRange(
                    mailTypeCfg.UIType switch
                    {
                        (int)MailUIType.PvPPlayer or (int)MailUIType.DefendInSelfLandHasCover =>
                            enemyBattleInfo.troops.Where(t => t.playerID != 0),
                        _ => enemyBattleInfo.troops,
                    }
                );
            }
            else if (enemyBattleInfo?.totalTroop != null)
            {
                mMailTroopInfosEnemy.Add(enemyBattleInfo.totalTroop);
            }
            mChildGroupTroopEnemy.RefreshChildCount(mMailTroopInfosEnemy.Count);
            // Hides the whole enemy group when it has no rows. For the two union UI types the
            // switch below turns it back on anyway, so this line must stay before the switch.
            mChildGroupTroopEnemy.gameObject.SetActive(mMailTroopInfosEnemy.Count > 0);

            switch (mailTypeCfg.UIType)
            {
                case (int)MailUIType.PvPPlayer:
                case (int)MailUIType.DefendInSelfLandHasCover:
                    mChildGroupTroopEnemy.gameObject.SetActive(true);
                    // Find yields null when no troop has playerID 0, and that null is what the
                    // union panel receives.
                    var playerBattleInfo4UnionTroopInfo = playerBattleInfo?.troops.Find(t => t.playerID == 0);
                    mUILedgerUnionTroop.Show(playerBattleInfo4UnionTroopInfo);
                    var enemyBattleInfo4UnionTroopInfo = enemyBattleInfo?.troops.Find(t => t.playerID == 0);
                    mUILedgerUnionTroopEnemy.Show(enemyBattleInfo4UnionTroopInfo);
                    break;

                // Mail types without union troops hide both union panels, so a panel shown for an
                // earlier mail does not stay visible.
                default:
                    mUILedgerUnionTroop.Hide();
                    mUILedgerUnionTroopEnemy.Hide();
                    break;
            }
        }

        /// <summary>
        /// The row index comes from the group. targetInfo may be null here and is passed through as
        /// is.
        /// </summary>
        private void BindItemData(int index, TroopItem model)
        {
            model.BindData(mMailTroopInfos[index], mMailData.MailTypeDetailInfo?.targetInfo);
        }

        private void BindItemDataEnemy(int index, TroopItem model)
        {
            model.BindData(mMailTroopInfosEnemy[index], mMailData.MailTypeDetailInfo?.targetInfo);
        }

        /// <summary>
        /// One troop row. It shows the troop's name, avatar and four summary lines, and has an
        /// expandable panel listing its heroes and soldier types.
        /// </summary>
        private class TroopItem : UIWidget
        {
            private GameObject mGoUIPlayerAvatar;
            private GameObject mGoInfo;
            private GameObject mGoItem;
            private GameObject mGoImgDown;
            private GameObject mGoImgUp;
            private GameObject mGoTxt;
            private GARBEZOText mTextName;
            private ChildGroupController mChildGroupHero;
            private ChildGroupController mChildGroupSoldier;
            private ChildGroupController mChildGroupPower;
            private GameObject mBtnShow;

            /// <summary>
            /// Expanded state of the detail panel. It starts collapsed and is reset on every
            /// BindData, so a reused row never keeps the state from its previous data.
            /// </summary>
            private bool mShowInfo = false;
            private MailTroopInfo mMailTroopInfo;
            private TargetInfoData mTargetInfoData;
            private UIPlayerAvatar mUIPlayerAvatar;
            /// <summary>
            /// The four summary strings, in the order the power rows are bound: power, total
            /// soldiers, power lost, deaths.
            /// </summary>
            private List<string> mPowerStrs = new List<string>();
            private List<MapHeroData> mHeroDatas = new List<MapHeroData>();
            private List<TroopSoldierDetailInfo> mTroopSoldierDetailInfos = new List<TroopSoldierDetailInfo>();

            public GameObject GoUIPlayerAvatar => mGoUIPlayerAvatar;
            public GameObject GoInfo => mGoInfo;
            public GameObject GoItem => mGoItem;
            public GameObject GoImgDown => mGoImgDown;
            public GameObject GoImgUp => mGoImgUp;
            public GameObject GoTxt => mGoTxt;
            public GARBEZOText TextName => mTextName;
            public ChildGroupController ChildGroupHero => mChildGroupHero;
            public ChildGroupController ChildGroupSoldier => mChildGroupSoldier;
            public ChildGroupController ChildGroupPower => mChildGroupPower;
            public GameObject BtnShow => mBtnShow;

            public TroopItem() { }

            public TroopItem(GameObject go)
            {
                GameObject = go;
                return;
            }

            /// <summary>
            /// The click listener is registered here, so it is attached once, when the widget
            /// loads.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoUIPlayerAvatar = mGo.FindByFullPath("Troop/UIPlayerAvatar");
                mGoInfo = mGo.FindByFullPath("Info");
                mGoItem = mGo.FindByFullPath("Info/Soldier/Content/Item");
                mGoImgDown = mGo.FindByFullPath("Troop/BtnShow/ImgDown");
                mGoImgUp = mGo.FindByFullPath("Troop/BtnShow/ImgUp");
                mGoTxt = mGo.FindByFullPath("Troop/Power/Txt");
                mTextName = mGo.GetComponent<GARBEZOText>("Troop/Name");
                mChildGroupHero = mGo.GetComponent<ChildGroupController>("Info/Hero/Content");
                mChildGroupSoldier = mGo.GetComponent<ChildGroupController>("Info/Soldier/Content");
                mChildGroupPower = mGo.GetComponent<ChildGroupController>("Troop/Power");
                mBtnShow = mGo.FindByFullPath("Troop/BtnShow");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnShow, OnBtnShowTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                // The avatar widget is created after OnAutoLoad, because it needs the avatar
                // object that OnAutoLoad found.
                mUIPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
                mChildGroupPower.AddRefreshBarEvent<PowerItem>(BindPowerItemData);
                mChildGroupHero.AddRefreshBarEvent<UIHeroSquareUnit>(BindHeroItemData);
                mChildGroupSoldier.AddRefreshBarEvent<SoldierInfoItem>(BindSoldierItemData);
            }

            public void BindData(MailTroopInfo mailTroopInfo, TargetInfoData targetInfoData)
            {
                mMailTroopInfo = mailTroopInfo;
                mTargetInfoData = targetInfoData;

                // Collapses the row before RefreshView, which ends by applying this state.
                mShowInfo = false;
                RefreshView();
            }

            private void RefreshView()
            {
                // A playerID of 0 means a non-player troop. A nonzero troopType is resolved
                // through the NPC troop config; otherwise the mail's target unit type and type ID
                // are used. If the config lookup returns null, the name and avatar are not
                // touched.
                if (mMailTroopInfo.playerID == 0)
                {
                    if (mMailTroopInfo.troopType != 0)
                    {
                        CUnitConfigTroopCfg cfgTroop = CUnitConfigTroop.I(mMailTroopInfo.npcTroopCfgID);
                        if (cfgTroop != null)
                        {
                            mTextName.text = cfgTroop.Name;
                            mUIPlayerAvatar.Show(new UIPlayerAvatar.CustomData(cfgTroop.DKHead));
                        }
                    }
                    else
                    {
                        IUnitConfigBase cfgUnitBase = UIHelper.GetUnitCfg(mTargetInfoData.unitType, mTargetInfoData.typeID);
                        if (cfgUnitBase != null)
                        {
                            mTextName.text = cfgUnitBase.Name;
                            mUIPlayerAvatar.Show(new UIPlayerAvatar.CustomData(cfgUnitBase.DKHead));
                        }
                    }
                }
                else
                {
                    // For a real player, the name and avatar are filled from that player's basic
                    // info. The callback shows the avatar from the BasicInfo it is given.
                    UIHelper.ShowPlayerBasicCacheInfo(mMailTroopInfo.playerID, mTextName, mUIPlayerAvatar,
                        null,null,"",true,(p=>
                            mUIPlayerAvatar.Show(p.BasicInfo)));
                }

                // When the troop has no heroes, one default MapHeroData is added. The hero group
                // then shows a single slot built from default field values instead of none.
                mHeroDatas.Clear();
                mHeroDatas.AddRange(mMailTroopInfo.heroDatas);
                if (mHeroDatas.Count == 0)
                {
                    mHeroDatas.Add(new MapHeroData());
                }
                mChildGroupHero.RefreshChildCount(mHeroDatas.Count);

                // The soldier rows mirror soldierInfos one to one. Unlike the hero list, an empty
                // soldier list produces no rows.
                mTroopSoldierDetailInfos.Clear();
                mTroopSoldierDetailInfos.AddRange(mMailTroopInfo.soldierInfos);
                mChildGroupSoldier.RefreshChildCount(mTroopSoldierDetailInfos.Count);

                // Sums across all soldier types. Totals of 500 and 300 with deaths of 40 and 10
                // give totalCount 800 and deathCount 50.
                int totalCount = 0;
                int deathCount = 0;
                foreach (TroopSoldierDetailInfo troopSoldierDetailInfo in mTroopSoldierDetailInfos)
                {
                    totalCount += troopSoldierDetailInfo.totalCount;
                    deathCount += troopSoldierDetailInfo.deathCount;
                }

                // The list is rebuilt on every refresh, so it always holds exactly four entries.
                // Each entry is a localized template filled with one formatted number.
                mPowerStrs.Clear();
                mPowerStrs.Add(LocalizationMgr.Format("Text_Log_Power_01", UIHelper.ThreeDigitsCommaSeparated(mMailTroopInfo.power)));
                mPowerStrs.Add(LocalizationMgr.Format("Text_Log_Power_02", UIHelper.ThreeDigitsCommaSeparated(totalCount)));
                mPowerStrs.Add(LocalizationMgr.Format("Text_Log_Power_03", UIHelper.ThreeDigitsCommaSeparated(mMailTroopInfo.losePower)));

                mPowerStrs.Add(LocalizationMgr.Format("Text_Log_Power_04", UIHelper.ThreeDigitsCommaSeparated(deathCount)));
                mChildGroupPower.RefreshChildCount(mPowerStrs.Count);
                // Applies the collapsed state that BindData set, so the row's icons and detail
                // panel match mShowInfo.
                RefreshInfo();
            }

            /// <summary>
            /// When expanded, ImgDown and the Info panel are visible; when collapsed, only ImgUp
            /// is.
            /// </summary>
            private void RefreshInfo()
            {
                mGoImgDown.SetActive(mShowInfo);
                mGoImgUp.SetActive(!mShowInfo);
                mGoInfo.SetActive(mShowInfo);
            }

            private void BindPowerItemData(int index, PowerItem model)
            {
                model.Show(mPowerStrs[index]);
            }

            /// <summary>
            /// A placeholder MapHeroData reaches here when the troop had no heroes, and its default
            /// field values are what get rendered.
            /// </summary>
            private void BindHeroItemData(int index, UIHeroSquareUnit model)
            {
                MapHeroData mHeroData = mHeroDatas[index];
                model.RefreshHero(mHeroData.cfgID,
                    mHeroData.level,
                    mHeroData.starLevel,
                    mHeroData.starStep,
                    true,
                    true,
                    true,
                    false,
                    mHeroData.dressCfgID
                );
            }

            private void BindSoldierItemData(int index, SoldierInfoItem model)
            {
                model.BindData(mTroopSoldierDetailInfos[index]);
            }

            /// <summary>
            /// Only flips visibility. The hero and soldier rows were already bound in RefreshView
            /// and are not rebuilt here.
            /// </summary>
            private void OnBtnShowTrigger(GameObject go, PointerEventData data)
            {
                mShowInfo = !mShowInfo;
                RefreshInfo();
            }
        }

        /// <summary>
        /// Single text row in a troop's power group, set from one of the four summary strings.
        /// </summary>
        private class PowerItem : UIWidget
        {
            private GARBEZOText mTextContent;

            public GARBEZOText TextContent => mTextContent;

            public PowerItem() { }

            public PowerItem(GameObject go)
            {
                GameObject = go;
                return;
            }

            private void OnAutoLoad()
            {
                // The empty path takes the GARBEZOText on the item's own root object.
                mTextContent = mGo.GetComponent<GARBEZOText>("");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Replaces the text entirely; BindPowerItemData calls this with the string at the
            /// row's index.
            /// </summary>
            public void Show(string content)
            {
                mTextContent.text = content;
            }
        }

        /// <summary>
        /// One soldier type within a troop: its head icon plus its death, serious, minor and
        /// surviving counts.
        /// </summary>
        private class SoldierInfoItem : UIWidget
        {
            private GARBEZOImage mImageHead;
            private GARBEZOText mTextDeathNum;
            private GARBEZOText mTextSeriouslyNum;
            private GARBEZOText mTextMinorNum;
            private GARBEZOText mTextSurviveNum;

            private TroopSoldierDetailInfo mTroopSoldierDetailInfo;

            public GARBEZOImage ImageHead => mImageHead;
            public GARBEZOText TextDeathNum => mTextDeathNum;
            public GARBEZOText TextSeriouslyNum => mTextSeriouslyNum;
            public GARBEZOText TextMinorNum => mTextMinorNum;
            public GARBEZOText TextSurviveNum => mTextSurviveNum;

            public SoldierInfoItem() { }

            public SoldierInfoItem(GameObject go)
            {
                GameObject = go;
                return;
            }

            private void OnAutoLoad()
            {
                mImageHead = mGo.GetComponent<GARBEZOImage>("Hero/HeroHeadTemplate/Root/Frame/mask/Img_head");
                mTextDeathNum = mGo.GetComponent<GARBEZOText>("Num/DeathNum");
                mTextSeriouslyNum = mGo.GetComponent<GARBEZOText>("Num/SeriouslyNum");
                mTextMinorNum = mGo.GetComponent<GARBEZOText>("Num/MinorNum");
                mTextSurviveNum = mGo.GetComponent<GARBEZOText>("Num/SurviveNum");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Stores the soldier entry and redraws at once; called from BindSoldierItemData for
            /// each soldier row.
            /// </summary>
            public void BindData(TroopSoldierDetailInfo troopSoldierDetailInfo)
            {
                mTroopSoldierDetailInfo = troopSoldierDetailInfo;
                RefreshView();
            }

            /// <summary>
            /// The four counts are formatted with the same helper used for the troop summary lines.
            /// The head icon is set only when the soldier config exists; otherwise the image keeps
            /// whatever it showed before.
            /// </summary>
            private void RefreshView()
            {
                mTextDeathNum.text = UIHelper.ThreeDigitsCommaSeparated(mTroopSoldierDetailInfo.deathCount);
                mTextSeriouslyNum.text = UIHelper.ThreeDigitsCommaSeparated(mTroopSoldierDetailInfo.seriousCount);
                mTextMinorNum.text = UIHelper.ThreeDigitsCommaSeparated(mTroopSoldierDetailInfo.minorCount);
                mTextSurviveNum.text = UIHelper.ThreeDigitsCommaSeparated(mTroopSoldierDetailInfo.healthCount);
                CSoldierCfg cfgSoldier = CSoldier.I(mTroopSoldierDetailInfo.soldierId);
                if (cfgSoldier != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageHead, cfgSoldier.DKHeadIcon, false);
                }
            }
        }
    }
}
