/*
 * Open data that carries an activity id for a UI window.
 */
namespace UI
{
    public class UIPlayerChangeServerNameData : UIData
    {
        public long activityId;
    }
}
