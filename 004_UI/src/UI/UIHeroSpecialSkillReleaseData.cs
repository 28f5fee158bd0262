/*
 * UIData payload holding player, server, union and activity identifiers.
 */
namespace UI
{
	public class UIHeroSpecialSkillReleaseData : UIData
	{
        public long playerID;
        public int serverID;
        public long unionID;
        public long activityID;
	}
}
