/// <summary>
/// Registers the three soldier-enhance message types, a Req and Ack pair plus an Ntf, with
/// ProtoBuf.PType when Unity runs the private hook after the first scene loads.
/// </summary>
public class ILRuntime_Hotfix_soldierEnhance
{
	[UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}
	public static void Initialize()
	{
		ProtoBuf.PType.RegisterType("alteria.SoldierEnhanceReq",typeof(alteria.SoldierEnhanceReq),()=>new alteria.SoldierEnhanceReq());
		ProtoBuf.PType.RegisterType("alteria.SoldierEnhanceAck",typeof(alteria.SoldierEnhanceAck),()=>new alteria.SoldierEnhanceAck());
		ProtoBuf.PType.RegisterType("alteria.SoldierEnhanceNtf",typeof(alteria.SoldierEnhanceNtf),()=>new alteria.SoldierEnhanceNtf());
	}
}
