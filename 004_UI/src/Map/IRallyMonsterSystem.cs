namespace Map
{
	/// <summary>
	/// 集结怪物系统
	/// </summary>
	public interface IRallyMonsterSystem
	{
		/// <summary>
		/// Told the index of a newly opened sea area.
		/// </summary>
		void OnSeaAreaOpened(int newOpenedSeaArea);
	}
}
