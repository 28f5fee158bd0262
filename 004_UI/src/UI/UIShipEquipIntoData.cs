/*
 * A UIData payload holding a list of long equipment ids.
 */
using System.Collections.Generic;

namespace UI
{
    public class UIShipEquipIntoData: UIData
    {
        public List<long> equipIds;
    }
}
