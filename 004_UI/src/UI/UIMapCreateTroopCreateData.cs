/*
 * Panel payload pairing a troop-creation data object with a map troop-creation payload.
 */
namespace UI
{
    public class UIMapCreateTroopCreateData : UIData
    {
        public UITroopCreateData CreateData;

        public UIMapCreateTroopData Data;
    }
}
