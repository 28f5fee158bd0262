/*
 * UIData payload with a hero config ID and a showBusyBtn flag.
 */
namespace UI
{
	public class UIHeroTalentTrailData : UIData
	{
		public int heroCfgID;
		public bool showBusyBtn;
	}
}
