/// <summary>
/// Registers five skin-related alteria message types with ProtoBuf.PType after the first scene
/// loads; the private Unity hook and a direct call to Initialize run the same five registrations.
/// </summary>
public class ILRuntime_Hotfix_skin
{
	[UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		// The hook holds no logic of its own, so any change to what gets registered belongs in
		// Initialize.
		Initialize();
	}
	public static void Initialize()
	{
		ProtoBuf.PType.RegisterType("alteria.UseSkinReq",typeof(alteria.UseSkinReq),()=>new alteria.UseSkinReq());
		ProtoBuf.PType.RegisterType("alteria.UseSkinAck",typeof(alteria.UseSkinAck),()=>new alteria.UseSkinAck());
		ProtoBuf.PType.RegisterType("alteria.UnlockSkinNtf",typeof(alteria.UnlockSkinNtf),()=>new alteria.UnlockSkinNtf());
		ProtoBuf.PType.RegisterType("alteria.UpdateUsedSkinNtf",typeof(alteria.UpdateUsedSkinNtf),()=>new alteria.UpdateUsedSkinNtf());
		ProtoBuf.PType.RegisterType("alteria.SyncCitySkinInfoNtf",typeof(alteria.SyncCitySkinInfoNtf),()=>new alteria.SyncCitySkinInfoNtf());
	}
}
