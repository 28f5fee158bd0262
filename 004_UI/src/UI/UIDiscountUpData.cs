/*
 * Window data for the discount popup: the building id plus the new and original discount values,
 * each shown with a percent sign.
 */
using GARBEZO.UI;

namespace UI
{
    public class UIDiscountUpData : UIData
    {
        public int BuildingID { get; set; }
        public int NewDiscount { get; set; }
        public int OriDiscount { get; set; }
    }
}
