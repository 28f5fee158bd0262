/*
 * Reads one mail template record from protobuf data and exposes its text as lazily built
 * properties. The constructor keeps ID, mail type, reward id and an interned banner string from
 * tags 8, 16, 32 and 58 (fields 1, 2, 4 and 7) and skips all others. Title, Content, FromName and
 * BriefDesc each build a text key from ID on first read. They pass it to
 * CfgHelper.CheckAndConvertCfgTxtToEmpty and cache the result in a private field.
 */
using System.Collections.Concurrent;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// 邮件模板
    public sealed partial class CMailTemplateCfg : ICfgProtoBase
    {
        /// <summary>
        /// Backing caches for the text properties; null means not yet built.
        /// </summary>
        private string mTitle;
        private string mContent;
        private string mFromName;
        private string mBriefDesc;
        public int ID { get; }
        public int MailType { get; }
        public int RewardID { get; }
        /// 大图
        [ClientOnly]
        public string DKBanner { get; } = string.Empty;
    }
    public sealed partial class CMailTemplateCfg : ICfgProtoBase
    {
        public CMailTemplateCfg(CodedInputStream reader)
        {
            ID = 0;
            MailType = 0;
            RewardID = 0;
DKBanner = string.Empty
            ;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        continue;
                    }
                    case 16:
                    {
                        MailType = reader.ReadInt32();
                        continue;
                    }
                    case 32:
                    {
                        RewardID = reader.ReadInt32();
                        continue;
                    }
                    case 58:
                    {
DKBanner = string.Intern(reader.ReadString())
                        ;
                        continue;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        continue;
                    }
                }
            }
        }
        /// 标题
        public string Title
        {
            get
            {
                // The key embeds ID, so ID 1001 gives TXT_MailTemplate_Title_1001. The helper
                // result is cached only when non-null, so a null result is rebuilt on each read.
                if (mTitle == null)
                {
                    mTitle = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_MailTemplate_Title_{0}", ID)));
                }

                return mTitle;
            }
        }
        /// 内容
        public string Content
        {
            get
            {
                if (mContent == null)
                {
                    // Same pattern with the Content key, e.g. TXT_MailTemplate_Content_1001 for ID
                    // 1001.
                    mContent = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_MailTemplate_Content_{0}", ID)));
                }

                return mContent;
            }
        }
        /// 发送方名字
        public string FromName
        {
            get
            {
                if (mFromName == null)
                {
                    // Built from the FromName key on first read and kept while non-null.
                    mFromName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_MailTemplate_FromName_{0}", ID)));
                }

                return mFromName;
            }
        }
        /// 简略描述
        public string BriefDesc
        {
            get
            {
                if (mBriefDesc == null)
                {
                    // BriefDesc follows the same build-key-then-cache pattern as Title.
                    mBriefDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_MailTemplate_BriefDesc_{0}", ID)));
                }

                return mBriefDesc;
            }
        }
    }
}
