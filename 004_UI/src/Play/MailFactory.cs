/*
 * Builds MailPayload objects for sending mail. CreateNewMailByTemplate resolves a CMailTemplate
 * row, merges it with optional MailExtraDetailInfo overrides, and passes the result to
 * CreateNewMail. CreateNewMail resolves the CMailType row, fills defaults and converts the expiry.
 * It then serialises rewards and extra data into string fields and wraps the Mail with sender,
 * receivers and a generated request ID. Both methods log an error and return null when receivers
 * are empty or the config row is missing.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Random;
using Newtonsoft.Json;
using GARBEZO;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace Play
{
    public static class MailFactory
    {
        const long MAX_SAVE_TIME = 7776000; //90天 3600 * 24 * 90

        /// <summary>通过邮件路由服务创建邮件</summary>
        /// <param name="title">邮件标题</param>
        /// <param name="content">邮件内容</param>
        /// <param name="rewardIds">邮件奖励</param>
        /// <param name="detailInfo">邮件详细信息</param>
        /// <returns>邮件对象</returns>
        public static MailPayload? CreateNewMail(
            IReadOnlyList<MailAddrInfo> receiverInfo,
            int mailType,
            string fromName,
            string toName,
            string title,
            string content,
            string reason,
            List<int>? rewardIds,
            MailExtraDetailInfo? detailInfo = null,
            MailAddrInfo? sender = null)
        {
            // An empty receiver list is rejected before any config lookup.
            if (receiverInfo.Count == 0)
            {
                D.I?.Error("CreateNewMail: receiverInfo is None");
                return null;
            }

            var cfg = CMailType.I(mailType);
            if (cfg is null)
            {
                D.I?.Error($"CreateNewMail: mailType {mailType} is not existed");
                return null;
            }

            // 配置标题优先使用传入的标题
            if (string.IsNullOrEmpty(title))
            {
                title = cfg.Title;
            }

            // 配置发送者优先使用传入的发送者
            if (string.IsNullOrEmpty(fromName))
            {
                fromName = cfg.FromName;
            }

            // 可以在detailInfo中支持自定义过期时间（毫秒），否则使用配置表中过期时间
            var saveTime = detailInfo?.saveTime ?? 0;
            if (saveTime <= 0L)
            {
                saveTime = cfg.SaveTime;
            }

            // 过期时间单位由毫秒转换为秒，并要求不超过90天
            saveTime /= 1000L;
            if (saveTime >= MAX_SAVE_TIME)
            {
                saveTime = MAX_SAVE_TIME;
            }

            var attr = "";
            if (rewardIds is not null && rewardIds.Count > 0)
            {
                // Reward IDs are sent as a JSON array such as [101,102]; with no rewards, attr
                // stays empty.
                attr = JsonConvert.SerializeObject(rewardIds);
            }

            var extdata = "";
            if (detailInfo is not null)
            {
                // Extra data is built only when at least one of these fields is set; otherwise
                // extdata stays empty. Fields such as titleArgs and items are not copied into it.
                if (detailInfo.mailTemplateNo != 0 ||
                    detailInfo.pos is not null ||
                    detailInfo.extraInfo is not null ||
                    detailInfo.multiLangMailDatas.Count > 0 ||
                    detailInfo.contentArgs.Count > 0 ||
                    detailInfo.jumpMailUniqueID != 0)
                {
                    var extra = new MailExtraInfo
                    {
                        pos = detailInfo.pos,
                        extraInfo = detailInfo.extraInfo,
                        mailTemplateNo = detailInfo.mailTemplateNo,
                        jumpMailUniqueID = detailInfo.jumpMailUniqueID
                    };
                    if (detailInfo.contentArgs.Count > 0)
                    {
                        extra.contentArgs.AddRange(detailInfo.contentArgs);
                    }

                    if (detailInfo.multiLangMailDatas.Count > 0)
                    {
                        foreach (var item in detailInfo.multiLangMailDatas)
                        {
                            extra.multiLangData[item.Key] = item.Value;
                        }
                    }

                    // The message is turned into a string by ProtoUtility.MsgToBase64tring and
                    // carried in extdata.
                    extdata = ProtoUtility.MsgToBase64tring(extra);
                }
            }

            // body gets the literal text "null" when content is empty. mailType is narrowed to
            // sbyte, so values outside -128 to 127 wrap.
            var newMail = new Mail
            {
                baseInfo = new Mail.Base
                {
                    head = new Mail.Head
                    {
                        from = fromName,
                        to = toName,
                        title = title,
                    },
                    createTime = GameTime.Time,
                    catalog = cfg.Catalog,
                    type = (sbyte)mailType,
                },
                body = string.IsNullOrEmpty(content) ? "null" : content,
                attr = attr,
                expire = (int)saveTime,
                extdata = extdata,
                nlpMessage = ""
            };

            // Without a sender, the mail comes from a system address with id 0.
            if (sender == null)
            {
                sender = new MailAddrInfo
                {
                    id = 0,
                    type = (int)MailAddrType.Sys,
                };
            }

            // nlpMessage is set to "" above, so isSkipNlp is true for every payload built here.
            // reqId is a fresh ID from IdGenerater on each call.
            return new MailPayload()
            {
                mail = newMail,
                sender = sender,
                isSkipNlp = string.IsNullOrEmpty(newMail.nlpMessage),
                reqId = IdGenerater.Instance.GenerateId().ToString(),
                receivers = receiverInfo
            };
        }

        /// <summary>通过邮件路由服务创建邮件</summary>
        /// <param name="mailTemplateNo">邮件表中的Id</param>
        /// <param name="detailInfo">邮件详细信息</param>
        /// <returns>邮件对象</returns>
        public static MailPayload? CreateNewMailByTemplate(IReadOnlyList<MailAddrInfo> receiverInfo,
            int mailTemplateNo,
            string reason = "",
            MailExtraDetailInfo? detailInfo = null,
            MailAddrInfo? sender = null,
            long uniqueID = 0)
        {
            if (receiverInfo.Count == 0)
            {
                D.I?.Error("CreateNewMail: receiverInfo is None");
                return null;
            }
            
            var cfg = CMailTemplate.I(mailTemplateNo);
            if (cfg is null)
            {
                D.I?.Error($"CreateNewMailByTemplate: {mailTemplateNo} is not existed");
                return null;
            }

            // The template's mail type is used unless titleExtraInfo.arkExtraInfo.type is
            // positive, in which case that value replaces it.
            var mailType = cfg.MailType;

            if (detailInfo is not null && detailInfo.titleExtraInfo?.arkExtraInfo?.type > 0)
            {
                mailType = detailInfo.titleExtraInfo.arkExtraInfo.type;
            }

            var fromName = detailInfo?.fromName;
            if (string.IsNullOrEmpty(fromName))
            {
                fromName = cfg.FromName;
            }

            // Example: template 5001 gives reason Mail_5001 when none is passed, and shop_5001
            // when reason is shop.
            reason = string.IsNullOrEmpty(reason) ? $"Mail_{mailTemplateNo}" : $"{reason}_{mailTemplateNo}";

            var toName = detailInfo?.toName ?? "";

            var title = detailInfo?.title;
            if (string.IsNullOrEmpty(title))
            {
                title = cfg.Title;
            }

            // A caller-supplied titleExtraInfo is changed in place below: titleArgs are appended
            // to it, and uniqueId and mailTemplateNo are set on it.
            var titleExtraInfo = detailInfo?.titleExtraInfo;
            if (detailInfo?.titleArgs?.Count() > 0)
            {
                if (titleExtraInfo is null)
                {
                    titleExtraInfo = new MailTitleExtraInfo
                    {
                        mailTemplateNo = mailTemplateNo,
                    };
                }

                titleExtraInfo.titleArgs.AddRange(detailInfo.titleArgs);
            }


            // A nonzero uniqueID also forces a titleExtraInfo, creating one if none exists yet.
            if (uniqueID != 0)
            {
                if (titleExtraInfo is null)
                {
                    titleExtraInfo = new MailTitleExtraInfo
                    {
                        mailTemplateNo = mailTemplateNo,
                    };
                }

                titleExtraInfo.uniqueId = uniqueID;
            }


            // When any title extra info exists, the title text is replaced by the serialised
            // titleExtraInfo string, so neither the template nor the caller title is sent as plain
            // text.
            if (titleExtraInfo is not null)
            {
                titleExtraInfo.mailTemplateNo = mailTemplateNo;
                title = ProtoUtility.MsgToBase64tring(titleExtraInfo);
            }

            var content = detailInfo?.content;
            if (string.IsNullOrEmpty(content))
            {
                content = cfg.Content;
            }

            var rewardIds = detailInfo?.rewardIds ?? null;
            var rewardId = detailInfo?.rewardId ?? 0;

            // A reward list and a single reward ID given together are rejected.
            if (rewardIds?.Count > 0 && rewardId != 0)
            {
                D.I?.Error("CreateNewMailByTemplate: rewardIds and rewardId can not exist at the same time");
                return null;
            }

            // With no caller rewardId, the template's RewardID is used. It is wrapped into a
            // one-item list only when the caller gave no list; for example, no detail and a
            // RewardID of 300 gives [300]. A caller list takes precedence, and the template reward
            // is then ignored.
            if (rewardId == 0)
            {
                rewardId = cfg.RewardID;
            }

            if (rewardIds is null || rewardIds.Count == 0)
            {
                if (rewardId != 0)
                {
                    rewardIds = new List<int>
                    {
                        rewardId
                    };
                }
            }

            // A template with a DKBanner forces detailInfo to exist and carry mailTemplateNo. When
            // that number is nonzero, CreateNewMail's extra-data check passes and extdata is
            // written. This also overwrites mailTemplateNo on a caller-supplied detailInfo.
            if (!string.IsNullOrEmpty(cfg.DKBanner))
            {
                detailInfo ??= new MailExtraDetailInfo();
                detailInfo.mailTemplateNo = mailTemplateNo;
            }

            // rewardIds and reason are passed on; CreateNewMail does not read reason.
            return CreateNewMail(receiverInfo, mailType, fromName, toName, title, content, reason, rewardIds,
                detailInfo, sender);
        }
    }
}
