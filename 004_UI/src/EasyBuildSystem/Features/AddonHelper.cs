/*
 * Finds add-ons by reflection. It scans every type in every loaded assembly for subclasses of
 * MonoBehaviour and reads the AddonAttribute instances declared directly on each one. It writes
 * the declaring type into each attribute's Behaviour and returns the list, either whole or
 * filtered by Target. Each call repeats the full assembly scan.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace EasyBuildSystem.Features
{
	public class AddonHelper : MonoBehaviour
	{
		public static List<AddonAttribute> GetAddons()
		{
			var addonList = new List<AddonAttribute>();

			foreach (var subClass in GetAllSubTypes(typeof(MonoBehaviour)))
			{
				// Passing false reads only attributes declared on this exact class, so a subclass
				// of an add-on component is not listed unless it carries its own attribute.
				var attributes = subClass.GetCustomAttributes(typeof(AddonAttribute), false);

				if (attributes == null)
					continue;

				for (var i = 0; i < attributes.Length; i++)
				{
					var addon = (AddonAttribute)attributes[i];

					if (addon == null)
						continue;

					// Behaviour is what links an attribute back to the component type it was
					// declared on.
					addon.Behaviour = subClass;
					addonList.Add(addon);
				}
			}

			return addonList;
		}

		/// <summary>
		/// Same scan as GetAddons, but keeps only attributes whose Target equals the argument.
		/// </summary>
		public static List<AddonAttribute> GetAddonsByTarget(AddonTarget target)
		{
			var addonList = new List<AddonAttribute>();

			foreach (var subClass in GetAllSubTypes(typeof(MonoBehaviour)))
			{
				var attributes = subClass.GetCustomAttributes(typeof(AddonAttribute), false);

				if (attributes == null)
					continue;

				for (var i = 0; i < attributes.Length; i++)
				{
					var addon = (AddonAttribute)attributes[i];

					if (addon == null || addon.Target != target)
						continue;

					addon.Behaviour = subClass;
					addonList.Add(addon);
				}
			}

			return addonList;
		}

		public static Type[] GetAllSubTypes(Type aBaseClass)
		{
			var result = new List<Type>();

			var assemblies = AppDomain.CurrentDomain.GetAssemblies();
			for (var j = 0; j < assemblies.Length; j++)
			{
				var types = assemblies[j].GetTypes();
				for (var i = 0; i < types.Length; i++)
				{
					var type = types[i];

					// IsSubclassOf is true for direct and indirect descendants but false for the
					// base type itself, so MonoBehaviour is never returned.
					if (type.IsSubclassOf(aBaseClass))
						result.Add(type);
				}
			}

			return result.ToArray();
		}
	}
}
