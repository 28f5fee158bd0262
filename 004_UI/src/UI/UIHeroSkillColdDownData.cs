/*
 * UIData payload carrying a single skill ID in skillID.
 */
using GARBEZO;
using Framework;

namespace UI
{
    public class UIHeroSkillColdDownData : UIData
    {
        public int skillID;
    }
}
