/*
 * A UIData payload carrying a single long power value.
 */
namespace UI
{
    public class UIFloatPowerTipsData: UIData
    {
        public long power;
    }
}
