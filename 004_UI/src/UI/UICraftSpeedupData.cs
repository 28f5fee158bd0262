/*
 * Names the crafting order, by orderID, that the speedup screen acts on.
 */
namespace UI
{
    public class UICraftSpeedupData : UIData
    {
        public long orderID;
    }
}
