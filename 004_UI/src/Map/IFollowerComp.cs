/*
 * Follow contract: updates rally following and handles a stop with a reason code or being followed
 * by a unit.
 */
using alteria;
using GameCommon;

namespace Map
{
	public interface IFollowerComp
	{
		void UpdateRallyFollow();
		void OnFollowStop(int reason);
		void OnBeFollowed(long unitId);
	}
}
