/*
 * Records one numeric change on a unit as its numeric type plus the old and new long values.
 */
using alteria;
using GameCommon;
using MongoDB.Bson;

namespace Map
{
	public struct NumericChange
	{
		public long UnitID;
		public long NumericType;
		public long Old;
		public long New;
	}
}
