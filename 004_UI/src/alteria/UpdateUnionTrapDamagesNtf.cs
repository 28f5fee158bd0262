/*
 * Message with per-player damage and a total. The damage map (field 1) goes from an int64 player
 * ID to int64 damage, and the total is field 2. Each map entry is a nested message with the key in
 * its own field 1 and the value in its own field 2, so tag 16 appears at two levels: inside an
 * entry it is a damage value, and at top level it is totalDamage. The map belongs to the instance
 * and is cleared, not replaced.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
using UnityEngine;
//// 推送陷阱战伤害

namespace alteria
{
    public sealed class UpdateUnionTrapDamagesNtf : IMessage
    {
        public Dictionary<long, long> playerDamages { get; private set; } = new Dictionary<long, long>();

        public long totalDamage { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            // Zero keys or values inside an entry are left out and come back as 0.
            foreach (KeyValuePair<long, long> item in playerDamages)
            {
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                if (item.Key != 0L)
                {
                    writer.WriteTag(8u);
                    writer.WriteInt64(item.Key);
                }
                if (item.Value != 0L)
                {
                    writer.WriteTag(16u);
                    writer.WriteInt64(item.Value);
                }
                writer.WriteMessageEnd();
            }
            // This tag 16 is written outside any entry frame, so the decoder reads it in the outer
            // loop.
            if (totalDamage != 0L)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(this.totalDamage);
            }
        }

        public void Decode(CodedInputStream reader)
        {

            this.playerDamages.Clear();

            this.totalDamage = 0L;

            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                switch (num)
                {
                    case 10u:
                        if (reader.ReadMessageStart())
                        {
                            // Starting both at 0 lets an entry missing one half still produce a
                            // pair; for example, an entry with only tag 8 and value 42 becomes
                            // player 42 with damage 0.
                            long key = 0L;
                            long value = 0L;
                            uint num2;
                            while ((num2 = reader.ReadTag()) != 0u)
                            {
                                switch (num2)
                                {
                                    case 8u:
                                        key = reader.ReadInt64();
                                        break;
                                    case 16u:
                                        value = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException on a repeated player ID
                            // within one message.
                            playerDamages.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 16u:
                        totalDamage = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }


        }

        public void Reset()
        {

            this.playerDamages.Clear();
            this.totalDamage = 0L;


        }


    }

}
