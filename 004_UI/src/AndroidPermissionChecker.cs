/*
 * Asks Android for each listed permission the user has not yet granted, and returns a task that
 * finishes once every request is answered, whether granted or denied. The task does not say which
 * were granted.
 */
using Cysharp.Threading.Tasks;
using UnityEngine.Android;
using System.Threading.Tasks;
using System.Collections.Generic;

public static class AndroidPermissionChecker
{
	static readonly string[] PermissionNames = { Permission.Microphone };

	public static UniTask CheckPermissions()
	{
		var waits = new List<string>();
		var tcs = new UniTaskCompletionSource();
		var callbacks = new PermissionCallbacks();
		callbacks.PermissionGranted += x =>
		{
			waits.Remove(x);
			if (waits.Count == 0)
			{
				tcs.TrySetResult();
			}
		};
		callbacks.PermissionDenied += x =>
		{
			waits.Remove(x);
			if (waits.Count == 0)
			{
				tcs.TrySetResult();
			}
		};
		callbacks.PermissionDeniedAndDontAskAgain += x =>
		{
			waits.Remove(x);
			if (waits.Count == 0)
			{
				tcs.TrySetResult();
			}
		};
		foreach (var name in PermissionNames)
		{
			if (!Permission.HasUserAuthorizedPermission(name))
			{
				// The name is added before the request so the callback has an entry to remove.
				waits.Add(name);
				Permission.RequestUserPermission(name, callbacks);
			}
		}
		// Nothing was requested, so no callback will complete the source.
		if (waits.Count == 0)
		{
			return UniTask.CompletedTask;
		}

		return tcs.Task;
	}
}
