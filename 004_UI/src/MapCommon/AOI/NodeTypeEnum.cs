namespace MapCommon.AOI
{
	/// <summary>
	/// Kinds of node in an AOI list. The sentinels mark the ends of a list.
	/// </summary>
	public enum NodeTypeEnum
	{
		/// <summary>
		/// 普通节点
		/// </summary>
		NormalNode,
		/// <summary>
		/// 左哨兵节点
		/// </summary>
		LeftSentinel,
		/// <summary>
		/// 右哨兵节点
		/// </summary>
		RightSentinel,
		/// <summary>
		/// 飘窗
		/// </summary>
		LandMark,
	}
}
