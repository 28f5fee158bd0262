namespace Map
{
	/// <summary>
	/// 奇迹系统数据管理
	/// </summary>
	public interface IWonderSystem
	{
		/// <summary>
		/// Told the index of a newly opened sea area so that wonder data can be extended.
		/// </summary>
		void OnSeaAreaOpened(int newOpenedSeaArea);
	}
}
