/*
 * Registers two mail-attachment Req/Ack pairs and one Ntf type with ProtoBuf.PType, mapping each
 * package-qualified name to its Type and a new-instance factory. The Unity hook and any direct
 * caller share Initialize.
 */
using UnityEngine;

public class ILRuntime_Hotfix_mail
{
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}

	public static void Initialize()
	{
		ProtoBuf.PType.RegisterType("alteria.GetMailAttachmentReq", typeof(alteria.GetMailAttachmentReq), () => new alteria.GetMailAttachmentReq());
		ProtoBuf.PType.RegisterType("alteria.GetMailAttachmentAck", typeof(alteria.GetMailAttachmentAck), () => new alteria.GetMailAttachmentAck());
		ProtoBuf.PType.RegisterType("alteria.GetAllMailAttachmentReq", typeof(alteria.GetAllMailAttachmentReq), () => new alteria.GetAllMailAttachmentReq());
		ProtoBuf.PType.RegisterType("alteria.GetAllMailAttachmentAck", typeof(alteria.GetAllMailAttachmentAck), () => new alteria.GetAllMailAttachmentAck());
		// MapSendMailNtf is registered alone. Like every line here, its string must equal
		// "alteria." plus the class name inside typeof.
		ProtoBuf.PType.RegisterType("alteria.MapSendMailNtf", typeof(alteria.MapSendMailNtf), () => new alteria.MapSendMailNtf());
	}
}
