/*
 * Carries the single mail brief for the view that takes UIMailRanklData.
 */
using TGS;

namespace UI
{
    //数据
    public class UIMailRanklData : UIData
    {
        public MailBriefEx MailBrief;
    }
}
