/*
 * Runs a list of static methods through reflection, invoking them in list order. Each entry pairs
 * a type name with a method name, and any entry whose type or method cannot be resolved is logged
 * and skipped.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace HotFix
{
	public class HotFixLogicMain
	{
		private void Main()
		{
			foreach (KeyValuePair<string, string> item in m_ReflectionList)
			{
                Type type = Type.GetType(item.Key);
                if (type == null)
                {
                    Debug.LogError("HotFixLogicMain: Type.GetType(" + item.Key + ") == null");
                    continue;
                }

				MethodInfo method = type.GetMethod(item.Value, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
				if (method == null)
				{
					Debug.LogError("HotFixLogicMain: Type.GetType(" + item.Key + ").GetMethod(" + item.Value + ") == null");
					continue;
				}

				// Passing null arguments means only parameterless methods succeed, and an
				// exception from the target is not caught here.
				method.Invoke(null, null);
			}
		}

		private List<KeyValuePair<string, string>> m_ReflectionList = new List<KeyValuePair<string, string>>();
	}
}
