namespace UI
{
    using alteria;
    using GameCommon;
    using GameCommon.Cfg;
    using GameCommon.Const;
    using GameEvent;
    using GARBEZO;
    using GARBEZO.UI;
    using Logic;
    using GARBEZO.Localization;
    
    /// <summary>
    /// Data passed to the alliance settings window.
    /// </summary>
    public class UIAllianceSettingData : UIData
    {
        /// <summary>
        /// The modes of the window; UnionSettingType holds one as an int.
        /// </summary>
        public enum SettingTypeEnum
        {
            Create = 1,
            Modify = 2,
        }

        public int UnionSettingType;
    }
}
