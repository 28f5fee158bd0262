/*
 * Sends mail attachment claim requests, either for one mail or for a whole box, and passes the
 * server's claimed mail IDs to TgsHelper. The handlers log each ack and forward results only for
 * accepted error codes.
 */
using System.Linq;
using DataModel;
using GameCommon.Mail;
using GARBEZO;
using GameCommon.Msg;
using alteria;
using GameCommon;
using GameEvent;

namespace Logic
{
    /// <summary>
    /// 邮件数据和数据处理（含全局推送）
    /// </summary>
    [Name("mail")]
    public sealed class MailMeta : PlayerMetaBase<MailData>
    {
        public void GetMailAttachment(long mailId)
        {
            // A mail ID of 0 is ignored and no request is sent.
            if (mailId == 0)
                return;
            GetMailAttachmentReq req = new GetMailAttachmentReq();
            req.mailIds.Add(mailId);
            SendGameMsg(req);
        }

        public void GetAllMailAttachment(int boxId)
        {
            if (boxId == 0)
                return;
            // The Intelligence box proceeds only if SUPPORT_BOX_TYPE_SET contains it; any other
            // non-zero box is sent without that check.
            if (boxId == (int)MailBoxType.Intelligence && !MailConst.SUPPORT_BOX_TYPE_SET.Contains(boxId))
                return;

            GetAllMailAttachmentReq req = new GetAllMailAttachmentReq();
            req.boxId = boxId;
            SendGameMsg(req);
            return;
        }
        
        #region handlers
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnGetMailAttachmentAck(GetMailAttachmentAck ack)
        {
            D.I?.Info($"OnGetMailAttachmentAck: {ack}");

            if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess)
                return;
            // Single-mail claims are reported with box ID 0.
            TgsHelper.Instance.OnGetMailAttachments(0, ack.gotMailIds);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnGetAllMailAttachmentAck(GetAllMailAttachmentAck ack)
        {
            D.I?.Info($"OnGetAllMailAttachmentAck: {ack}");

            // Unlike the single-mail ack, ErrCodeMailAlreadyGot still forwards gotMailIds for a
            // whole-box claim.
            if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess &&
                ack.errCode != (int)ErrCode.ErrCodeMailAlreadyGot)
                return;
            TgsHelper.Instance.OnGetMailAttachments(ack.boxId, ack.gotMailIds);
        }

        #endregion
    }
}
