/*
 * Optional caller overrides for MailFactory: title, names, content, rewards and extra data that
 * replace or extend template values. Collections start empty so MailFactory can test their Count
 * without null checks. Reference fields left null, and numbers left 0, mean unset.
 */
using System.Collections.Generic;
using alteria;

namespace Play
{
    public class MailExtraDetailInfo
    {
        public List<int> rewardIds = new List<int>();
        public Dictionary<int, long> items = new Dictionary<int, long>();

        public int rewardId;
        public string title;
        public string fromName;
        public string toName;
        public List<string> titleArgs = new List<string>();
        public string content;
        public List<string> contentArgs = new List<string>();
        public Dictionary<string, MultiLangMailData> multiLangMailDatas =
            new Dictionary<string, MultiLangMailData>();
            
        public Vec3 pos;
        public long saveTime;
        public MailTypeExtraInfo extraInfo;
        public int mailTemplateNo;
        public MailTitleExtraInfo titleExtraInfo;
        public long jumpMailUniqueID;
        public long uniqueID;
    }
}
