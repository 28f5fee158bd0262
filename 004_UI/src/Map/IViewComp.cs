/*
 * View component exposing the player session ID as a string.
 */
namespace Map
{
	public interface IViewComp
	{
		string PlayerSessionID { get; }
	}
}
