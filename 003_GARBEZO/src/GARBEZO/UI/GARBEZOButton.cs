/*
 * Subclass of the stock UI Button that adds no behaviour.
 */
using UnityEngine.UI;

namespace GARBEZO.UI
{
    public class GARBEZOButton : Button
    {
        public GARBEZOButton() : base()
        {
        }
    }
}
