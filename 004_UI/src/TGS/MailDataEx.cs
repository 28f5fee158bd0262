/*
 * Wraps a full mail. It decodes the mail's reward attachments, takes its title from the cache
 * MailBriefEx fills, and builds localized content from the body and from optional Base64 protobuf
 * extra data. Rewards listed in the extra data are turned into item entries and also appended to
 * the attachment list. Flag queries go through MailData helpers on the mail base's flags.
 */
using GameCommon;
using GameCommon.Pool;
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using GARBEZO.Localization;
using UI;
using UnityEngine;
using GameCommon.Cfg;
using alteria;
using Newtonsoft.Json;
using GameCommon.Mail;

namespace TGS
{
    public class MailDataEx
    {
        private MailData mMailData;
        private List<EndowItemData> mMailEndowItemDatas;
        private string mContent;
        private const string DEFAULT_LANG = "en";

        public MailData MailData { get => mMailData; }
        public IReadOnlyList<EndowItemData> MailEndowItemDatas => mMailEndowItemDatas;
        /// <summary>
        /// Holds only the rewards built from extra data, and these are also included in
        /// MailEndowItemDatas.
        /// </summary>
        public IReadOnlyList<EndowItemData> MailExtraEndowItemDatas => mMailExtraEndowItemDatas;
        /// <summary>
        /// extra info in MailData
        /// </summary>
        public MailExtraInfo ExtraInfo { get; private set; }
        /// <summary>
        /// Null when there is no extra data or it did not decode to a MailExtraInfo.
        /// </summary>
        public MailTypeExtraInfo MailTypeDetailInfo => ExtraInfo?.extraInfo;
        public int MailType => mMailData.Base.Type;

        public bool IsCanShare()
        {
            var cfg = CMailType.I(MailType);
            if (cfg == null)
            {
                return false;
            }
            return MailConst.CanShareMailUIType.Contains(cfg.UIType);
        }

        /// <summary>
        /// Gives 0 when there is no extra info.
        /// </summary>
        public long JumpMailUniqueID => ExtraInfo?.jumpMailUniqueID ?? 0;
        public alteria.ReplayInfos ReplayInfos => ExtraInfo?.extraInfo?.replayInfo;

        private List<EndowItemData> mMailExtraEndowItemDatas = new List<EndowItemData>();

        public MailDataEx(MailData mailData)
        {
            mMailData = mailData;
            // The attachment is decoded as JSON first, then as a Base64 protobuf. If both fail,
            // only a warning is logged, and the list stays null unless extra rewards create it.
            if (MailConst.HasAttachment(mMailData.HasAttachment))
            {
                try
                {
                    var attachments = JsonConvert.DeserializeObject<MailRewardAttachments>(MailData.Attachment);
                    mMailEndowItemDatas = attachments.endowItemDatas;
                }
                catch (Exception)
                {
                    try
                    {
                        var attachments = (ProtoUtility.BytesToMsg(Convert.FromBase64String(MailData.Attachment)) as MailRewardAttachments);
                        if (attachments != null)
                        {
                            mMailEndowItemDatas = attachments.endowItemDatas;
                        }
                    }
                    catch (Exception ex)
                    {
                        D.I?.WarnFormat("HandleMailReward: Deserialize MailRewardAttachments failed. MailId: {0} {1} {2}",
                            MailId, ex, MailData.Attachment);
                    }
                }
            }
            // Empty unless MailBriefEx already computed a title for this id.
            Title = MailBriefEx.GetTitle(mailData.MailId);
            // GetContent also decodes ExtraInfo, so it must run before the extra rewards below
            // read MailTypeDetailInfo.
            GetContent();

            mMailExtraEndowItemDatas.Clear();
            if (MailTypeDetailInfo != null)
            {
                if (MailTypeDetailInfo.rewardInfos != null
                    && MailTypeDetailInfo.rewardInfos.Count > 0)
                {
                    // Each reward maps an item id to a count and becomes one item-type entry; e.g.
                    // key 1001 with value 5 gives item 1001 with num 5.
                    foreach (var rewardInfo in MailTypeDetailInfo.rewardInfos)
                    {
                        mMailExtraEndowItemDatas.Add(new EndowItemData()
                        {
                            itemType = (int)GameCommon.EndowType.Item,
                            itemID = rewardInfo.Key,
                            num = rewardInfo.Value
                        });
                    }
                }

                if (MailTypeDetailInfo.endowItems != null
                    && MailTypeDetailInfo.endowItems.Count > 0)
                {
                    mMailExtraEndowItemDatas.AddRange(MailTypeDetailInfo.endowItems);
                }

                // The attachment list can still be null here, for example when the mail has no
                // attachment flag, so it is created before the extra rewards are appended.
                mMailEndowItemDatas ??= new List<EndowItemData>();
                mMailEndowItemDatas.AddRange(mMailExtraEndowItemDatas);
            }
        }

        /// <summary>
        /// Content and ExtraInfo are rebuilt, while the title only changes if the brief cache was
        /// cleared and recomputed.
        /// </summary>
        public void OnLangChanged()
        {
            GetContent();
            Title = MailBriefEx.GetTitle(mMailData.MailId);
        }

        public long MailId => mMailData.MailId;
        public int BoxId => mMailData.BoxId;
        public string From => mMailData.Base?.Head?.From;
        public string To => mMailData.Base?.Head?.To;
        public string Subject => mMailData.Base?.Head?.Subject;
        /// <summary>
        /// Both give 0 when the mail base is missing.
        /// </summary>
        public double CreateTime => mMailData.Base?.CreateTime ?? 0;
        public double ExpireAfter => mMailData.Base?.ExpireAfter ?? 0;
        public int HasAttachment => mMailData.HasAttachment;
        public void SetFlag(int flag)
        {
            mMailData.Base.SetFlag(flag);
        }

        public bool IsRead()
        {
            return MailData.IsRead(mMailData.Base.Flags);
        }

        public bool IsGetAttachment()
        {
            return MailData.IsGetAttachment(mMailData.Base.Flags);
        }

        public bool IsShared()
        {
            return MailData.IsShared(mMailData.Base.Flags);
        }

        public string Title { get; private set; }
        public string Content => mContent;

        private void GetContent()
        {
            // The body is used as a localization key, and this stays the content when there is no
            // extra data.
            mContent = LocalizationMgr.Get(mMailData.Body);
            if (string.IsNullOrEmpty(MailData.Extdata))
            {
                return;
            }
            // ExtraInfo is decoded again on every call, and a message of another type gives null
            // and keeps the localized body.
            ExtraInfo = ProtoUtility.BytesToMsg(Convert.FromBase64String(mMailData.Extdata)) as MailExtraInfo;
            if (ExtraInfo == null)
            {
                return;
            }

            // Multi-language content replaces the body entirely in this order: current language,
            // then English, then empty.
            if (ExtraInfo.multiLangData.Count > 0)
            {
                if (ExtraInfo.multiLangData.TryGetValue(LocalizationMgr.CurrentLanguage, out var langData))
                {
                    mContent = langData.body;
                    return;
                }
                else
                {
                    //ohter language
                    mContent = ExtraInfo.multiLangData.GetValueOrDefault(DEFAULT_LANG, default)?.body ?? "";
                }
            }
            else if (ExtraInfo.contentArgs.Count > 0)
            {
                // Arguments format the localized body. Numeric strings go through
                // UIHelper.ThreeDigitsCommaSeparated and others are localization keys. On a
                // formatting failure the error is logged and the unformatted body is kept.
                try
                {
                    object[] args = new object[ExtraInfo.contentArgs.Count];
                    int idx = 0;
                    foreach (var arg in ExtraInfo.contentArgs)
                    {
                        if (long.TryParse(arg, out var coverdValue))
                        {
                            args[idx] = UIHelper.ThreeDigitsCommaSeparated(coverdValue);
                        }
                        else
                        {
                            args[idx] = LocalizationMgr.Get(arg);
                        }
                        idx++;
                    }
                    mContent = LocalizationMgr.Format(mContent, args);
                }
                catch (Exception e)
                {
                    D.I?.Error($"MailDataEx: {e}");
                }
            }
        }
    }
}
