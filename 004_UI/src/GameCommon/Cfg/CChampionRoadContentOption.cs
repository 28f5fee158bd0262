/*
 * Decodes one option record with eleven fields, each either text or varint int32. Text arrives in
 * fields 1, 5 and 10 (tags 10, 42, 82), and integers in the others. Each property is set when its
 * tag is seen, unknown tags are skipped, and anything the data omits keeps the default set at the
 * top of the constructor.
 */
using GameCommon;
using GameCommon.Pool;
using MongoDB.Bson;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// <summary>
    /// CChampionRoadContentOption.cs
    /// 对应 CChampionRoadContentOption
    /// </summary>
    public sealed class CChampionRoadContentOption : ICfgProtoBase
    {
        /// <summary>
        /// 选项文本
        /// </summary>
        public string OptionsTxt { get; } = "";
        /// <summary>
        /// 选项值
        /// </summary>
        public int OptionsValue { get; }
        /// <summary>
        /// 使用消耗道具
        /// </summary>
        public int CostItem { get; }
        /// <summary>
        /// 消耗道具数量
        /// </summary>
        public int CostNum { get; }
        /// <summary>
        /// 效果描述
        /// </summary>
        public string EffectDesc { get; } = "";
        /// <summary>
        /// 战斗力效果
        /// </summary>
        public int CombatAdd { get; }
        /// <summary>
        /// 攻击加成
        /// </summary>
        public int AtkAdd { get; }
        /// <summary>
        /// 防御加成
        /// </summary>
        public int DefAdd { get; }
        /// <summary>
        /// 增加灵感触发次数
        /// </summary>
        public int ChanceNum { get; }
        /// <summary>
        /// 奖励描述
        /// </summary>
        public string RewardDesc { get; } = "";
        /// <summary>
        /// 奖励ID
        /// </summary>
        public int RewardID { get; }
        /// <summary>
        /// 构造
        /// </summary>
        public CChampionRoadContentOption(CodedInputStream reader)
        {
            // Text properties start as "" rather than null, so an absent text field reads as an
            // empty string; integers start at 0.
            OptionsTxt = "";
            OptionsValue = 0;
            CostItem = 0;
            CostNum = 0;
            EffectDesc = "";
            CombatAdd = 0;
            AtkAdd = 0;
            DefAdd = 0;
            ChanceNum = 0;
            RewardDesc = "";
            RewardID = 0;
            uint tag = 0;
            // Each tag is the field number times 8 plus the wire type: 10 is field 1 text (1×8+2),
            // and 16 is field 2 varint (2×8+0).
            while ((tag = reader.ReadTag()) != 0)
            {
                if (tag == 10)
                {
                    // string.Intern returns the pooled instance for this text, so equal option
                    // texts across many records share one string object.
                    OptionsTxt = string.Intern(reader.ReadString());
                }
                else if (tag == 16)
                {
                    OptionsValue = reader.ReadInt32();
                }
                else if (tag == 24)
                {
                    CostItem = reader.ReadInt32();
                }
                else if (tag == 32)
                {
                    CostNum = reader.ReadInt32();
                }
                else if (tag == 42)
                {
                    // Tag 42 is field 5 text (5×8+2), interned the same way.
                    EffectDesc = string.Intern(reader.ReadString());
                }
                else if (tag == 48)
                {
                    // Tags 48, 56, 64 and 72 are varint fields 6 to 9; a repeated field keeps its
                    // later value.
                    CombatAdd = reader.ReadInt32();
                }
                else if (tag == 56)
                {
                    AtkAdd = reader.ReadInt32();
                }
                else if (tag == 64)
                {
                    DefAdd = reader.ReadInt32();
                }
                else if (tag == 72)
                {
                    ChanceNum = reader.ReadInt32();
                }
                else if (tag == 82)
                {
                    // Tag 82 is field 10 text (10×8+2).
                    RewardDesc = string.Intern(reader.ReadString());
                }
                else if (tag == 88)
                {
                    // Tag 88 is field 11 varint (11×8+0).
                    RewardID = reader.ReadInt32();
                }
                else
                {
                    // Any other tag is skipped without changing a property.
                    reader.SkipLastField();
                }
            }
        }
    }
}
