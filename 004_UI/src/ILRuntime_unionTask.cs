using UnityEngine;

using ProtoBuf;

// unionTask
public class ILRuntime_unionTask
{
	/// <summary>
	/// Unity runs this once, after the first scene has loaded, alongside the other alliance
	/// registration classes.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}

	/// <summary>
	/// Registers the pirate task message and its state enum under their alteria names.
	/// </summary>
	public static void Initialize()
	{
		PType.RegisterType("alteria.UnionPirateTaskData", typeof(alteria.UnionPirateTaskData), () => { return new alteria.UnionPirateTaskData(); });

		// The enum is registered with a null factory. Only message types get one.
		PType.RegisterType("alteria.UnionPirateTaskState", typeof(alteria.UnionPirateTaskState), null);
	}
}
