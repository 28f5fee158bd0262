/*
 * A UIData payload: a set of discount config ids, empty by default, and a selected id that
 * defaults to 0.
 */
using System.Collections.Generic;

namespace UI
{
    public class UILifeTimeItemSelectData: UIData
    {
        public HashSet<int> discountItemConfigIds = new HashSet<int>();

        public long selectDiscountItemId = 0;
    }
}
