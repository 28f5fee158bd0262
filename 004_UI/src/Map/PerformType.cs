/*
 * Performance kinds for attack, move and hit; Attack is zero and so is the default value.
 */
namespace Map
{
	public enum PerformType
	{
		Attack = 0,
		Move,
		Hit,
	}
}
