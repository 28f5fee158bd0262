/*
 * Personalization entries carry a settable tab type, config id and order; HeadImage is the default
 * tab.
 */
using UnityEngine;

namespace UI
{ 
    public enum PersonalTabType
    {
        HeadImage,
        HeadFrame
    }
            
    public interface IPersonalizeData {

        PersonalTabType TabType { get; set; }
        int cfgId { get; set; }
        int order { get; set; }
    }
} 
