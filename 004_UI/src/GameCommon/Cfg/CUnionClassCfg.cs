#region Header
/**
 * 该该代码不要修改. 主要定义二进制与对应的数据结构配置, 和tag由序列化工具生成
 * InnerList, Index相关在这里定义
 * 具体用法详见其他设置.
 */
#endregion
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GARBEZO;
using System.Linq;
 
using GameCommon.Pool;





namespace GameCommon.Cfg
{   
    /// <summary>
    /// 为了避免冲突,类名后面都统一加Cfg字段前缀
    /// </summary>
    public sealed class CUnionClassCfg : ICfgProtoBase
    {
        /// <summary>
        /// 唯一id（1开始）
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 对应自定义职位名称
        /// </summary>
        private string mName;
        /// <summary>
        /// Resolved lazily from a text key built from ID. For example, ID 3 gives
        /// "TXT_UnionClass_Name_3", which is passed through CfgHelper.CheckAndConvertCfgTxtToEmpty.
        /// A non-null result is cached in mName, while a null result is looked up again on each
        /// read.
        /// </summary>
        public string Name
        {
            get
            {
                if (mName == null)
                {
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern("TXT_UnionClass_Name_" + ID));
                }
                return mName;
            }
        }
        /// <summary>
        /// 职位
        /// </summary>
        public int Class { get; }
        /// <summary>
        /// 人数限制
        /// </summary>
        public int Num { get; }
        /// <summary>
        /// 拥有权限
        /// </summary>
        public IReadOnlyList<int> Permission { get; }
        /// <summary>
        /// 权限说明
        /// </summary>
        [ClientOnlyAttribute]
        public int MailTimes { get; }
        /// <summary>
        /// 权限策划配置
        /// </summary>
        public int Property { get; }

        public CUnionClassCfg(CodedInputStream reader)
        {
			// Scalar fields default to 0. The pooled list for Permission is declared here, and its
			// using scope lasts until the constructor returns.
			ID = 0;Class = 0;Num = 0;using var __Permission_scope = GameCommon.Pool.ListPool<int>.Get(out var tempPermission); MailTimes = 0;Property = 0;
			uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                // Tags 8, 16 and 32 are fields 1, 2 and 4 as varints. Any tag not handled,
                // including one for field 3, is skipped.
                case 8:
                {
					ID = reader.ReadInt32();
					break;
				}
                case 16:
                {
					Class = reader.ReadInt32();
					break;
				}
                case 32:
                {
					Num = reader.ReadInt32();
					break;
				}
				// Tag 42 is field 5 as a length-delimited block holding packed ints.
				case 42:
                {
					if (reader.ReadMessageStart())
					{
						// Packed values carry no per-item tags, so varints are read until the
						// nested limit is reached. Several blocks append in order.
						while (!reader.ReachedLimit)
						{
							int curPermissionE;
							curPermissionE = reader.ReadInt32();
							tempPermission.Add(curPermissionE);
						}
						reader.ReadMessageEnd(false);
					}
					
					break;
				}
                // Tags 48 and 56 are fields 6 and 7 as varints.
                case 48:
                {
					MailTimes = reader.ReadInt32();
					break;
				}
                case 56:
                {
					Property = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
				}
			}
// Copies the pooled list into an array before the scope ends. When field 5 is absent, Permission
// is an empty array.
Permission = tempPermission.ToArray();
		}
       
	}
}
