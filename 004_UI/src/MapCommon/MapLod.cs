/*
 * LOD levels as ints, where a larger number means lower detail: HIGH is 1 and LOW is 3.
 */
using GameCommon;
using GameCommon.Cfg;

namespace MapCommon
{
	public static class MapLod
	{
		public const int LOD_HIGH = 1;
		public const int LOD_MEDIUM = 2;
		public const int LOD_LOW = 3;
	}
}
