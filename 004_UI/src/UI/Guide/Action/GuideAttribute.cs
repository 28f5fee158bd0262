/*
 * Marks a guide action class with one or two GuideTypeEnum values. With the one-argument
 * constructor, type2 keeps the enum's default value.
 */
using System;

namespace UI.Guide.Action
{
	/// <summary>
	/// 引导树的标记
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class GuideAttribute : Attribute
	{
		public GuideTypeEnum type1;
		
		public GuideTypeEnum type2;
		public GuideAttribute(GuideTypeEnum type)
		{
			type1 = type;
		}

		public GuideAttribute(GuideTypeEnum type1, GuideTypeEnum type2)
		{
			this.type1 = type1;
			this.type2 = type2;
		}
	}
}
