/*
 * Carries the type, code, message and tips text of a failed payment.
 */
namespace UI
{
    public class UIPayFailedData : UIData
    {
        public string type;
        public string code;
        public string msg;
        public string tips;
    }
}
