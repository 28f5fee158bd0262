/*
 * UIData payload wrapping a single HeroEquipData instance in equipData.
 */
using alteria;
using GARBEZO;

namespace UI
{
	public class UIHeroEquipReceiveData:UIData
	{
		public HeroEquipData equipData;
	}
}
