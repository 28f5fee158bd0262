/*
 * Reads one row of voyage activity settings from its protobuf message: six varint ints from fields
 * 1 to 6, and an interned DKRoleMedel string from field 7.
 */
using pb = global::GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// Read-only after construction. Any field the message lacks keeps the default shown.
    /// </summary>
    public sealed class CActvVoyageCfg : ICfgProtoBase
    {
        public int ID
        {
            get;
        } = 0;
        public int IslandGroup
        {
            get;
        } = 0;
        public int LotteryItemID1
        {
            get;
        } = 0;
        public int LotteryItemID2
        {
            get;
        } = 0;
        public int TreasureItemID
        {
            get;
        } = 0;
        public int OtherReward
        {
            get;
        } = 0;

        [pb::ClientOnly]
        public string DKRoleMedel
        {
            get;
        } = "";

        /// <summary>
        /// Tags 8 to 48 in steps of 8 are varint fields 1 to 6. Tag 58 (7 &lt;&lt; 3 | 2) is the
        /// length-delimited string, and other tags are skipped.
        /// </summary>
        public CActvVoyageCfg(pb::CodedInputStream reader)
        {
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        IslandGroup = reader.ReadInt32();
                        break;
                    case 24:
                        LotteryItemID1 = reader.ReadInt32();
                        break;
                    case 32:
                        LotteryItemID2 = reader.ReadInt32();
                        break;
                    case 40:
                        TreasureItemID = reader.ReadInt32();
                        break;
                    case 48:
                        OtherReward = reader.ReadInt32();
                        break;
                    case 58:
                        // Interning lets equal values across rows share one string instance.
                        DKRoleMedel = string.Intern(reader.ReadString());
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
