namespace Map
{
	/// <summary>
	/// Kind of march line. The numbers are fixed at 0, 1 and 2.
	/// </summary>
	public enum MarchLineType
	{
		/// <summary>
		/// 玩家拖动租船行军线
		/// </summary>
		DragTroop   = 0,
		/// <summary>
		///  玩家自己租船行军线
		/// </summary>
		PlayerTroop = 1,
		/// <summary>
		///  运送任务行军线
		/// </summary>  
		ConvoyTroop = 2,
	}
}
