// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.SDKMail, the client of the SDK's mail service. There is
// no mail service here, so the mailboxes are empty: Init reports the service and a finished sync, the box list and
// brief lists are empty, and any mail asked for by id is unknown.
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace TGS
{
    public static class SDKMail
    {
        static string sClientId;

        /// <summary>
        /// onStatus(success, message, data) once the service answers; onNewMail(success, message, mails) when mails
        /// arrive; onSyncBriefCompleted() once the briefs are in step; onDeleted(success, errorCode, message, ids) when
        /// the service deletes mails.
        /// </summary>
        public static void Init(string clientId, Action<bool, string, Dictionary<string, object>> onStatus, object options, bool autoSync,
            Action<bool, string, List<MailData>> onNewMail, Action onSyncBriefCompleted, Action<bool, int, string, List<long>> onDeleted)
        {
            sClientId = clientId;
            AnswerAsync(() =>
            {
                onStatus?.Invoke(true, "ok", new Dictionary<string, object> { { "client_id", clientId } });
                if (autoSync)
                {
                    onSyncBriefCompleted?.Invoke();
                }
            }).Forget();
        }

        public static void Deinit()
        {
            sClientId = null;
        }

        /// <summary>callback(success, errorCode, message, boxes).</summary>
        public static void GetBoxInfo(Action<bool, int, string, List<BoxInfo>> callback)
        {
            var ok = sClientId != null;
            AnswerAsync(() => callback?.Invoke(ok, ok ? 0 : 1, ok ? "ok" : "not initialized", ok ? new List<BoxInfo>() : null)).Forget();
        }

        /// <summary>callback(success, message, briefs): the briefs after fromMailId, at most num, of the box.</summary>
        public static void GetMailBriefList(long fromMailId, int num, int boxId, Action<bool, string, List<MailBrief>> callback)
        {
            var ok = sClientId != null;
            AnswerAsync(() => callback?.Invoke(ok, ok ? "ok" : "not initialized", ok ? new List<MailBrief>() : null)).Forget();
        }

        /// <summary>callback(success, message, mail).</summary>
        public static void GetMailContent(long mailId, Action<bool, string, MailData> callback)
        {
            AnswerAsync(() => callback?.Invoke(false, "no mail " + mailId, null)).Forget();
        }

        /// <summary>callback(success, message, data).</summary>
        public static void ReadMails(List<long> mailIds, Action<bool, string, object> callback, object options, bool sync)
        {
            AnswerAsync(() => callback?.Invoke(false, "no mails " + string.Join(",", mailIds), null)).Forget();
        }

        /// <summary>callback(success, message, data).</summary>
        public static void DeleteMails(string reason, List<long> mailIds, object options, Action<bool, string, object> callback, bool sync)
        {
            AnswerAsync(() => callback?.Invoke(false, "no mails " + string.Join(",", mailIds), null)).Forget();
        }

        /// <summary>callback(success, errorCode, message, data).</summary>
        public static void ShareMails(List<long> mailIds, Action<bool, int, string, object> callback)
        {
            AnswerAsync(() => callback?.Invoke(false, 1, "no mails " + string.Join(",", mailIds), null)).Forget();
        }

        /// <summary>callback(success, errorCode, message, mails).</summary>
        public static void GetShareMails(List<long> mailIds, Action<bool, int, string, List<MailData>> callback)
        {
            AnswerAsync(() => callback?.Invoke(false, 1, "no shared mails " + string.Join(",", mailIds), null)).Forget();
        }

        static async UniTaskVoid AnswerAsync(Action answer)
        {
            await UniTask.Yield();
            answer();
        }
    }
}
