/// <summary>
/// Registers the SpeedUpReq and SpeedUpAck message types with ProtoBuf.PType, each with a factory
/// lambda, once Unity fires the after-scene-load hook.
/// </summary>
public class ILRuntime_Hotfix_speedup
{
	[UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}
	public static void Initialize()
	{
		ProtoBuf.PType.RegisterType("alteria.SpeedUpReq",typeof(alteria.SpeedUpReq),()=>new alteria.SpeedUpReq());
		ProtoBuf.PType.RegisterType("alteria.SpeedUpAck",typeof(alteria.SpeedUpAck),()=>new alteria.SpeedUpAck());
	}
}
