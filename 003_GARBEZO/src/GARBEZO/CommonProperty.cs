/*
 * Component holding an inspector-serialized string-to-string map, read by key either as a raw
 * string or converted to a value type. The caller's default is returned when the key is missing or
 * conversion fails.
 */
using System;
using System.Collections.Generic;

namespace GARBEZO
{
	using UnityEngine;

	public class CommonProperty : MonoBehaviour
	{
		[Serializable] 
		private class Properties : SerializableDictionary<string, string>
		{
			public Properties() : base(null)
			{
				
			}
		}

		[SerializeField] private Properties properties;

		public string GetValue(string key, string defaultValue = null)
		{
			if (properties.TryGetValue(key, out string ret))
			{
				return ret;
			}
			return defaultValue;
		}
		
		public T GetValue<T>(string key, T defaultValue = default(T)) where T : struct
		{
			if (properties.TryGetValue(key, out string ret))
			{
				try
				{
					// Convert.ChangeType parses with the current culture. For example, "12" with
					// T=int gives 12, while "abc" throws and falls through to the default.
					return (T)Convert.ChangeType(ret, typeof(T));
				}
				catch (Exception e)
				{
					D.I?.ErrorFormat("CommonProperty.GetValue<{0}>: {1}", typeof(T).Name, e.Message);
				}
			}
			return defaultValue;
		}
	}
}
