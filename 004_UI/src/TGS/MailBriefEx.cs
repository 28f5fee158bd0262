/*
 * Wraps a mail summary and works out its display title and brief description, caching both in
 * static maps keyed by mail id and shared by all instances. The constructor tries to read the
 * subject as extra title info, first as JSON and then as a Base64 protobuf message, and then fills
 * the caches. A title comes from a multi-language table, from a mail template with localized
 * arguments, or from a prefixed subject split into template id, format and arguments. Type, avatar
 * and banner take values from the extra info before the mail type config.
 */
using System;
using GARBEZO.Localization;
using GameCommon;
using GameCommon.Cfg;
using Newtonsoft.Json;
using alteria;
using UnityEngine;
using GameCommon.Mail;
using System.Collections.Generic;
using GARBEZO;
using UI;

namespace TGS
{
    public class MailBriefEx
    {
        private const string DEFAULT_LANG = "en";
        public MailBrief Brief
        {
            get; private set;
        }

        public int BoxId => Brief.BoxId;
        public string From => Brief.From;
        public string To => Brief.To;
        public string Subject => Brief.Subject;
        public double CreateTime => Brief.CreateTime;

        public int MailType
        {
            get
            {
                // A positive type from the extra info overrides the brief's own type, while 0 or a
                // missing value falls back to it.
                var type = TitleExtraInfo?.arkExtraInfo?.type ?? 0;
                if (type > 0)
                {
                    return type;
                }
                return Brief.Type;
            }
        }

        public bool IsCanShare()
        {
            // A mail can be shared only when its type config exists and that config's UI type is
            // in the shareable set.
            var cfg = CMailType.I(MailType);
            if (cfg == null)
            {
                return false;
            }
            return MailConst.CanShareMailUIType.Contains(cfg.UIType);
        }

        public MailTitleExtraInfo TitleExtraInfo { get; private set; }
        /// <summary>
        /// Both read the static cache and give an empty string when nothing was computed for this
        /// id.
        /// </summary>
        public string Title => sTitles.GetValueOrDefault(MailId, "");
        public string BriefDesc => sBriefDesc.GetValueOrDefault(MailId, "");
        /// <summary>
        /// The extra info's avatar or banner is used first, then the mail type config's, and the
        /// result is null if neither exists.
        /// </summary>
        public string Avatar => TitleExtraInfo?.arkExtraInfo?.avatar ?? CMailType.I(MailType)?.DKTypeAvatar;
        public string Banner => TitleExtraInfo?.arkExtraInfo?.banner ?? CMailType.I(MailType)?.DKBanner;

        public void SetFlag(int flag)
        {
            Brief.SetFlag(flag);
        }

        public bool IsRead()
        {
            return Brief.IsRead();
        }

        public void SetIsRead(bool isRead)
        {
            Brief.SetIsRead(isRead);
        }

        public bool IsGetAttachment()
        {
            return Brief.IsGetAttachment();
        }

        public int HasAttachment => Brief.HasAttachment;
        public long MailId => Brief.MailId;
        public long UniqueId => TitleExtraInfo?.uniqueId ?? 0L;

        public MailBriefEx(MailBrief brief)
        {
            Brief = brief;
            var subject = brief.Subject;
            var boxId = brief.BoxId;

            // Subjects in box 2 or 3, TXT_ keys, empty subjects and argument-prefixed subjects are
            // not parsed, so they keep TitleExtraInfo null.
            if (boxId != 3
                && boxId != 2
                && !subject.StartsWith("TXT_")
                && subject.Length > 0
                && !subject.Substring(0, 1).Equals(MailConst.TitleArgsPrefix))
            {
                try
                {
                    TitleExtraInfo = JsonConvert.DeserializeObject<MailTitleExtraInfo>(brief.Subject);
                }
                catch (Exception /*ignore*/)
                {
                    try
                    {
                        TitleExtraInfo = ProtoUtility.BytesToMsg(Convert.FromBase64String(brief.Subject)) as MailTitleExtraInfo;
                    }
                    catch (Exception e)
                    {
                        D.I?.Info($"MailTitleEx: {e}");
                    }
                }
            }

            // This must run after TitleExtraInfo is set, because the title source is chosen from
            // it.
            CalcTitleAndBrief();
        }

        public void OnLangChanged()
        {
            // The cache is checked first, so nothing is recomputed unless ClearTitles emptied it
            // beforehand.
            CalcTitleAndBrief();
        }

        /// <summary>
        /// Static and keyed by mail id, so every instance for the same mail shares one entry, and
        /// ClearTitles is the only reset.
        /// </summary>
        private static Dictionary<long, string> sTitles = new Dictionary<long, string>();
        private static Dictionary<long, string> sBriefDesc = new Dictionary<long, string>();

        private void CalcTitleAndBrief()
        {
            // An existing title for this id skips all work, including the brief description.
            if (sTitles.TryGetValue(MailId, out var title))
            {
                return;
            }

            if (TitleExtraInfo != null)
            {
                // Multi-language titles take priority in this order: current language, then
                // English, then empty. No brief description is set on this path.
                if (TitleExtraInfo.multiLangTitles.Count > 0)
                {
                    if (TitleExtraInfo.multiLangTitles.TryGetValue(LocalizationMgr.CurrentLanguage, out var t))
                    {
                        sTitles[MailId] = t;
                        return;
                    }
                    // default en
                    var enTitle = TitleExtraInfo.multiLangTitles.GetValueOrDefault(DEFAULT_LANG, "");
                    sTitles[MailId] = enTitle;
                    return;
                }

                // The template title is the base, and its brief description is stored raw here and
                // replaced below when arguments exist.
                var cfg = CMailTemplate.I(TitleExtraInfo.mailTemplateNo);
                sTitles[MailId] = cfg.Title;
                if (!string.IsNullOrEmpty(cfg.BriefDesc))
                {
                    sBriefDesc[MailId] = cfg.BriefDesc;
                }

                // Each argument is trimmed and localized. With a template description the
                // arguments format the description, otherwise they format the title. Any exception
                // leaves an empty title.
                if (TitleExtraInfo.titleArgs.Count > 0)
                {
                    try
                    {
                        var args = TitleExtraInfo.titleArgs;
                        object[] formatArgs = new object[args.Count];
                        for(int i = 0; i < args.Count; ++i)
                        {
                            formatArgs[i] = LocalizationMgr.Get(args[i].Trim());
                        }

                        if (!string.IsNullOrEmpty(cfg.BriefDesc))
                        {
                            var desc = LocalizationMgr.Format(cfg.BriefDesc, formatArgs);
                            sBriefDesc[MailId] = desc;
                        }
                        else
                        {
                            var formatTitle = LocalizationMgr.Format(cfg.Title, formatArgs);
                            sTitles[MailId] = formatTitle;
                        }
                    }
                    catch (Exception e)
                    {
                        D.I?.Info($"MailTitleEx: {e}");
                        sTitles[MailId] = string.Empty;
                    }
                }
            }
            else
            {
                string title2 = Brief.Subject;
                // A prefixed subject, after its one-character prefix, splits into template id,
                // format string and then arguments; e.g. four parts give two localized arguments,
                // and fewer than three parts set nothing.
                if (title2.Length > 0 && title2.Substring(0, 1).Equals(MailConst.TitleArgsPrefix))
                {
                    try
                    {
                        var list = title2.Substring(1).Split(MailConst.TitleArgsSegment);
                        if (list.Length > 2)
                        {
                            object[] args = new object[list.Length - 2];
                            var cfg = CMailTemplate.I(int.Parse(list[0]));
                            for (int i = 2; i < list.Length; ++i)
                            {
                                args[i - 2] = LocalizationMgr.Get(list[i].Trim());
                            }

                            // With a template description, the template title is used and the
                            // description is formatted. Otherwise the subject's own format string
                            // becomes the title.
                            if (!string.IsNullOrEmpty(cfg.BriefDesc))
                            {
                                sTitles[MailId] = cfg.Title;
                                var desc = LocalizationMgr.Format(cfg.BriefDesc, args);
                                sBriefDesc[MailId] = desc;
                            }
                            else
                            {
                                var formatTitle = LocalizationMgr.Format(list[1], args);
                                sTitles[MailId] = formatTitle;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure is only logged and no title is cached, so Title reads empty
                        // and a later call tries again.
                        D.I?.Info($"MailTitleEx: {e}");
                    }
                }
                else
                {
                    // A plain subject becomes the title unchanged.
                    sTitles[MailId] = title2;
                }
            }
        }

        /// <summary>
        /// Because of the cache check, this must run before OnLangChanged can produce titles in a
        /// new language.
        /// </summary>
        public static void ClearTitles()
        {
            sTitles.Clear();
            sBriefDesc.Clear();
        }

        /// <summary>
        /// Lets MailDataEx reuse the title computed from the brief, and gives empty when none
        /// exists.
        /// </summary>
        public static string GetTitle(long mailId)
        {
            return sTitles.GetValueOrDefault(mailId, "");
        }
    }
}
