namespace MapCommon.AOI
{
	/// <summary>
	/// Axis that an AOI list is sorted along.
	/// </summary>
	public enum DirectionEnum
	{
		/// <summary>
		/// x方向   
		/// </summary>
		XDirect = 0,
		/// <summary>
		/// z方向  
		/// </summary>
		ZDirect = 1,
	}
}
