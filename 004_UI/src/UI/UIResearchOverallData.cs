/*
 * Research overview panel input naming the tech type to show.
 */
namespace UI
{
    public class UIResearchOverallData : UIData
    {
        public GameCommon.Const.TechType techType;
    }
}
