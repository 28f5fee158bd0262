/*
 * Panel payload with a single showTips flag.
 */
namespace UI
{
    public class UIPlayerChangeNameData : UIData
    {
        public bool showTips;
    }
}
