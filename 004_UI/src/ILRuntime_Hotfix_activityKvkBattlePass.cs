/*
 * Registers the nine KvkBattlePass message types with ProtoBuf.PType, one call per type. Each call
 * passes the type's namespace-qualified name as a string, its Type object and a factory delegate.
 * Unity runs the private hook before the first scene loads, and that hook only forwards to the
 * public Initialize, which makes the nine calls one after another.
 */
using System;

public class ILRuntime_Hotfix_activityKvkBattlePass
{
	/// <summary>
	/// Unity calls a static method with this attribute by itself once the runtime is up and before
	/// the first scene loads, so no scene code has to call it. The attribute, not the access level,
	/// is what Unity looks for, which is why the method can stay private.
	/// </summary>
	[UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		ILRuntime_Hotfix_activityKvkBattlePass.Initialize();
	}

	public static void Initialize()
	{
		// Each string equals the namespace-qualified name of the type passed beside it. The
		// compiler checks the typeof but not the string, so renaming a message type means editing
		// the string by hand as well.
		ProtoBuf.PType.RegisterType("alteria.UpdateKvkBattlePassReceivedIdsNtf", typeof(alteria.UpdateKvkBattlePassReceivedIdsNtf), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.UpdateKvkBattlePassReceivedIdsNtf()));
		ProtoBuf.PType.RegisterType("alteria.ReceiveActivityKvkBattlePassRewardReq", typeof(alteria.ReceiveActivityKvkBattlePassRewardReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ReceiveActivityKvkBattlePassRewardReq()));
		ProtoBuf.PType.RegisterType("alteria.ReceiveActivityKvkBattlePassRewardAck", typeof(alteria.ReceiveActivityKvkBattlePassRewardAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ReceiveActivityKvkBattlePassRewardAck()));
		ProtoBuf.PType.RegisterType("alteria.ReceiveActivityAllKvkBattlePassRewardReq", typeof(alteria.ReceiveActivityAllKvkBattlePassRewardReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ReceiveActivityAllKvkBattlePassRewardReq()));
		ProtoBuf.PType.RegisterType("alteria.ReceiveActivityAllKvkBattlePassRewardAck", typeof(alteria.ReceiveActivityAllKvkBattlePassRewardAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ReceiveActivityAllKvkBattlePassRewardAck()));
		ProtoBuf.PType.RegisterType("alteria.ReceiveActivityAllKvkBattlePassTaskRewardReq", typeof(alteria.ReceiveActivityAllKvkBattlePassTaskRewardReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ReceiveActivityAllKvkBattlePassTaskRewardReq()));
		ProtoBuf.PType.RegisterType("alteria.ReceiveActivityAllKvkBattlePassTaskRewardAck", typeof(alteria.ReceiveActivityAllKvkBattlePassTaskRewardAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.ReceiveActivityAllKvkBattlePassTaskRewardAck()));
		ProtoBuf.PType.RegisterType("alteria.AddKvkBattlePassLevelReq", typeof(alteria.AddKvkBattlePassLevelReq), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.AddKvkBattlePassLevelReq()));
		// Being the last call here, this is where another message type would be added, using the
		// same three arguments in the same form.
		ProtoBuf.PType.RegisterType("alteria.AddKvkBattlePassLevelAck", typeof(alteria.AddKvkBattlePassLevelAck), new Func<GARBEZO.Google.Protobuf.IMessage>(() => new alteria.AddKvkBattlePassLevelAck()));
	}
}
