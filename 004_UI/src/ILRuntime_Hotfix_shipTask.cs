/// <summary>
/// Registers five alteria message types with ProtoBuf.PType, each under the same
/// namespace-qualified name its typeof names and with a lambda that builds a new empty instance.
/// Unity runs the private attribute-marked hook once the first scene has loaded, and the hook only
/// forwards to the public Initialize.
/// </summary>
public class ILRuntime_Hotfix_shipTask
{
	[UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}
	public static void Initialize()
	{
		ProtoBuf.PType.RegisterType("alteria.UpdateShipTaskProgressNtf",typeof(alteria.UpdateShipTaskProgressNtf),()=>new alteria.UpdateShipTaskProgressNtf());
		ProtoBuf.PType.RegisterType("alteria.ReceiveShipTaskRewardReq",typeof(alteria.ReceiveShipTaskRewardReq),()=>new alteria.ReceiveShipTaskRewardReq());
		ProtoBuf.PType.RegisterType("alteria.ReceiveShipTaskRewardAck",typeof(alteria.ReceiveShipTaskRewardAck),()=>new alteria.ReceiveShipTaskRewardAck());
		ProtoBuf.PType.RegisterType("alteria.ReceiveShipChapterRewardReq",typeof(alteria.ReceiveShipChapterRewardReq),()=>new alteria.ReceiveShipChapterRewardReq());
		ProtoBuf.PType.RegisterType("alteria.ReceiveShipChapterRewardAck",typeof(alteria.ReceiveShipChapterRewardAck),()=>new alteria.ReceiveShipChapterRewardAck());
	}
}
