/*
 * Movement enums: failure reasons for MovementCharFailType and MovementFollowFailType, which share
 * the same values, and a march's move state; each zero value means none.
 */
namespace Map
{
	public enum MovementCharFailType
	{
		None = 0,
		TargetDisappear,
		SelfChangeTarget,
	}
	
	public enum MovementFollowFailType
	{
		None = 0,
		TargetDisappear,
		SelfChangeTarget,
	}

	public enum MoveState
	{
		None = 0,
		Moving,              //Project行军中
		Arrived,             //行军到达
		StandBy,           //行进中停止
	}
}
