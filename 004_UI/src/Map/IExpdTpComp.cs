/*
 * Component exposing a single value, the union ID linked to it.
 */
using GameCommon;

namespace Map
{
	public interface IExpdTpComp
	{
		long UnionID { get; }
	}

}
