/*
 * Plain data for item obtaining: which function or jump to skip, which item and count are needed,
 * and integer codes for how an item is obtained.
 */
using GameCommon.Cfg;
using GameCommon.Const;
using GARBEZO;

namespace Logic
{
	public struct ItemObtainIgnoreData
	{
		public FunctionType functionType;
		public FunctionJumpType jumpType;
		public bool ignoreBuyAndUse;
	}

	public struct ItemObtainSourceData
	{
		public long itemID;
		public long needCount;
		public int param;
	}

	/// <summary>
	/// The obtain kinds are int constants numbered 1 to 7 rather than an enum, so 0 has no named
	/// kind.
	/// </summary>
	public static class ItemObtainType
	{
		public const int OPEN_CHEST = 1;
		public const int SHOP_FAST_BUY = 2;
		public const int GIFT_PACK = 3;
		public const int SHOP_PANEL_BUY = 4;
		public const int GAME_PLAY = 5;
		public const int EXCHANGE_ITEM = 6;
		public const int FAST_BUY_GIFT_PACK = 7;
	}
}
