/*
 * Initialize is empty, so the load hook runs and registers nothing.
 */
using UnityEngine;

public class ILRuntime_Hotfix_mq
{
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		Initialize();
	}

	public static void Initialize()
	{
	}
}
