/*
 * UIData payload carrying a single hero config ID in HeroCfgID.
 */
namespace UI
{
	public class UIHeroFavorAllData : UIData
	{
		public int HeroCfgID;
	}
}
