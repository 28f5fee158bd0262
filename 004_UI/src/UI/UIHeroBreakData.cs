/*
 * UIData payload holding a HeroData and an int, fromBreakLevel.
 */
using alteria;

namespace UI
{
	public class UIHeroBreakData : UIData
	{
		public HeroData heroData;
		public int fromBreakLevel;
	}
}
