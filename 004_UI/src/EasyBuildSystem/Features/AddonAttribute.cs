/*
 * Marks a component class as an add-on with a name, description and target; Behaviour stays unset
 * until discovery fills in the declaring type.
 */
using System;

namespace EasyBuildSystem.Features
{
	[AttributeUsage(AttributeTargets.Class)]
	public class AddonAttribute : Attribute
	{
		public readonly string Name;
		public readonly string Description;
		public readonly AddonTarget Target;
		public Type Behaviour;

		public AddonAttribute(string name, string description, AddonTarget target)
		{
			Name = name;
			Description = description;
			Target = target;
		}
	}
}
