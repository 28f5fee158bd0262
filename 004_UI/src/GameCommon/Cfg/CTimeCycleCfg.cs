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
    public sealed class CTimeCycleCfg : ICfgProtoBase
    {
        /// <summary>
        /// 新建的只需填写id
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 用来服务端触发
        /// </summary>
        public int TriggerType { get; }
        /// <summary>
        /// cron时间：2024/10/24 09:45:00
        /// </summary>
        public string StartTime { get; } = "";
        /// <summary>
        /// 结束方式:1表持续时间 2、表时间结束
        /// </summary>
        public int DurationType { get; }
        /// <summary>
        /// 废弃
        /// </summary>
        public string Duration { get; } = "";
        /// <summary>
        /// 1：永久常驻 2、定时循环触发
        /// </summary>
        public int CycleType { get; }
        /// <summary>
        /// 再次开启间 10/24 10:24:00
        /// </summary>
        public string ReOpenTime { get; } = "";
        /// <summary>
        /// 结束时间类型1、手动 2自动
        /// </summary>
        public int EndTimeType { get; }
        /// <summary>
        /// 结束时间按照cron
        /// </summary>
        public string EndTime { get; } = "";
        /// <summary>
        /// 开启仅计算 use=true那一条道具链  如果只有1条 及时true也会发时间结束协议没有并不会去执行循环系统这样的时间可以实现当前玩家统一开始和结束但轮询会导致人多情况重合较多注意级联其他表如道具按时间
        /// </summary>
        public bool NeedCycle { get; }
        

        public CTimeCycleCfg(CodedInputStream reader)
        {
			// Every property starts at its default, so a field missing from the stream reads as 0,
			// an empty string or false.
			ID = 0;TriggerType = 0;StartTime = "";DurationType = 0;Duration = "";CycleType = 0;ReOpenTime = "";EndTimeType = 0;EndTime = "";NeedCycle = false;
			uint tag;
            // The loop ends when ReadTag returns 0 at the end of this row's nested message. Fields
            // may come in any order, and a repeated field overwrites the earlier value.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                // Tags are (field << 3) | wire type. Here 8 is field 1, 24 field 3, 34 field 4
                // string, 40 field 5, 50 field 6 string, 56 field 7, 66 field 8 string, 72 field
                // 9, 82 field 10 string and 88 field 11. Any tag not listed is skipped.
                case 8:
                {
					ID = reader.ReadInt32();
					break;
				}
                case 24:
                {
					TriggerType = reader.ReadInt32();
					break;
				}
                case 34:
                {
					// Strings are interned so that identical text across rows shares one instance.
					StartTime = string.Intern(reader.ReadString());
					break;
				}
                case 40:
                {
					DurationType = reader.ReadInt32();
					break;
				}
                case 50:
                {
					Duration = string.Intern(reader.ReadString());
					break;
				}
                case 56:
                {
					CycleType = reader.ReadInt32();
					break;
				}
                case 66:
                {
					ReOpenTime = string.Intern(reader.ReadString());
					break;
				}
                case 72:
                {
					EndTimeType = reader.ReadInt32();
					break;
				}
                case 82:
                {
					EndTime = string.Intern(reader.ReadString());
					break;
				}
                case 88:
                {
					// Read as a varint; protobuf treats any non-zero value as true.
					NeedCycle = reader.ReadBool();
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
