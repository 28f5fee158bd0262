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
    public sealed class CTextImageCfg : ICfgProtoBase
    {
        /// <summary>
        /// 整数值
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 图片名称，资源\页面表现\文本图片目录下
        /// </summary>
        public string Image { get; } = "";
        

        public CTextImageCfg(CodedInputStream reader)
        {
			// Fields missing from the stream keep these defaults: ID 0 and an empty Image.
			ID = 0;Image = "";
			uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                // Tag 8 is field 1 as a varint and tag 18 is field 2 as a length-delimited string;
                // any other tag is skipped. If a field appears more than once, the last value
                // wins.
                case 8:
                {
					ID = reader.ReadInt32();
					break;
				}
				case 18:
                {
					// Interned so that rows repeating the same image name share one string
					// instance.
					Image = string.Intern(reader.ReadString());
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
