/*
 * UIData payload carrying a single hero config ID, heroCfgID.
 */
namespace UI
{
	public class UIHeroPowerRankData : UIData
	{
		public int heroCfgID;
	}
}
