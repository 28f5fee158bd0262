/*
 * UIData payload pairing a 64-bit hero ID with a 32-bit skill ID.
 */
using System;


namespace UI
{
	public class UIHeroSkillSetPopData:UIData
	{
		public Int64 heroID;
		public Int32 skillID;
	}
}
