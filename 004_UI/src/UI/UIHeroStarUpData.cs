/*
 * UIData payload with a DataType tag and two nested records, one for each enum value. One record
 * holds hero data with its starting star level and step, and the other holds a from and to level
 * pair; both start null.
 */
using alteria;

namespace UI
{
    public class UIHeroStarUpData : UIData
    {
        public enum DataType
        {
            HeroStarUp = 0,
            IntelligenceLevelUp = 1,
        }

        public class HeroStarUpData
        {
            public HeroData heroData;
            public int fromStarLevel;
            public int fromStarStep;
        }

        public class IntelligenceLevelUpData
        {
            public int fromLevel;
            public int toLevel;
        }
        
        public DataType dataType;
        public HeroStarUpData heroStarUpData;
        public IntelligenceLevelUpData intelligenceLevelUpData;
    }
}
