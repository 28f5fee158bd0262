/*
 * Obstacle component told of position or type ID changes; its int OccupantID matches the parameter
 * type of HasOverlappedOccupant.
 */
namespace Map
{
	public interface IObstacleComp
	{
		void OnPositionChanged();
		void OnTypeIdChanged();
		int OccupantID { get; }
	}
}
