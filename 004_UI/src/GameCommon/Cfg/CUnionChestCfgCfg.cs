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
    public sealed class CUnionChestCfgCfg : ICfgProtoBase
    {
        /// <summary>
        /// 对应unionprocess表level
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 通关关卡数
        /// </summary>
        public int Level { get; }
        /// <summary>
        /// 完成的开启经验
        /// </summary>
        public int OpenExp { get; }
        /// <summary>
        /// 升至下一级所需经验
        /// </summary>
        public int LevelupExp { get; }
        /// <summary>
        /// 完成奖励id
        /// </summary>
        public int Reward { get; }
        

        public CUnionChestCfgCfg(CodedInputStream reader)
        {
			// All five fields default to 0 if the stream leaves them out.
			ID = 0;Level = 0;OpenExp = 0;LevelupExp = 0;Reward = 0;
			uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                // Tags 8, 16, 24, 32 and 40 are fields 1 to 5, each read as a varint. Any other
                // tag is skipped, and a repeated field keeps its last value.
                case 8:
                {
					ID = reader.ReadInt32();
					break;
				}
                case 16:
                {
					Level = reader.ReadInt32();
					break;
				}
                case 24:
                {
					OpenExp = reader.ReadInt32();
					break;
				}
                case 32:
                {
					LevelupExp = reader.ReadInt32();
					break;
				}
                case 40:
                {
					Reward = reader.ReadInt32();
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
