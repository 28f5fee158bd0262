/*
 * Movement controller contract: speed, move state transitions, arrival time through an out
 * parameter, line updates and an effect name.
 */
using GameCommon.Pool;

namespace Map
{
	public interface IMovementControllerComp
	{
		float GetSpeed();
		void OnMoveStateChange(MoveData moveData, MoveState last, MoveState cur);
		bool GetArrivedTime(out long arriveTime);
		void UpdateLine();
		string GetSuperMoveEffect();
	}
}
