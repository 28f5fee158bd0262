/*
 * City component exposing its player ID, union ID and skin ID.
 */
namespace Map
{
	public interface ICityComp
	{
		long PlayerID { get; }
		long UnionID { get; }
		int SkinID { get; }
	}
}
