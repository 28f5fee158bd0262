/*
 * Reads one mail type record from protobuf data and exposes localized title and sender text as
 * lazily built properties. The constructor takes tags 8, 26, 34, 40, 48, 72 and 88, which are
 * fields 1, 3, 4, 5, 6, 9 and 11. The two string fields are interned and the last two are read as
 * booleans; any other field is skipped. Title and FromName build a key from TypeID, pass it
 * through CfgHelper.CheckAndConvertCfgTxtToEmpty and cache the result.
 */
using System.Collections.Concurrent;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// 通用邮件类型
    public sealed partial class CMailTypeCfg : ICfgProtoBase
    {
        /// <summary>
        /// Caches for Title and FromName; null means not built yet.
        /// </summary>
        private string mTitle;
        private string mFromName;
        public int TypeID { get; }
        /// 邮件类型头像
        [ClientOnly]
        public string DKTypeAvatar { get; } = string.Empty;
        /// 邮件头图, UI显示
        [ClientOnly]
        public string DKBanner { get; } = string.Empty;
        public int UIType { get; }
        public int Catalog { get; }
        /// 是否允许删除
        public bool AllowDelete { get; }
        /// 查询背包是否满了
        public bool CheckSpace { get; }
    }
    public sealed partial class CMailTypeCfg : ICfgProtoBase
    {
        public CMailTypeCfg(CodedInputStream reader)
        {
            TypeID = 0;
            DKTypeAvatar = string.Empty;
            DKBanner = string.Empty;
            UIType = 0;
            Catalog = 0;
            // Both flags stay false when fields 9 and 11 are absent.
            AllowDelete = false;
            CheckSpace = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        TypeID = reader.ReadInt32();
                        continue;
                    }
                    case 26:
                    {
DKTypeAvatar = string.Intern(reader.ReadString())
                        ;
                        continue;
                    }
                    case 34:
                    {
DKBanner = string.Intern(reader.ReadString())
                        ;
                        continue;
                    }
                    case 40:
                    {
                        UIType = reader.ReadInt32();
                        continue;
                    }
                    case 48:
                    {
                        Catalog = reader.ReadInt32();
                        continue;
                    }
                    case 72:
                    {
                        AllowDelete = reader.ReadBool();
                        continue;
                    }
                    case 88:
                    {
                        CheckSpace = reader.ReadBool();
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
                if (mTitle == null)
                {
                    // Keys come from TypeID, so TypeID 3 gives TXT_MailType_Title_3. A null helper
                    // result is not cached and is rebuilt on the next read.
                    mTitle = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_MailType_Title_{0}", TypeID)));
                }

                return mTitle;
            }
        }
        /// 发送人
        public string FromName
        {
            get
            {
                if (mFromName == null)
                {
                    // Same lazy pattern with the FromName key, e.g. TXT_MailType_FromName_3.
                    mFromName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_MailType_FromName_{0}", TypeID)));
                }

                return mFromName;
            }
        }
    }
}
