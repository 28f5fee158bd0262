/*
 * Window data carrying a single UIBuyThing.ThingType value.
 */
namespace UI
{
    public class UIBuyThingData : UIData
    {
        public UIBuyThing.ThingType thingType;
    }
}
