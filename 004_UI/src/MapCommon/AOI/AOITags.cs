namespace MapCommon.AOI
{
	/// <summary>
	/// AOI tag bits that a view proxy watches (AOIProxy.AOITag, SetAOIRadius). MainCity and Lair
	/// are the bits AOIComp gives unit types 2 (CITY) and 11 (RALLY_MONSTER); the code gives the
	/// others no values, so they take the free bits in order.
	/// </summary>
	[System.Flags]
	public enum AOITags : ulong
	{
		Self = 1ul,
		MainCity = 4ul,
		Lair = 8ul,
		Building = 128ul,
		Wonder = 256ul,
		Monument = 512ul,
		Enemy = 1024ul,
	}
}
