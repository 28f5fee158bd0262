/*
 * Builds one read-only row of GvG base settings by reading a protobuf message field by field from
 * a CodedInputStream. The constructor first sets every property to zero. It then loops over tags
 * until ReadTag returns 0, assigning the property that matches each tag and skipping unknown ones,
 * so fields absent from the data keep their zero values. The two repeated integer fields are
 * gathered into pooled lists while parsing and copied to arrays after the loop. Every property has
 * only a getter, so nothing changes a row after construction.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CGVGBaseCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID				{get;}

        /// <summary>
        /// 报名时间
        /// </summary>
        public long SignTime				{get;}

        /// <summary>
        /// 抱团人数下限
        /// </summary>
        public int UnionMinPeople				{get;}

        /// <summary>
        /// 抱团总人参战人数
        /// </summary>
        public int TotalPeople				{get;}

        /// <summary>
        /// 通路上限数量
        /// </summary>
        public int RoadMaxNumble				{get;}

        /// <summary>
        /// 基础总战斗次数
        /// </summary>
        public int FightTimes				{get;}

        /// <summary>
        /// 战斗获胜积分
        /// </summary>
        public int WinnerPoints				{get;}

        /// <summary>
        /// 战斗平局积分
        /// </summary>
        public int DrawPoints				{get;}

        /// <summary>
        /// 击杀类型
        /// </summary>
        [ClientOnly]
        public int KillRule				{get;}

        /// <summary>
        /// 通路胜利奖励
        /// </summary>
        public int RoadWinReward				{get;}

        /// <summary>
        /// 绑定活动ID
        /// </summary>
        public int ActvID				{get;}

        /// <summary>
        /// 上阵补给包
        /// </summary>
        public IReadOnlyList<int> StrongPackID				{get;}

        /// <summary>
        /// 战败奖励
        /// </summary>
        public IReadOnlyList<int> DefeatReward				{get;}
        
        /// <summary>
        /// Expects the reader to be bounded to this row's message. The loop runs until ReadTag
        /// returns 0, which in protobuf's CodedInputStream happens at the end of the input or at
        /// the current limit, so an unbounded reader would run on into whatever data follows.
        /// </summary>
        public CGVGBaseCfg(CodedInputStream reader)
        {
            // These zero values are what any field left out of the data reads as, since proto3
            // encoders omit scalar fields that hold their default value.
            ID = 0;
            SignTime = 0L;
            UnionMinPeople = 0;
            TotalPeople = 0;
            RoadMaxNumble = 0;
            FightTimes = 0;
            WinnerPoints = 0;
            DrawPoints = 0;
            KillRule = 0;
            RoadWinReward = 0;
            ActvID = 0;
            // Both lists are borrowed from ListPool only for this constructor, and the using
            // declarations dispose their handles when it returns. That is why the results are
            // copied out with ToArray at the end instead of being stored directly.
            using var _1 = GameCommon.Pool.ListPool<int>.Get(out var StrongPackID_list);
            using var _2 = GameCommon.Pool.ListPool<int>.Get(out var DefeatReward_list);

            uint tag;
            // Each tag is the field number shifted left three bits, ORed with the wire type. For
            // example 8 = 1 << 3 | 0 is field 1 as a varint, 16 is field 2, and so on up to 88 =
            // 11 << 3 for field 11.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    /// <summary>
                    /// ID
                    /// </summary>
                    case 8:
                    {
                        this.ID = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 报名时间
                    /// </summary>
                    case 16:
                    {
                        // SignTime is declared long and read with ReadInt64, so values beyond the
                        // int range are kept whole.
                        this.SignTime = reader.ReadInt64();
                        break;
                    }


                    /// <summary>
                    /// 抱团人数下限
                    /// </summary>
                    case 24:
                    {
                        this.UnionMinPeople = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 抱团总人参战人数
                    /// </summary>
                    case 32:
                    {
                        this.TotalPeople = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 通路上限数量
                    /// </summary>
                    case 40:
                    {
                        this.RoadMaxNumble = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 基础总战斗次数
                    /// </summary>
                    case 48:
                    {
                        this.FightTimes = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 战斗获胜积分
                    /// </summary>
                    case 56:
                    {
                        this.WinnerPoints = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 战斗平局积分
                    /// </summary>
                    case 64:
                    {
                        this.DrawPoints = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 击杀类型
                    /// </summary>
                    case 72:
                    {
                        this.KillRule = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 通路胜利奖励
                    /// </summary>
                    case 80:
                    {
                        this.RoadWinReward = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 绑定活动ID
                    /// </summary>
                    case 88:
                    {
                        this.ActvID = reader.ReadInt32();
                        break;
                    }


                    /// <summary>
                    /// 上阵补给包
                    /// </summary>
                    case 98:
                    {
                        // Tag 98 is field 12 with wire type 2 (12 << 3 | 2 = 98), the packed form
                        // of a repeated int32: one length-delimited block holding several varints.
                        // ReadMessageStart opens the block, and ReachedLimit stops the inner loop
                        // once its bytes are consumed. When ReadMessageStart returns false,
                        // nothing is added for this occurrence.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                // Values are appended in the order they are written, so the final
                                // array keeps data order and any duplicates. A second occurrence
                                // of tag 98 appends to the same list.
                                var repeated = reader.ReadInt32();
                                StrongPackID_list.Add(repeated);
                            }

                            // Pairs with ReadMessageStart above. It stays after the inner loop so
                            // the whole block is consumed before the outer loop reads the next
                            // tag.
                            reader.ReadMessageEnd();
                        }

                        break;
                    }


                    /// <summary>
                    /// 战败奖励
                    /// </summary>
                    case 106:
                    {
                        // Tag 106 is field 13 in the same packed layout (13 << 3 | 2 = 106), and
                        // its values fill DefeatReward.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                var repeated = reader.ReadInt32();
                                DefeatReward_list.Add(repeated);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    }


                    default:
                    {
                        // Tags without a case, including fields added to the data later, are
                        // skipped whole so parsing carries on with the next field.
                        reader.SkipLastField();
                        break;
                    }
                }
            }

            // ToArray copies the pooled lists before their handles are disposed. A list field that
            // never appeared yields an empty array, not null.
            StrongPackID = StrongPackID_list.ToArray();
            DefeatReward = DefeatReward_list.ToArray();
        }
    }
}
