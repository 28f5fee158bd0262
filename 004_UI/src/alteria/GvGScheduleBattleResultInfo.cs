/*
 * Holds the result of a scheduled battle between two unions: the union IDs, their scores, the
 * round, a battle key and, for each side, a map from an int key to a GvGDirBattleResult. Scalars
 * go out as varint fields 1 to 6. Each map entry then goes out as its own length-delimited record,
 * field 7 for the left map and field 8 for the right, with the key as field 1 and the value as
 * field 2 inside the record. Decode and Reset clear both maps and zero the scalars, so the
 * dictionary instances are reused and never replaced.
 */
using UnityEngine;
using GARBEZO; 
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// @brief：Gvg排期战结果数据
    /// </summary>
    public sealed class GvGScheduleBattleResultInfo : IMessage
    {
        /// <summary>
        /// Both dictionaries have private setters and are created once. Decode and Reset call Clear
        /// on them, so a caller holding a reference sees the new contents in the same object.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, GvGDirBattleResult> leftDirBattleResults { get; private set; } = new System.Collections.Generic.Dictionary<int, GvGDirBattleResult>(); /// <summary>左边联盟方向战斗结果查询</summary>
        public System.Collections.Generic.Dictionary<int, GvGDirBattleResult> rightDirBattleResults { get; private set; } = new System.Collections.Generic.Dictionary<int, GvGDirBattleResult>(); /// <summary>右边联盟方向战斗结果查询</summary>
        public long leftUnionID { get; set; } /// <summary>左边联盟Id</summary>
        public long rightUnionID { get; set; } /// <summary>右边联盟Id</summary>
        public int leftScore { get; set; } /// <summary>左边联盟所获得的积分</summary>
        public int rightScore { get; set; } /// <summary>右边联盟所获得的积分</summary>
        public int round { get; set; } /// <summary>当前轮次（如果全部轮次完成，就是300）</summary>
        public long battleUniqueID { get; set; } /// <summary>战斗的唯一ID，是由 LeagueComUtil.GenerateKey(unionID1, unionID2, gvgType.Value(), GetBattleID());得出来</summary>

        // entity must implement the following methods
        public void Encode(CodedOutputStream writer)
        {
            // leftUnionID
            if (leftUnionID != 0L)
            {
                // Scalars come first in field order: union IDs (64-bit, tags 8 and 16), scores
                // (32-bit, tags 24 and 32), round (tag 40) and the battle key (tag 48). Zero
                // values are omitted.
                writer.WriteTag(8);
                writer.WriteInt64(leftUnionID);
            }

            // rightUnionID
            if (rightUnionID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(rightUnionID);
            }

            // leftScore
            if (leftScore != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(leftScore);
            }

            // rightScore
            if (rightScore != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(rightScore);
            }

            // round
            if (round != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(round);
            }

            // battleUniqueID
            if (battleUniqueID != 0L)
            {
                writer.WriteTag(48);
                writer.WriteInt64(battleUniqueID);
            }

            // leftDirBattleResults
            {
                // Each pair becomes one record under tag 58 (field 7, wire type 2), and an empty
                // dictionary writes nothing. Dictionary enumeration order is not specified, so
                // equal contents may encode their records in a different order.
                System.Collections.Generic.Dictionary<int, GvGDirBattleResult> leftDirBattleResultsValue = leftDirBattleResults;
                foreach (System.Collections.Generic.KeyValuePair<int, GvGDirBattleResult> leftDirBattleResultsValuePair in leftDirBattleResultsValue)
                {
                    writer.WriteTag(58);
                    writer.WriteMessageStart();
                    // Inside a record a key of 0 is omitted, and the decoder's per-record default
                    // of 0 restores it. For example, key 2 with a result writes tag 8, varint 2,
                    // then tag 18 with the nested result.
                    if (leftDirBattleResultsValuePair.Key != 0)
                    {
                        writer.WriteTag(8);
                        writer.WriteInt32(leftDirBattleResultsValuePair.Key);
                    }

                    // A null value produces a record with only the key. Decoding leaves KeyValue
                    // null, so the key is added with a null value.
                    if (leftDirBattleResultsValuePair.Value != null)
                    {
                        writer.WriteTag(18);
                        writer.WriteMessageStart();
                        if (leftDirBattleResultsValuePair.Value != null)
                        {
                            leftDirBattleResultsValuePair.Value.Encode(writer);
                        }

                        writer.WriteMessageEnd();
                    }

                    writer.WriteMessageEnd();
                }
            }

            // rightDirBattleResults
            {
                System.Collections.Generic.Dictionary<int, GvGDirBattleResult> rightDirBattleResultsValue = rightDirBattleResults;
                foreach (System.Collections.Generic.KeyValuePair<int, GvGDirBattleResult> rightDirBattleResultsValuePair in rightDirBattleResultsValue)
                {
                    // Same record layout as the left map, but under tag 66 (field 8, wire type 2).
                    writer.WriteTag(66);
                    writer.WriteMessageStart();
                    if (rightDirBattleResultsValuePair.Key != 0)
                    {
                        writer.WriteTag(8);
                        writer.WriteInt32(rightDirBattleResultsValuePair.Key);
                    }

                    if (rightDirBattleResultsValuePair.Value != null)
                    {
                        writer.WriteTag(18);
                        writer.WriteMessageStart();
                        if (rightDirBattleResultsValuePair.Value != null)
                        {
                            rightDirBattleResultsValuePair.Value.Encode(writer);
                        }

                        writer.WriteMessageEnd();
                    }

                    writer.WriteMessageEnd();
                }
            }
        }

        /// <summary>
        /// Both maps are cleared before reading, so entries from a previous decode never merge with
        /// the new ones.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            // default value
            leftUnionID = 0L;
            rightUnionID = 0L;
            leftScore = 0;
            rightScore = 0;
            round = 0;
            battleUniqueID = 0L;
            leftDirBattleResults.Clear();
            rightDirBattleResults.Clear();
            // decode data
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                // Tags can arrive in any order, and the order of the cases does not matter. The
                // map cases are simply listed first.
                switch (tag)
                {
                    case 58:
                    {
                        // leftDirBattleResults
                        if (reader.ReadMessageStart())
                        {
                            // These are per-record defaults: a record without a key adds key 0,
                            // and one without a value adds null.
                            int KeyKey = 0;
                            GvGDirBattleResult KeyValue = null;
                            uint tagKey;
                            // The inner loop relies on ReadTag returning 0 at the end of the
                            // record opened by ReadMessageStart. Without that bound it would
                            // consume the outer message's fields.
                            while ((tagKey = reader.ReadTag()) != 0)
                            {
                                switch (tagKey)
                                {
                                    case 8:
                                    {
                                        // Key
                                        KeyKey = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        // Value
                                        KeyValue = new();
                                        // KeyValue is created before ReadMessageStart is checked.
                                        // If that call returns false, the entry holds an empty
                                        // result instead of null.
                                        if (reader.ReadMessageStart())
                                        {
                                            KeyValue.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }

                            // Dictionary.Add throws ArgumentException for a key already present.
                            // The stream must therefore not contain two records with the same key
                            // for one side, including two records that both omit the key.
                            leftDirBattleResults.Add(KeyKey, KeyValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Right-side records are parsed exactly like left-side ones. A change to
                    // either branch needs the same change in the other and in the matching Encode
                    // block.
                    case 66:
                    {
                        // rightDirBattleResults
                        if (reader.ReadMessageStart())
                        {
                            int KeyKey = 0;
                            GvGDirBattleResult KeyValue = null;
                            uint tagKey;
                            while ((tagKey = reader.ReadTag()) != 0)
                            {
                                switch (tagKey)
                                {
                                    case 8:
                                    {
                                        // Key
                                        KeyKey = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        // Value
                                        KeyValue = new();
                                        if (reader.ReadMessageStart())
                                        {
                                            KeyValue.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }

                            // The same duplicate-key rule applies to the right map.
                            rightDirBattleResults.Add(KeyKey, KeyValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 8:
                    {
                        // leftUnionID
                        leftUnionID = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {
                        // rightUnionID
                        rightUnionID = reader.ReadInt64();
                        break;
                    }
                    case 24:
                    {
                        // leftScore
                        leftScore = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        // rightScore
                        rightScore = reader.ReadInt32();
                        break;
                    }
                    case 40:
                    {
                        // round
                        round = reader.ReadInt32();
                        break;
                    }
                    case 48:
                    {
                        // battleUniqueID
                        battleUniqueID = reader.ReadInt64();
                        break;
                    }
                    default:
                    {
                        // Unknown outer tags are skipped. Unknown tags inside a map record are
                        // skipped by the inner default branch.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Must match the resets at the start of Decode, including clearing both maps.
        /// </summary>
        public void Reset()
        {
            leftUnionID = 0L;
            rightUnionID = 0L;
            leftScore = 0;
            rightScore = 0;
            round = 0;
            battleUniqueID = 0L;
            leftDirBattleResults.Clear();
            rightDirBattleResults.Clear();
        }
    }
}
