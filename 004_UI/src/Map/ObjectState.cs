namespace Map
{
	/// <summary>
	/// Life cycle of an object, which advances only in the order listed.
	/// </summary>
	public enum ObjectState
	{
		/// <summary>
		/// 未初始化
		/// </summary>
		NotInited,
		/// <summary>
		/// 正在初始化
		/// </summary>
		Initing,
		/// <summary>
		/// 完成初始化
		/// </summary>
		Inited,
		/// <summary>
		/// 正在析构
		/// </summary>
		Destroying,
		/// <summary>
		/// 完成析够
		/// </summary>
		Destroyed,
	}
}
