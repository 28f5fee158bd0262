/*
 * UIData payload with equip, hero and part IDs, a share flag and ChatShareHeroInfo.
 */
using alteria;

namespace UI
{
	public class UIHeroEquipOprateData:UIData
	{
		public long equipId;
		public long heroId;
		public int partId;

		public bool isShare = false;
		public ChatShareHeroInfo chatShareHeroInfo=default;

	}
}
