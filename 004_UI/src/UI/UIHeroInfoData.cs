/*
 * UIData payload with a hero config ID, a list of all IDs, a tab index, and share info with its
 * flag.
 */
using System.Collections.Generic;
using alteria;

namespace UI
{
	public class UIHeroInfoData : UIData
	{
		public int heroCfgID;
		public List<int> allHeroCfgIDs;
		public int tabIndex;

		public ChatShareHeroInfo chatShareHeroInfo = default;
		public bool isShare = false;
	}
}
