using GameCommon;

namespace Map
{
	/// <summary>
	/// 考察联盟据点
	/// </summary>
	public interface IExpdUnionBaseComp
	{
		/// <summary>
		/// Owning union of this expedition base.
		/// </summary>
		long UnionID { get; }
	}
}
