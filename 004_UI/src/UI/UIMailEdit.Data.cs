/*
 * Tells the mail edit view which MailEditType to open in.
 */
using Global;
using Logic;
using TGS;
using GARBEZO.UI;

namespace UI
{
    public class UIMailEditData : UIData
    {
        public MailEditType mailEditType;
    }
}
