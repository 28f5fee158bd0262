/*
 * Sends requests to claim mail attachments, for one mail or for a whole box, and handles the
 * server's replies. Each acknowledgement that passes its error check hands the claimed mail ids to
 * the TgsHelper singleton. Single-mail replies are passed with box 0, and whole-box replies with
 * their own box id.
 */
using GameCommon;
using Logic;
using GARBEZO;

namespace Entity.Player
{
	[Name("mail")]
	public sealed class MailMeta : PlayerMetaBase<DataModel.MailData>
	{
		public MailMeta(ClientPlayer player)
				: base(player)
		{ }

		public void GetMailAttachment(long mailId)
		{
			// A mail id of 0 is ignored and no request is sent.
			if (mailId == 0)
			{
				return;
			}
			var old = new alteria.GetMailAttachmentReq();
			old.mailIds.Add(mailId);
			SendGameMsg(old);
		}

		public void GetAllMailAttachment(int boxId)
		{
			if (boxId == 0)
			{
				return;
			}
			// Box 10 is sent only if the supported box set contains it. Every other non-zero box
			// id is sent without that check.
			if (boxId == 10)
			{
				if (!GameCommon.Mail.MailConst.SUPPORT_BOX_TYPE_SET.Contains(boxId))
				{
					return;
				}
			}
			var old = new alteria.GetAllMailAttachmentReq()
			{
				boxId = boxId,
			};
			SendGameMsg(old);
		}

		[MsgHandler(MsgScopeType.PLAYER)]
		private void OnGetMailAttachmentAck(alteria.GetMailAttachmentAck ack)
		{
			D.I?.Info($"OnGetMailAttachmentAck: {ack}");

			if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
				return;
			Singleton<GARBEZO.TgsHelper>.Instance.OnGetMailAttachments(0, ack.gotMailIds);
		}

		[MsgHandler(MsgScopeType.PLAYER)]
		private void OnGetAllMailAttachmentAck(alteria.GetAllMailAttachmentAck ack)
		{
			D.I?.Info($"OnGetAllMailAttachmentAck: {ack}");

			// For a whole box, ErrCodeMailAlreadyGot is handled like success, so the claimed ids
			// are still passed on.
			if (ack.errCode != ErrCodeCommon.ErrCodeSuccess && ack.errCode != ErrCode.ErrCodeMailAlreadyGot)
				return;

			Singleton<GARBEZO.TgsHelper>.Instance.OnGetMailAttachments(ack.boxId, ack.gotMailIds);
		}
	}
}
