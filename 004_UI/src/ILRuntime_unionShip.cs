using UnityEngine;

using ProtoBuf;

// unionShip
public class ILRuntime_unionShip
{
	/// <summary>
	/// Unity runs this once, after the first scene has loaded, the same as the other alliance
	/// registration classes.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}

	/// <summary>
	/// Registers the ship message type and its two enums. The names must stay in step with the alteria
	/// types.
	/// </summary>
	public static void Initialize()
	{
		PType.RegisterType("alteria.UnionShipItemData", typeof(alteria.UnionShipItemData), () => { return new alteria.UnionShipItemData(); });

		// Enums take a null factory. Only the message type above gets one.
		PType.RegisterType("alteria.UnionShipState", typeof(alteria.UnionShipState), null);
		PType.RegisterType("alteria.UpdateUnionShipDataFlag", typeof(alteria.UpdateUnionShipDataFlag), null);
	}
}
