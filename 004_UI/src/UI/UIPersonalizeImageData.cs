/*
 * Personalization image entry with tab, config ID, order and custom head URL; IsUnload is true
 * exactly when cfgId is 0.
 */
using GameCommon;

namespace UI
{
    public class UIPersonalizeImageData : IPersonalizeData
    {
        public PersonalTabType TabType { get; set; }
        public int cfgId { get; set; }
        public int order { get; set; }
        public string customHeadUrl;

        public bool IsUnload => cfgId == 0;
    }
}
