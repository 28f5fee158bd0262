using Global;
using Logic;
using TGS;
using GARBEZO.UI;

namespace UI
{
    public enum MailEditType
    {
        /// <summary>
        /// Chooses who the new mail is addressed to.
        /// </summary>
        Constract = 0,//联系
        Alliance,//同盟
    }

    public class UIMailEditData : UIData
    {
        /// <summary>
        /// Decides which edit mode the mail screen opens in.
        /// </summary>
        public MailEditType mailEditType;
    }
}
