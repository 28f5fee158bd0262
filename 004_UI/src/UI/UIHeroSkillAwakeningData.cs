/*
 * UIData payload with hero, skill, star, pack and echoed affix values.
 */
namespace UI
{
	public class UIHeroSkillAwakeningData :UIData
	{
		public long heroId;
		public int skillCfgID;
		public int needStar;
		public int packCfgId;

		public int affixId; //回显词条id
		public int affixValue; //回显词条值
	}
}
