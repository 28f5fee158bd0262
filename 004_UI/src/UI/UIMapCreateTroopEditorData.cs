/*
 * Panel payload wrapping a single troop editor data object.
 */
namespace UI
{
    public class UIMapCreateTroopEditorData : UIData
    {
        public UITroopEditorData troopEditorData;
    }
}
