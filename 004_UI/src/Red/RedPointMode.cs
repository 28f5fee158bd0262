using System;

namespace Red
{
	/// <summary>
	/// Flags, so the modes can be combined, for example Point | Count = 3.
	/// </summary>
	[Flags]
	public enum RedPointMode
	{
		Point = 1 << 0,
		Count = 1 << 1,
		GreenArrow = 1 << 2,
		New = 1 << 3,
		YellowArrow = 1 << 4,
		Star = 1 << 5,
		Gift = 1 << 6,
		TextMoldToFree = 1 << 7, // named by UIBuildingInfoItem's free-upgrade dot; the code gives no value
	}
}
