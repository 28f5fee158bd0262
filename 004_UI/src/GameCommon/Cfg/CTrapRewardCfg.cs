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
    public sealed class CTrapRewardCfg : ICfgProtoBase
    {
        /// <summary>
        /// 哪怕是说不通也要插唯一主键索引
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 造成伤害开始
        /// </summary>
        public long DmgSlotBegin { get; }
        /// <summary>
        /// 造成伤害结束
        /// </summary>
        public long DmgSlotEnd { get; }
        /// <summary>
        /// 获得的奖励
        /// </summary>
        public int RewardID { get; }
        

        public CTrapRewardCfg(CodedInputStream reader)
        {
			// Every field defaults to zero if the stream leaves it out.
			ID = 0;DmgSlotBegin = 0L;DmgSlotEnd = 0L;RewardID = 0;
			uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                // Tags 8, 16, 24 and 32 are fields 1 to 4, all varints; any other tag is skipped.
                case 8:
                {
					ID = reader.ReadInt32();
					break;
				}
                case 16:
                {
					// The damage bounds are read as 64-bit varints, so they can hold values beyond
					// the int range.
					DmgSlotBegin = reader.ReadInt64();
					break;
				}
                case 24:
                {
					DmgSlotEnd = reader.ReadInt64();
					break;
				}
                case 32:
                {
					RewardID = reader.ReadInt32();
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
