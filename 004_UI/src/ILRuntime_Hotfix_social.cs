/// <summary>
/// Registers twenty-eight alteria message types named for chat rooms, cross chat, muting and chat
/// blocking with ProtoBuf.PType. Unity calls the private hook after the first scene loads, and it
/// forwards to Initialize, which runs every registration in sequence. Each entry passes a name, the
/// matching Type and a lambda that creates a new instance whenever it is called.
/// </summary>
public class ILRuntime_Hotfix_social
{
	/// <summary>
	/// AfterSceneLoad means Unity runs this only once the first scene is loaded, so code that runs
	/// earlier in startup will not yet find these registrations.
	/// </summary>
	[UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}
	/// <summary>
	/// Public so it can be called directly as well as through the scene-load hook, which adds
	/// nothing beyond this call.
	/// </summary>
	public static void Initialize()
	{
		// Each call ties a string name to its type and a factory. The string must equal the type's
		// full name, including the alteria prefix, or lookups by that name will not find it.
		ProtoBuf.PType.RegisterType("alteria.JoinChatRoomReq",typeof(alteria.JoinChatRoomReq),()=>new alteria.JoinChatRoomReq());
		// Every Req name in this list is followed at once by its Ack, as with JoinChatRoomReq
		// above and this entry; keeping each pair adjacent makes a missing half easy to spot.
		ProtoBuf.PType.RegisterType("alteria.JoinChatRoomAck",typeof(alteria.JoinChatRoomAck),()=>new alteria.JoinChatRoomAck());
		ProtoBuf.PType.RegisterType("alteria.CreateChatRoomReq",typeof(alteria.CreateChatRoomReq),()=>new alteria.CreateChatRoomReq());
		ProtoBuf.PType.RegisterType("alteria.CreateChatRoomAck",typeof(alteria.CreateChatRoomAck),()=>new alteria.CreateChatRoomAck());
		ProtoBuf.PType.RegisterType("alteria.DeleteChatRoomReq",typeof(alteria.DeleteChatRoomReq),()=>new alteria.DeleteChatRoomReq());
		ProtoBuf.PType.RegisterType("alteria.DeleteChatRoomAck",typeof(alteria.DeleteChatRoomAck),()=>new alteria.DeleteChatRoomAck());
		ProtoBuf.PType.RegisterType("alteria.CrossChatReq",typeof(alteria.CrossChatReq),()=>new alteria.CrossChatReq());
		ProtoBuf.PType.RegisterType("alteria.CrossChatAck",typeof(alteria.CrossChatAck),()=>new alteria.CrossChatAck());
		ProtoBuf.PType.RegisterType("alteria.CrossChatCountReq",typeof(alteria.CrossChatCountReq),()=>new alteria.CrossChatCountReq());
		ProtoBuf.PType.RegisterType("alteria.CrossChatCountAck",typeof(alteria.CrossChatCountAck),()=>new alteria.CrossChatCountAck());
		// The four Ntf entries from here through ChatMuteNtf have no Req or Ack partner in this
		// list.
		ProtoBuf.PType.RegisterType("alteria.ChatRoomNtf",typeof(alteria.ChatRoomNtf),()=>new alteria.ChatRoomNtf());
		ProtoBuf.PType.RegisterType("alteria.ChatRoomDelNtf",typeof(alteria.ChatRoomDelNtf),()=>new alteria.ChatRoomDelNtf());
		ProtoBuf.PType.RegisterType("alteria.BroadcastMapsNtf",typeof(alteria.BroadcastMapsNtf),()=>new alteria.BroadcastMapsNtf());
		ProtoBuf.PType.RegisterType("alteria.ChatMuteNtf",typeof(alteria.ChatMuteNtf),()=>new alteria.ChatMuteNtf());
		ProtoBuf.PType.RegisterType("alteria.AccuseHeadReq",typeof(alteria.AccuseHeadReq),()=>new alteria.AccuseHeadReq());
		ProtoBuf.PType.RegisterType("alteria.AccuseHeadAck",typeof(alteria.AccuseHeadAck),()=>new alteria.AccuseHeadAck());
		// PlayerMuteReq here and MutePlayerReq further down are separate types, each with its own
		// string; swapping the strings between them would tie each name to the wrong type.
		ProtoBuf.PType.RegisterType("alteria.PlayerMuteReq",typeof(alteria.PlayerMuteReq),()=>new alteria.PlayerMuteReq());
		ProtoBuf.PType.RegisterType("alteria.PlayerMuteAck",typeof(alteria.PlayerMuteAck),()=>new alteria.PlayerMuteAck());
		ProtoBuf.PType.RegisterType("alteria.PlayerChatBlockListReq",typeof(alteria.PlayerChatBlockListReq),()=>new alteria.PlayerChatBlockListReq());
		ProtoBuf.PType.RegisterType("alteria.PlayerChatBlockListAck",typeof(alteria.PlayerChatBlockListAck),()=>new alteria.PlayerChatBlockListAck());
		ProtoBuf.PType.RegisterType("alteria.PlayerChatBlockReq",typeof(alteria.PlayerChatBlockReq),()=>new alteria.PlayerChatBlockReq());
		ProtoBuf.PType.RegisterType("alteria.PlayerChatBlockAck",typeof(alteria.PlayerChatBlockAck),()=>new alteria.PlayerChatBlockAck());
		ProtoBuf.PType.RegisterType("alteria.PlayerChatBlockInfoListReq",typeof(alteria.PlayerChatBlockInfoListReq),()=>new alteria.PlayerChatBlockInfoListReq());
		ProtoBuf.PType.RegisterType("alteria.PlayerChatBlockInfoListAck",typeof(alteria.PlayerChatBlockInfoListAck),()=>new alteria.PlayerChatBlockInfoListAck());
		ProtoBuf.PType.RegisterType("alteria.UnlockEmotionNtf",typeof(alteria.UnlockEmotionNtf),()=>new alteria.UnlockEmotionNtf());
		ProtoBuf.PType.RegisterType("alteria.MutePlayerReq",typeof(alteria.MutePlayerReq),()=>new alteria.MutePlayerReq());
		ProtoBuf.PType.RegisterType("alteria.MutePlayerAck",typeof(alteria.MutePlayerAck),()=>new alteria.MutePlayerAck());
		// Of these registration classes, only this one registers UpdateSoldierGiftNtf, so removing
		// it here leaves that name unregistered.
		ProtoBuf.PType.RegisterType("alteria.UpdateSoldierGiftNtf",typeof(alteria.UpdateSoldierGiftNtf),()=>new alteria.UpdateSoldierGiftNtf());
	}
}
