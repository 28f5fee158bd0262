#region Header
/**
 * 该该代码不要修改. 主要定义二进制与对应的数据结构配置, 和tag由序列化工具生成
 * InnerList, Index相关在这里定义
 * 具体用法详见其他设置.
 */
#endregion
using GARBEZO.Google.Protobuf;
using GARBEZO;
 
using GameCommon.Pool;





namespace GameCommon.Cfg
{   
    /// <summary>
    /// 为了避免冲突,类名后面都统一加Cfg字段前缀
    /// </summary>
    public sealed class CTimeMonsterCfg : ICfgProtoBase
    {
        /// <summary>
        /// id
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 显示气泡描述
		/// 描述
        /// </summary>
        private string mDesc;
        /// <summary>
        /// Resolved lazily from a text key built from ID. For example, ID 5 gives
        /// "TXT_TimeMonster_Desc_5", which is passed through
        /// CfgHelper.CheckAndConvertCfgTxtToEmpty. A non-null result is cached in mDesc, while a
        /// null result is looked up again on every read.
        /// </summary>
        public string Desc
        {
            get
            {
                if (mDesc == null)
                {
                    mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern("TXT_TimeMonster_Desc_" + ID));
                }
                return mDesc;
            }
        }
        /// <summary>
        /// 播放怪物id CMonster
        /// </summary>
        public int Monster { get; }
        

        public CTimeMonsterCfg(CodedInputStream reader)
        {
			// Desc has no field in the stream. Only ID and Monster are parsed, and each defaults
			// to 0.
			ID = 0;Monster = 0;
			uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                // Tag 8 is field 1 and tag 16 is field 2, both varints; any other tag is skipped.
                case 8:
                {
					ID = reader.ReadInt32();
					break;
				}
                case 16:
                {
					Monster = reader.ReadInt32();
					break;
				}
				default:
				{
					reader.SkipLastField();
					break;
				}
				}
			}
		}
       
	}
}
