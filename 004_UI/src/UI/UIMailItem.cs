/*
 * Draws one row of the mail list and opens the matching detail window when tapped. Show keeps the
 * brief at the given index and draws the time, the sender or receiver, the read state and the
 * unclaimed-attachment box. Read-flag and attachment-claim events redraw the row. The row's avatar
 * is a child UIPlayerAvatar widget, created once the auto-loaded references exist.
 */
namespace UI
{
    using System.Collections.Generic;
    using GameCommon;
    using GameCommon.Cfg;
    using GameCommon.Mail;
    using GameEvent;
    using GARBEZO;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using alteria;

    public class UIMailItem : UIWidget
    {
        public UIMailItem() { }
        public UIMailItem(GameObject go) => this.GameObject = go;

        #region 自动生成代码
        /* 自动生成 注意不要删 */
        private GameObject mGoBGReaded;
        private GameObject mGoAward;
        private GameObject mGoUIPlayerAvatar;
        private GARBEZOText mTextTime;
        private GARBEZOText mTextName;
        private GARBEZOText mTextDescribe;
        private GARBEZOImage mImageMailIcon;
        private GARBEZOText mTextPlayerName;
        private GARBEZOImage mImageMailFrame;

        private void OnAutoLoad()
        {
            this.mGoBGReaded = this.mGo.FindByFullPath("BG_Readed");
            this.mGoAward = this.mGo.FindByFullPath("sp_award_box");
            this.mGoUIPlayerAvatar = this.mGo.FindByFullPath("UIPlayerAvatar");
            this.mTextTime = this.mGo.GetComponent<GARBEZOText>("lab_time");
            this.mTextName = this.mGo.GetComponent<GARBEZOText>("lab_name");
            this.mTextDescribe = this.mGo.GetComponent<GARBEZOText>("lab_describe");
            this.mImageMailIcon = this.mGo.GetComponent<GARBEZOImage>("UIPlayerAvatar/Root/Mask/Icon");
            this.mTextPlayerName = this.mGo.GetComponent<GARBEZOText>("playerName");
            this.mImageMailFrame = this.mGo.GetComponent<GARBEZOImage>("UIPlayerAvatar/Root/Frame");
            
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.mGo, this.OnBtnItemTrigger);
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Needs mGoUIPlayerAvatar, which OnAutoLoad sets, so it must come after that call.
            this.mPlayerAvatar = (UIPlayerAvatar)this.WidgetContainer.AddSingle<UIPlayerAvatar>(this.mGoUIPlayerAvatar);
        }
        /* 自动生成 注意不要删 */
        #endregion

        private IReadOnlyList<TGS.MailBriefEx> mMailBriefs;
        private TGS.MailBriefEx mMailBrief;
        private int mIndex;
        /// <summary>
        /// index must lie within mailBriefs. The list and index are kept alongside the selected
        /// brief.
        /// </summary>
        public void Show(IReadOnlyList<TGS.MailBriefEx> mailBriefs, int index)
        {
            this.mMailBriefs = mailBriefs;
            this.mIndex = index;
            this.Show(mailBriefs[index]);
        }
        

        private void Show(TGS.MailBriefEx mailBrief)
        {
            this.mMailBrief = mailBrief;
            this.RefreshView();
        }

        protected override void RegisterEvent()
        {
            // Read-flag changes carry no mail IDs, so every row redraws. Attachment notices list
            // mail IDs, and only matching rows redraw.
            EventMgr.I.RegisterEvent(TEventType.SetReadFlags, OnSetReadFlags, this);
            EventMgr.I.RegisterEvent<List<long>>(TEventType.GetMailAttachmentNtf, OnGetMailAttachmentNtf, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }
        
        private void OnSetReadFlags()
        {
            this.RefreshView();
        }

        private void OnGetMailAttachmentNtf(List<long> mailIds)
        {
            if (mailIds.Contains(this.mMailBrief.MailId))
            {
                this.RefreshView();
            }
        }

        private UIPlayerAvatar mPlayerAvatar;
        private void RefreshView()
        {
            // CreateTime is cast to long for the date formatter.
            this.mTextTime.text = UIHelper.FormatDateTime((long)this.mMailBrief.CreateTime, "CustomFormatLongDateShortTime");
            // 显示附件
            bool isShowAward = MailConst.HasAttachment(this.mMailBrief.HasAttachment)
                && !this.mMailBrief.IsGetAttachment();
            // The box shows only while the mail has an attachment that has not yet been collected.
            this.mGoAward.SetActive(isShowAward);

            // 标记已读
            this.mGoBGReaded.SetActive(this.mMailBrief.IsRead());
            // The frame is hidden for every box type before the switch picks the name and avatar.
            this.mImageMailFrame.gameObject.SetActive(false);
            switch (this.mMailBrief.BoxId)
            {
                case MailConst.MAIL_BOX_TYPE_PERSONAL:
                {
                    this.mTextName.text = this.mMailBrief.From;
                    // A From value that parses as a number is taken as a player ID, and the player
                    // cache fills the name and avatar. Otherwise the raw From text stays as the
                    // name and the brief's own avatar is shown. For example, "10234" goes through
                    // the cache, while a non-numeric name does not.
                    if (long.TryParse(this.mMailBrief.From, out long serverId))
                    {
                        UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(serverId, this.mTextName,
                            this.mPlayerAvatar, null, null);
                    }
                    else
                    {
                        this.mPlayerAvatar.Show(new UIPlayerAvatar.CustomData(this.mMailBrief.Avatar, 0));
                    }

                    break;
                }

                case MailConst.MAIL_BOX_TYPE_SENT:
                {
                    this.mTextName.text = this.mMailBrief.To;
                    // Sent mail mirrors the personal case but uses the To field, so the row names
                    // the receiver.
                    if (long.TryParse(this.mMailBrief.To, out long serverId))
                    {
                        UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(serverId, this.mTextName,
                            this.mPlayerAvatar, null, null);
                    }
                    else
                    {
                        this.mPlayerAvatar.Show(new UIPlayerAvatar.CustomData(this.mMailBrief.Avatar, 0));
                    }

                    break;
                }

                default:
                {
                    // Any other box shows the mail title in the name label, with the brief's
                    // avatar.
                    this.mTextName.text = this.mMailBrief.Title;
                    this.mPlayerAvatar.Show(new UIPlayerAvatar.CustomData(this.mMailBrief.Avatar, 0));
                    break;
                }
            }
        }

        private void OnBtnItemTrigger(GameObject go, PointerEventData data)
        {
            // 标记已读
            if (!this.mMailBrief.IsRead())
            {
                // The read flag is set before routing, so it is set even when the type has no
                // config or no supported window.
                TgsHelper.Instance.SetReadFlag(this.mMailBrief.MailId);
            }
            var cfg = CMailType.I(this.mMailBrief.MailType);
            if (cfg == null)
            {
                return;
            }
            // UIType picks the window. Rank mails get the rank view, the four report types are
            // only logged, and anything else opens the general detail view; each opens as a
            // sub-window of UIMail.
            switch (cfg.UIType)
            {
                case (int)MailUIType.Rank:
                    WndMgr.ShowAsSub<UIMail, UIMailRank>(new UIMailRanklData()
                    {
                        MailBrief = this.mMailBrief
                    });
                    break;
                case (int)MailUIType.Report:
                case (int)MailUIType.BossReport:
                case (int)MailUIType.WorldBossReport:
                case (int)MailUIType.ExploreReport:
                    D.I?.ErrorFormat("don't support mail ui type {0}", cfg.UIType);
                    break;
                default:
                    WndMgr.ShowAsSub<UIMail, UIMailDetail>(new UIMailDetailData()
                    {
                        MailBrief = this.mMailBrief
                    });
                    break;
            }
        }
    }
}
