/// <summary>
/// Registers seventeen alteria message types for soldier recruiting, curing, hospital capacity and
/// troop depot updates with ProtoBuf.PType once the first scene has loaded. The private hook
/// forwards to Initialize, which makes one registration call per type in a fixed sequence. Each
/// call supplies the namespace-qualified name, the Type, and a lambda that constructs a new
/// instance per call. The class holds no state of its own.
/// </summary>
public class ILRuntime_Hotfix_soldier
{
	[UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}
	public static void Initialize()
	{
		// Recruit entries run from here through the recruit speed-up notification and cure entries
		// follow; recruiting has a Cancel pair that curing lacks, while curing has a gem speed-up
		// pair instead.
		ProtoBuf.PType.RegisterType("alteria.SoldierInfoSyncNtf",typeof(alteria.SoldierInfoSyncNtf),()=>new alteria.SoldierInfoSyncNtf());
		ProtoBuf.PType.RegisterType("alteria.StartRecruitSoldierReq",typeof(alteria.StartRecruitSoldierReq),()=>new alteria.StartRecruitSoldierReq());
		ProtoBuf.PType.RegisterType("alteria.StartRecruitSoldierAck",typeof(alteria.StartRecruitSoldierAck),()=>new alteria.StartRecruitSoldierAck());
		ProtoBuf.PType.RegisterType("alteria.FinishRecruitSoldierReq",typeof(alteria.FinishRecruitSoldierReq),()=>new alteria.FinishRecruitSoldierReq());
		ProtoBuf.PType.RegisterType("alteria.FinishRecruitSoldierAck",typeof(alteria.FinishRecruitSoldierAck),()=>new alteria.FinishRecruitSoldierAck());
		// FinishRecruitSoldierNtf sits beside the Req and Ack of the same action but is a separate
		// type with its own name, so it needs its own entry.
		ProtoBuf.PType.RegisterType("alteria.FinishRecruitSoldierNtf",typeof(alteria.FinishRecruitSoldierNtf),()=>new alteria.FinishRecruitSoldierNtf());
		ProtoBuf.PType.RegisterType("alteria.CancelRecruitSoldierReq",typeof(alteria.CancelRecruitSoldierReq),()=>new alteria.CancelRecruitSoldierReq());
		ProtoBuf.PType.RegisterType("alteria.CancelRecruitSoldierAck",typeof(alteria.CancelRecruitSoldierAck),()=>new alteria.CancelRecruitSoldierAck());
		ProtoBuf.PType.RegisterType("alteria.SoldierRecruitSpeedUpTimeChangedNtf",typeof(alteria.SoldierRecruitSpeedUpTimeChangedNtf),()=>new alteria.SoldierRecruitSpeedUpTimeChangedNtf());
		ProtoBuf.PType.RegisterType("alteria.StartCureSoldierReq",typeof(alteria.StartCureSoldierReq),()=>new alteria.StartCureSoldierReq());
		ProtoBuf.PType.RegisterType("alteria.StartCureSoldierAck",typeof(alteria.StartCureSoldierAck),()=>new alteria.StartCureSoldierAck());
		ProtoBuf.PType.RegisterType("alteria.GemSpeedUpCureSoldierReq",typeof(alteria.GemSpeedUpCureSoldierReq),()=>new alteria.GemSpeedUpCureSoldierReq());
		ProtoBuf.PType.RegisterType("alteria.GemSpeedUpCureSoldierAck",typeof(alteria.GemSpeedUpCureSoldierAck),()=>new alteria.GemSpeedUpCureSoldierAck());
		// FinishCureSoldierNtf has no matching FinishCure request or acknowledgement in this list.
		ProtoBuf.PType.RegisterType("alteria.FinishCureSoldierNtf",typeof(alteria.FinishCureSoldierNtf),()=>new alteria.FinishCureSoldierNtf());
		ProtoBuf.PType.RegisterType("alteria.SoldierCureSpeedUpTimeChangedNtf",typeof(alteria.SoldierCureSpeedUpTimeChangedNtf),()=>new alteria.SoldierCureSpeedUpTimeChangedNtf());
		// The last two entries are notifications without any request partner here.
		ProtoBuf.PType.RegisterType("alteria.UpdateHospitalLeftCapacityNtf",typeof(alteria.UpdateHospitalLeftCapacityNtf),()=>new alteria.UpdateHospitalLeftCapacityNtf());
		ProtoBuf.PType.RegisterType("alteria.TroopDepotAddSoldierNtf",typeof(alteria.TroopDepotAddSoldierNtf),()=>new alteria.TroopDepotAddSoldierNtf());
	}
}
