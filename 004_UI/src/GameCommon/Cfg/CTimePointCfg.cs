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
    public sealed class CTimePointCfg : ICfgProtoBase
    {
        /// <summary>
        /// 所属id
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 年份
        /// </summary>
        public string Year { get; } = "";
        /// <summary>
        /// cron表达式
        /// </summary>
        public string CronExpression { get; } = "";
        

        public CTimePointCfg(CodedInputStream reader)
        {
			// Fields missing from the stream keep these defaults: ID 0 and empty strings.
			ID = 0;Year = "";CronExpression = "";
			uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                // Tag 8 is field 1 as a varint, while 18 and 26 are fields 2 and 3 as
                // length-delimited strings; other tags are skipped.
                case 8:
                {
					ID = reader.ReadInt32();
					break;
				}
				case 18:
                {
					// Both string fields are interned, so repeated values share one instance.
					Year = string.Intern(reader.ReadString());
					break;
				}
				case 26:
                {
					CronExpression = string.Intern(reader.ReadString());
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
