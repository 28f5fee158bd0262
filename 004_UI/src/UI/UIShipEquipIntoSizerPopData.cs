/*
 * A UIData payload carrying a callback that takes an int list and an int.
 */
using System;
using System.Collections.Generic;

namespace UI
{
    public class UIShipEquipIntoSizerPopData: UIData
    {
        public Action<List<int>, int> sureEvent;
    }
}
