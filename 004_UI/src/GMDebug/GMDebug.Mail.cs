/*
 * Mailbox debug commands that pass a mail ID or box ID straight to the SDK helper: reading,
 * marking read, deleting, collecting attachments and counting mail. The two count queries log the
 * number returned.
 */
using GameCommon.GM;
using GARBEZO;

namespace GMDebug
{
    public partial class GMDebug
    {
        /// <summary>
        /// No completion callback is passed, so the fetched content is not handled here.
        /// </summary>
        [GMHandler(GMMenuType.Mail, "[邮聊_邮件]获取邮件详情")]
        private void GMGetMailContent(long mailId)
        {
            TgsHelper.Instance.GetMailContent(mailId, null);
        }

        [GMHandler(GMMenuType.Mail, "[邮聊_邮件]设置邮件已读")]
        private void GMSetReadFlag(long mailId)
        {
            TgsHelper.Instance.SetReadFlag(mailId);
        }

        [GMHandler(GMMenuType.Mail, "[邮聊_邮件]删除邮件")]
        private void GMDeleteMail(long mailId)
        {
            TgsHelper.Instance.DeleteMail(mailId);
        }

        [GMHandler(GMMenuType.Mail, "[邮聊_邮件]删除整个邮箱")]
        private void GMDeleteBoxMail(int boxId)
        {
            TgsHelper.Instance.DeleteBoxMail(boxId);
        }

        [GMHandler(GMMenuType.Mail, "[邮聊_邮件]获取邮件附件")]
        private void GMGetMailAttachment(long mailId)
        {
            TgsHelper.Instance.GetMailAttachment(mailId);
        }

        [GMHandler(GMMenuType.Mail, "[邮聊_邮件]获取邮箱所有附件")]
        private void GMGetAllMailAttachment(int boxId)
        {
            TgsHelper.Instance.GetAllMailAttachment(boxId);
        }

        [GMHandler(GMMenuType.Mail, "[邮聊_邮件]获取邮箱未读邮件个数")]
        private void GMGetBoxUnreadMailNum(int boxId)
        {
            D.I?.InfoFormat("GMGetBoxUnreadMailNum: {0}", TgsHelper.Instance.GetBoxUnreadMailNum(boxId));
        }

        [GMHandler(GMMenuType.Mail, "[邮聊_邮件]获取邮箱总邮件数")]
        private void GMGetBoxTotalNum(int boxId)
        {
            D.I?.InfoFormat("GetBoxTotalNum: {0}", TgsHelper.Instance.GetBoxTotalNum(boxId));
        }
    }
}
