/*
 * Shows one shared chat message and handles clicks on it. Refresh first hides every optional
 * sub-widget. It then tests the message's payloads in a fixed order (mail, union help, ship equip,
 * hero equip, item, hero, donation, NPC notice, news, marquee, hero secret, visit, sticker) and
 * passes the first one present to a Refresh* method that fills the title, the content text, the
 * icon, the button or one child widget. The payloads kept in fields are what Jump and the button
 * handler read later to decide where a click leads. One CancellationTokenSource, shared by the
 * marquee union lookup and the sticker viewer, is cancelled whenever the unit refreshes again or
 * hides.
 */
using Cysharp.Threading.Tasks;
using DataModel;
using Logic;
using System;
using System.Threading;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using GameCommon;
using alteria;
using GARBEZO.Localization;
using UnityEngine.UI;
using Const = GameCommon.Const;
using Cfg = GameCommon.Cfg;

namespace UI
{
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/Chat/UIShareUnit.prefab")]
    public class UIShareUnit : UIWidget, IUserDefineContentUIBase
    {
        public UIShareUnit()
        {
            
        }

        public UIShareUnit(GameObject go)
        {
            this.GameObject = go;
        }

        long mUnitID;

        UIPlayerAvatar mPlayerAvatar;

        UIWarehouseEquipItem mShipEquipItem;

        HeroEquipTemplate mHeroEquipTemplate;

        UIHeroSquareUnit mHeroSquareUnit;

        UIItemTemplate mUIItemTemplate;

        UnionHelpInfo mUnionHelpInfo;
        /// <summary>
        /// The last message passed to Refresh; the button handler reads its share type, and Jump
        /// falls back to it.
        /// </summary>
        ChatUserDefineInfo mInfo;
        ChatShareMailInfo mMailInfo;
        ShipEquipData mShipEquipInfo;
        HeroEquipData mHeroEquipInfo;
        EndowItemData mEndowItemData;
        ChatShareHeroInfo mChatShareHeroInfo;
        ChatShareActivityDonateInfo mDonateInfo;
        NpcChatInfo mNpcChatInfo;
        ChatShareNewsInfo mNewsInfo;
        ChatShareHeroSecretInfo mHeroSecretInfo;
        ChatShareVisitInfo mVisitInfo;
        ChatShareHeroStickerInfo mHeroStickerInfo;
        ChatAnnounceMarqueeInfo mMarqueeInfo;
        
        /// <summary>
        /// Holds the token source for the current async work; CancelCts cancels it, disposes it and
        /// sets it to null, so each new task gets a new source.
        /// </summary>
        private CancellationTokenSource mCts;

        private GameObject mGoHeroEquipTemplate;
        private GameObject mGoUIWarehouseEquip;
        private GameObject mGoUIItemTemplate;
        private GameObject mGoUIPlayerAvatar;
        private GameObject mGoHeroSquareTemplate;
        private GameObject mGoButton;
        private GARBEZOText mGARBEZOTextTxtContent;
        private GARBEZOText mGARBEZOTextTxtTitle;
        private GARBEZOText mGARBEZOTextTxtCoordinate;
        private GARBEZOImage mGARBEZOImageIcon;
        private GARBEZOText mGARBEZOTextGARBEZOText;
        private GameObject mBtnButton;

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The child widgets are bound to objects that OnAutoLoad found, so OnAutoLoad has to
            // run first.
            mShipEquipItem = (UIWarehouseEquipItem)WidgetContainer.AddSingle<UIWarehouseEquipItem>(mGoUIWarehouseEquip);
            mHeroEquipTemplate = (HeroEquipTemplate)WidgetContainer.AddSingle<HeroEquipTemplate>(mGoHeroEquipTemplate);
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            mHeroSquareUnit = (UIHeroSquareUnit)WidgetContainer.AddSingle<UIHeroSquareUnit>(mGoHeroSquareTemplate);
            mUIItemTemplate = (UIItemTemplate)WidgetContainer.AddSingle<UIItemTemplate>(mGoUIItemTemplate);
        }

        private void OnAutoLoad()
        {
            mGoHeroEquipTemplate = mGo.FindByFullPath("Share/Coordinate/HeroEquipTemplate");
            mGoUIWarehouseEquip = mGo.FindByFullPath("Share/Coordinate/UIWarehouseEquip");
            mGoUIItemTemplate = mGo.FindByFullPath("Share/Coordinate/UIItemTemplate");
            mGoUIPlayerAvatar = mGo.FindByFullPath("Share/Coordinate/UIPlayerAvatar");
            mGoHeroSquareTemplate = mGo.FindByFullPath("Share/Coordinate/HeroSquareTemplate");
            mGoButton = mGo.FindByFullPath("Share/Coordinate/Button");
            mGARBEZOTextTxtContent = mGo.GetComponent<GARBEZOText>("Share/Coordinate/txt_content");
            mGARBEZOTextTxtTitle = mGo.GetComponent<GARBEZOText>("Share/Coordinate/txt_title");
            mGARBEZOTextTxtCoordinate = mGo.GetComponent<GARBEZOText>("Share/Coordinate/txt_Coordinate");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Share/Coordinate/icon");
            mGARBEZOTextGARBEZOText = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Button/GARBEZOText");
            mBtnButton = mGo.FindByFullPath("Share/Coordinate/Button");
            // The listener is registered once at load; OnBtnButtonTrigger picks its action from
            // whichever message was refreshed last.
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnButton, OnBtnButtonTrigger, false);
        }


        protected override void OnHide()
        {
            // Cancels async work started for the current message before the unit hides.
            CancelCts();
            base.OnHide();
        }

        private void CancelCts()
        {
            if (mCts == null)
            {
                return;
            }

            // Setting the field to null afterwards makes a second call return at the null check
            // above.
            mCts.Cancel();
            mCts.Dispose();
            mCts = null;
        }

        public void Refresh(ChatUserDefineInfo info, bool bTranslate)
        {
            // Shown first, so the unit is visible even when no payload matches and only the
            // fallback title and content are set.
            Show();

            // A new message replaces the old one, so work started for the previous message is
            // cancelled.
            CancelCts();

            // The title starts as the message content. Most branches write only the content line,
            // while union help, monument marquee, visit, sticker and the plain fallback overwrite
            // the title.
            mGARBEZOTextTxtTitle.text = info.Content;
            mInfo = info;
            mMailInfo = info.shareInfo?.mailInfo;

            // Every optional piece is hidden here, and each branch turns on only what it needs, so
            // a reused unit shows nothing left over from its previous message.
            mGARBEZOTextTxtCoordinate.gameObject.SetActive(false);
            mShipEquipItem.Hide();
            mHeroEquipTemplate.Hide();
            mPlayerAvatar.Hide();
            mUIItemTemplate.Hide();
            mHeroSquareUnit.Hide();
            mHeroEquipInfo = null;
            mHeroStickerInfo = null;
            mBtnButton.SetActive(false);
            mGARBEZOImageIcon.gameObject.SetActive(false);

            if (mMailInfo != null)
            {
                RefreshMailInfo();
                return;
            }

            // Apart from the hero-equip and sticker fields cleared above, fields checked after an
            // early return keep whatever the previous message put in them.
            // Jump tests mail, help, equip and item first, so this order matters.
            mUnionHelpInfo = info.shareInfo?.unionHelpInfo?.helpInfo;

            if (mUnionHelpInfo != null)
            {
                RefreshUnionHelpInfo();
                return;
            }


            mShipEquipInfo = info.shareInfo?.shipEquipInfo?.equipInfo;

            if (mShipEquipInfo != null)
            {
                RefreshShipEquipnfo();
                return;
            }

            mHeroEquipInfo = info.shareInfo?.heroEquipInfo?.equipInfo;

            if (mHeroEquipInfo != null)
            {
                RefreshHeroEquipnfo();
                return;
            }

            mEndowItemData = info.shareInfo?.itemInfo?.itemInfo;

            if (mEndowItemData != null)
            {
                // Only plain items and manufacture blueprints get a view. Any other item type
                // shows nothing extra but still returns, so no later payload is checked.
                if (mEndowItemData.itemType == (int)ItemType.ItemType_Item)
                {
                    RefreshItemData();
                    return;
                }

                if (mEndowItemData.itemType == (int) ItemType.ItemType_Manufacture)
                {
                    RefreshManufactureData();
                }

                return;
            }

            mChatShareHeroInfo = info.shareInfo?.heroInfo;

            if (mChatShareHeroInfo != null)
            {
                RefreshHeroData();
                return;
            }

            mDonateInfo = info.shareInfo?.activityDonateInfo;

            // A donation counts only when its activity id is above zero; missing info or an id of
            // 0 falls through to the NPC check.
            if ((mDonateInfo?.activityId ?? 0) > 0)
            {
                RefreshDonateInfo();
                return;
            }
            
            mNpcChatInfo = info.npcChatInfo;

            if (mNpcChatInfo!=null)
            {
                RefreshNpcInfo();
                return;
            }

            mNewsInfo = info.shareInfo?.newsInfo;
            if (mNewsInfo != null)
            {
                RefreshNewsInfo();
                return;
            }

            mMarqueeInfo = info.marqueeInfo;
            if (mMarqueeInfo != null)
            {
                // A marquee config with WhetherJump above zero turns on the button, and a click on
                // it reaches Jump through OnBtnButtonTrigger.
                var conf = GameCommon.Cfg.CMarqueeRuntips.I(mMarqueeInfo.cfgID);
                if (conf?.WhetherJump > 0)
                {
                    mBtnButton.SetActive(true);
                }

                var extraInfo = mMarqueeInfo?.detailInfo?.extraInfo;
                // Only a marquee that names both a union and a tile takes the async monument path.
                // Any other marquee keeps the button state and falls through to the hero-secret,
                // visit and sticker checks and finally to the plain title and content.
                if (extraInfo != null && extraInfo.unionID > 0 && extraInfo.tileID > 0)
                {
                    RefreshMonumentInfo().Forget();
                    return;
                }
            }

            mHeroSecretInfo = info.shareInfo?.heroSecretInfo;
            if (mHeroSecretInfo != null)
            {
                RefreshHeroSecretInfo();
                return;
            }
            
            mVisitInfo = info.shareInfo?.visitInfo;
            if (mVisitInfo != null)
            {
                this.mGARBEZOTextTxtTitle.text = info.shareInfo.Title;
                this.mGARBEZOTextTxtContent.text = info.Content;
                RefreshVisitInfo();
                return;
            }
            
            mHeroStickerInfo = info.shareInfo?.heroStickerInfo;
            if (mHeroStickerInfo != null)
            {
                this.mGARBEZOTextTxtTitle.text = info.shareInfo.Title;
                this.mGARBEZOTextTxtContent.text = info.Content;
                RefreshHeroStickerInfo();
                return;
            }

            // This is the fallback when no payload returned earlier: the message's own title and
            // content are shown.
            mGARBEZOTextTxtTitle.text = info.Title;
            mGARBEZOTextTxtContent.text = info.Content;
        }

        public void RefreshHeroStickerInfo()
        {
            this.mGARBEZOImageIcon.gameObject.SetActive(true);
            // The sticker's point value maps to a light-points level config id, and that config's
            // DKBG display key sets the icon.
            int stickerPointCfgID = Utils.HeroStickerUtils.GetStickerPointCfgId(mHeroStickerInfo.point);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, Cfg.CLightPointsLevel.I(stickerPointCfgID).DKBG);
        }
        
        public void RefreshVisitInfo()
        {
            // The visit button appears only when the visited player is not the local player.
            this.mBtnButton.SetActive(mVisitInfo.playerId != G.PlayerID);
        }
        


        public void RefreshHeroSecretInfo()
        {
            // Each argument is a localization key that is resolved to text before being formatted
            // into the fixed hero-secret sentence, so two keys become two resolved strings passed
            // in order.
            var argList = mHeroSecretInfo.args;
            object[] args = new object[argList.Count];

            for (int i = 0; i < argList.Count; i++)
            {
                args[i] = LocalizationMgr.Get(argList[i]);
            }

            mGARBEZOImageIcon.gameObject.SetActive(true);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, Cfg.CHero.I(mHeroSecretInfo.heroCfgId).DKHeadIcon);
            mGARBEZOTextTxtContent.text = LocalizationMgr.Format("Text_ChatShare_HeroSecret_Des", args);
        }

        public async UniTaskVoid RefreshMonumentInfo()
        {
            // Any earlier lookup is cancelled and a fresh source is made, and its token goes to
            // the union cache request.
            CancelCts();
            mCts = new CancellationTokenSource();
            var extraInfo = mMarqueeInfo.detailInfo.extraInfo;
            var unionCacheInfo = await G.Player.GetMeta<UnionMeta>().GetUnionCacheAsync(extraInfo.unionID, false, mCts.Token);
            
            // When the union is found, the first content argument is overwritten in place with the
            // union's server name before Title and Content are read. With an empty argument list
            // or no union, the marquee text is used as received.
            if (unionCacheInfo != null && mMarqueeInfo.detailInfo.contentArgs.Count > 0)
            {
                mMarqueeInfo.detailInfo.contentArgs[0] = unionCacheInfo.ShowServerName;
            }
            
            // These are set only after the await, so until the lookup finishes the unit shows the
            // title set at the start of Refresh.
            this.mGARBEZOTextTxtTitle.text = mMarqueeInfo.Title;
            this.mGARBEZOTextTxtContent.text = mMarqueeInfo.Content;
        }

        public void RefreshNewsInfo()
        {
            var argList = mNewsInfo.args;
            object[] args = new object[argList.Count];

            for (int i = 0; i < argList.Count; i++)
            {
                args[i] = LocalizationMgr.Get(argList[i]);
            }

            // The formatted news line goes through ConvertToDisplayShortText together with the
            // target text component, and then the button is relabelled and shown for the news
            // jump.
            this.mGARBEZOTextTxtContent.text =
                UIHelper.ConvertToDisplayShortText(LocalizationMgr.Format(mNewsInfo.content, args), this.mGARBEZOTextTxtContent);
            this.mGARBEZOTextGARBEZOText.text = LocalizationMgr.Get("Text_Share_alliance_btn");
            mBtnButton.SetActive(true);
        }

        public void RefreshNpcInfo()
        {
            // Only WonderOpen and WonderEnd write content; for other chat types the button is
            // still relabelled below.
            switch (mNpcChatInfo.chatType)
            {
                case alteria.NpcChatType.WonderOpen:
                    mGARBEZOTextTxtContent.text = LocalizationMgr.Get("Text_LairOpen_Content");
                    break;

                case alteria.NpcChatType.WonderEnd:
                    object[] args = new object[mNpcChatInfo.args.Count];
                    int i = 0;
                    foreach (string item in mNpcChatInfo.args)
                    {
                        // An argument that parses as a long goes through
                        // ThreeDigitsCommaSeparated, and any other argument is looked up as a
                        // localization key.
                        if (long.TryParse(item, out long number))
                        {
                            args[i++] = UIHelper.ThreeDigitsCommaSeparated(number);
                        }
                        else
                        {
                            args[i++] = LocalizationMgr.Get(item);
                        }
                    }
                    
                    // Four or more arguments select the text for a guild that occupies the wonder;
                    // fewer select the text for no occupant.
                    if (mNpcChatInfo.args.Count >= 4)
                    {
                        this.mGARBEZOTextTxtContent.text = LocalizationMgr.Format("Text_LairBattleResult_Content_GuildOccupy", args);
                    }
                    else
                    {
                        this.mGARBEZOTextTxtContent.text = LocalizationMgr.Format("Text_LairBattleResult_Content_NoBodyOccupy", args);
                    }

                    break;
            }
            
            this.mGARBEZOTextGARBEZOText.text = LocalizationMgr.Get("Text_Mail_Go_To_Btn");
            // The go-to button is offered only for WonderOpen notices.
            mBtnButton.SetActive(mNpcChatInfo.chatType == NpcChatType.WonderOpen);
        }
        
        public void RefreshDonateInfo()
        {
            mUIItemTemplate.Show();
            // A plain item record is built from the donation's item id and count, so the item
            // template shows it like any shared item.
            mUIItemTemplate.Refresh(new EndowItemData(){ itemType = (int)ItemType.ItemType_Item,itemID = mDonateInfo.itemId, num = mDonateInfo.num });
            // If the item config is missing, an empty string is looked up as the name.
            mGARBEZOTextTxtContent.text = LocalizationMgr.Format("Text_item_and_count", LocalizationMgr.Get(Cfg.CItem.I(mDonateInfo.itemId)?.Name??""), mDonateInfo.num);
        }

        public void RefreshHeroData()
        {
            mHeroSquareUnit.Show();

            var otherHeroeData = new HeroesData();

            // The shared equipment is copied into a fresh HeroesData under the same keys and
            // handed, with the season values, to the shared hero info before its square is drawn.
            foreach (var keyValue in mChatShareHeroInfo.heroEquipDatas)
            {
                otherHeroeData.storageEquips[keyValue.Key] = keyValue.Value;
            }

            mChatShareHeroInfo.heroInfo.SetOtherHeroesData(otherHeroeData, mChatShareHeroInfo.seasonNum,
                    mChatShareHeroInfo.seasonHeroVal, mChatShareHeroInfo.heroExtraInfo);
            mHeroSquareUnit.RefreshHero(mChatShareHeroInfo.heroInfo.cfgID, mChatShareHeroInfo.heroInfo.level,
                    mChatShareHeroInfo.heroInfo.starLevel,
                    mChatShareHeroInfo.heroInfo.starStep, false, true, true, false, mChatShareHeroInfo.heroInfo.dressCfgID, mChatShareHeroInfo.heroInfo.PowerCap);

            mGARBEZOTextTxtContent.text = LocalizationMgr.Get(Cfg.CHero.I(mChatShareHeroInfo.heroInfo.cfgID)?.Name ?? "");
        }

        public void RefreshManufactureData()
        {
            mUIItemTemplate.Show();
            // Manufacture shares hide the amount while plain items show it, and the flag is set
            // before each Refresh because both paths use the same template.
            mUIItemTemplate.ItemUnitView.showAmount = false;
            mUIItemTemplate.Refresh(mEndowItemData);
            mGARBEZOTextTxtContent.text = LocalizationMgr.Get(Cfg.CItem.I(mEndowItemData.itemID)?.Name ?? "");
        }

        public void RefreshItemData()
        {
            mUIItemTemplate.Show();
            mUIItemTemplate.ItemUnitView.showAmount = true;
            mUIItemTemplate.Refresh(mEndowItemData);
            mGARBEZOTextTxtContent.text = LocalizationMgr.Get(Cfg.CItem.I(mEndowItemData.itemID)?.Name ?? "");
        }

        public void RefreshHeroEquipnfo()
        {
            // The base text goes into the content line before the template is shown and refreshed.
            UIHelper.RefreshHeroEquipBaseInfo(mHeroEquipInfo, mGARBEZOTextTxtContent);
            mHeroEquipTemplate.Show();
            mHeroEquipTemplate.Refresh(mHeroEquipInfo,  true, true);
        }

        public void RefreshShipEquipnfo()
        {
            UIHelper.RefreshShipEquipBaseInfo(mShipEquipInfo, null, null, null, null, this.mGARBEZOTextTxtContent);
            mShipEquipItem.Show();
            mShipEquipItem.Refresh(mShipEquipInfo, true);
        }

        public void RefreshUnionHelpInfo()
        {
            // Union help replaces the title with a help description and shows the helped and
            // maximum counts, each passed through ThreeDigitsCommaSeparated.
            mGARBEZOTextTxtTitle.text = UIHelper.GetUnionHelpDesc(mUnionHelpInfo);
            string curNum = UIHelper.ThreeDigitsCommaSeparated(mUnionHelpInfo.helpedTimes);
            string allNum = UIHelper.ThreeDigitsCommaSeparated(mUnionHelpInfo.maxTimes);
            mGARBEZOTextTxtContent.text = LocalizationMgr.Format("Text_Guild_Assistant_Count", curNum, allNum);
        }

        public void RefreshMailInfo()
        {
            // An avatar is shown when the mail names a target player or carries an image key. The
            // player id wins, so the image key is used only when the id is 0.
            bool showAvatar = !string.IsNullOrEmpty(mMailInfo.imageDK) || mMailInfo.targetPlayerID != 0;
            mGoUIPlayerAvatar.SetActive(showAvatar);

            if (showAvatar)
            {
                if (mMailInfo.targetPlayerID != 0)
                {
                    mPlayerAvatar.Show(mMailInfo.targetPlayerID);
                }
                else
                {
                    mPlayerAvatar.Show(new UIPlayerAvatar.CustomData(mMailInfo.imageDK, 0));
                }
            }

            // Each content parameter is trimmed and resolved as a localization key, then formatted
            // into the contentTid text; any exception during this leaves the content empty.
            try
            {
                object[] args = new object[mMailInfo.contentParams.Count];

                for (int i = 0; i < mMailInfo.contentParams.Count; i++)
                {
                    args[i] = LocalizationMgr.Get(mMailInfo.contentParams[i].Trim());
                }

                mGARBEZOTextTxtContent.text = LocalizationMgr.Format(mMailInfo.contentTid, args);
            }
            catch (Exception)
            {
                mGARBEZOTextTxtContent.text = "";
            }
        }

        /// <summary>
        /// 超链接点击
        /// </summary>
        /// <param name="rect"></param>
        public bool Jump(RectTransform rect)
        {
            // Every branch that handles the click returns true; only the final fallback can return
            // false.
            if (mMailInfo != null)
            {
                UIHelper.ShowShareMail(mMailInfo.mailID);
                return true;
            }

            if (mUnionHelpInfo != null)
            {
                var unionMeta = G.Player.GetMeta<UnionMeta>();

                // Without a union, the click does nothing but is still reported as handled.
                if (unionMeta.HaveUnion)
                {
                    // Help that has expired by game time or has reached its maximum count shows a
                    // finished tip instead of opening a help view.
                    if (GameTime.Time > mUnionHelpInfo.expireTime || mUnionHelpInfo.helpedTimes >= mUnionHelpInfo.maxTimes)
                    {
                        UIHelper.PopTips("Text_Guild_Assistant_Finished_Tips");
                    }
                    else
                    {
                        if (mUnionHelpInfo.type == UnionHelpType.ActivityRevive)
                        {
                            // Activity-revive help asks for a fresh help list before opening the
                            // revive window with this help entry.
                            unionMeta.ReqPullUnionHelpList();
                            WndMgr.Show<UIActvReviveHelp>(
                                new UIActvReviveHelpData() { helpInfo = mUnionHelpInfo });
                        }
                        else
                        {
                            UIHelper.ShowUnionHelp();
                        }
                    }
                }

                return true;
            }

            if (mHeroEquipInfo != null)
            {
                WndMgr.Show<UIHeroEquipPreview>(new UIHeroEquipPreviewData() { idVal = mHeroEquipInfo, rect = rect, isShare = true });
                return true;
            }

            if (mShipEquipInfo != null)
            {
                WndMgr.Show<UIFixedTermEquipPreview>(new UIFixedTermEquipPreviewData() { idVal = mShipEquipInfo, rect = rect, isShare = true});
                return true;
            }

            if (mEndowItemData != null)
            {
                // A manufacture item opens the blueprint window; any other item type shows a
                // bubble tip anchored at the clicked rect.
                if (mEndowItemData.itemType == (int) ItemType.ItemType_Manufacture)
                {
                    WndMgr.Show<UIManufactureInfo>(
                        new ManufactureInfoData() { BpCfgID = mEndowItemData.itemID, isShare = true});
                } 
                else
                {
                    UIBubbleTip.ShowItemTips(mEndowItemData.itemID, 0, ArrowDir.YAxis, rect);
                }

                return true;
            }

            if (mChatShareHeroInfo != null)
            {
                WndMgr.Show<UIHeroInfo>(new UIHeroInfoData() { chatShareHeroInfo = mChatShareHeroInfo, isShare = true });
                return true;
            }

            if (mDonateInfo?.activityId > 0)
            {
                // A click on one's own donation request does nothing.
                if (mDonateInfo.playerId == G.PlayerID)
                {
                    return true;
                }
                // The message box describes the item, count and score. Its first callback is
                // empty, and the second sends the donation support request for this activity,
                // player, item and count.
                UIHelper.ShowMsgBoxOptions("Text_System_Promot_title", 
                    LocalizationMgr.Format("Text_Actv_Give_Popup_tip", LocalizationMgr.Get(Cfg.CItem.I(mDonateInfo.itemId)?.Name??""), mDonateInfo.num, mDonateInfo.score),
                    () => {},
                    () =>
                    {
                        G.Player?.GetMeta<ActivityMeta>()?.ReqDonateItemSupportHelp(mDonateInfo.activityId,mDonateInfo.playerId,mDonateInfo.itemId,mDonateInfo.num);
                    });
                return true;
            }

            if (mHeroStickerInfo != null)
            {
                if (mHeroStickerInfo.playerId == G.PlayerID)
                {
                    return true;
                }
                // The viewer for another player's stickers runs async under a fresh token, which a
                // later Refresh, hide or sticker click cancels.
                CancelCts();
                mCts = new CancellationTokenSource();
                UIHelper.ShowOtherHeroStickerAsync(mHeroStickerInfo.playerId,mCts.Token).Forget();
                return true;
            }

            // Anything not matched above falls back to the general chat jump for the whole
            // message.
            return UIHelper.GoToByChat(this.mInfo);
        }

        void OnBtnButtonTrigger(GameObject go, PointerEventData data)
        {
            // The button handles its own cases before Jump. A WonderOpen notice opens the wonder
            // list and closes the chat panel, but only for a player in a union.
            if (mNpcChatInfo?.chatType == NpcChatType.WonderOpen)
            {
                if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
                {
                    UIHelper.PopTips("Text_Need_Join_Alliance");
                    return;
                }
                
                WndMgr.Show<UIActvWonderList>(null);
                WndMgr.Hide<UIChatPanel>();
                return;
            }
            
            if (mInfo.shareInfo?.shareType == ChatShareType.NewsInfo)
            {
                //日报分享离开当天无效
                if (!GameTime.InSameDay(mNewsInfo.time))
                {
                    UIHelper.PopTips("Text_ChatNewsShare_NewsMissTips");
                    return;
                }
                // A news share opens the daily news UI at the index of the shared entry, which
                // Refresh stored in mNewsInfo.
                G.Player.GetMeta<DailyNewsMeta>().ShowUI(false,false,mNewsInfo.index);
                return;
            }
            
            if (mInfo.shareInfo?.shareType == ChatShareType.Visit)
            {
                // A visit needs the Like function unlocked. The local player's own visit does
                // nothing, and otherwise a message box leads to the async visit.
                if (!UIHelper.IsUnlock(Const.FunctionType.Like,false))
                {
                    UIHelper.PopTips("TXT_FunctionUnlock_Prompt_1056");
                    return;
                }
                var playerID = mInfo.shareInfo.visitInfo.playerId;
                if (playerID == G.PlayerID)
                {
                    return;
                }
                UIHelper.ShowMsgBoxOptions("Text_System_Promot_title","Text_Invite_visit_tip2",()=>
                {
                    UIHelper.GoToVisitPlayerAsync(playerID).Forget();
                });
                return;
            }

            // Any other share goes through Jump, with the button's rect as the anchor.
            this.Jump(go.transform as RectTransform);
        }
        
        #region IUserDefineContentUIBase

        /// <summary>
        /// The explicit interface members forward to the widget's own Show and Hide, so code that
        /// holds only the interface can still control visibility.
        /// </summary>
        void IUserDefineContentUIBase.Show()
        {
            base.Show();
        }

        void IUserDefineContentUIBase.Hide()
        {
            base.Hide();
        }

        #endregion
    }
}
