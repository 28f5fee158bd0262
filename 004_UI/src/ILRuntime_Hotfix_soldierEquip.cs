/// <summary>
/// Registers the soldier-equipment upgrade request and acknowledgement types with ProtoBuf.PType,
/// triggered after the first scene loads or by calling Initialize directly.
/// </summary>
public class ILRuntime_Hotfix_soldierEquip
{
	[UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}
	public static void Initialize()
	{
		ProtoBuf.PType.RegisterType("alteria.UpgradeSoldierEquipReq",typeof(alteria.UpgradeSoldierEquipReq),()=>new alteria.UpgradeSoldierEquipReq());
		ProtoBuf.PType.RegisterType("alteria.UpgradeSoldierEquipAck",typeof(alteria.UpgradeSoldierEquipAck),()=>new alteria.UpgradeSoldierEquipAck());
	}
}
