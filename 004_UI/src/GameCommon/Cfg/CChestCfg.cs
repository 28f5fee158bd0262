/*
 * Decodes one chest row from a nested protobuf message: six ints from tags 8 through 48, plus
 * three repeated fields. RewardShow (tag 58) and ShowNums (tag 74) are packed int runs. ShowNames
 * (tag 66) adds one interned string per occurrence. Each repeated field is gathered in its own
 * pooled list and converted with ToArray, and the three handles are released by nested finally
 * blocks.
 */
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
  public sealed class CChestCfg : ICfgProtoBase
  {
    public int ID { get; }
    public int QuestID { get; }
    public int KeyID { get; }
    public int KeyReward { get; }
    public int DiaCost { get; }
    public int DiaReward { get; }
    public System.Collections.Generic.IReadOnlyList<int> RewardShow { get; }
    public System.Collections.Generic.IReadOnlyList<string> ShowNames { get; }
    public System.Collections.Generic.IReadOnlyList<int> ShowNums { get; }
    public CChestCfg(CodedInputStream reader)
    {
      ID = 0;
      QuestID = 0;
      KeyID = 0;
      KeyReward = 0;
      DiaCost = 0;
      DiaReward = 0;
      // The nested try blocks dispose every handle acquired so far, innermost first, if a read
      // throws partway through.
      var _RewardShow_ = ListPool<int>.Get(out var RewardShow);
      try
      {
        var _ShowNames_ = ListPool<string>.Get(out var ShowNames);
        try
        {
          var _ShowNums_ = ListPool<int>.Get(out var ShowNums);
          try
          {
            uint tag;
            while ((tag = reader.ReadTag()) != 0U)
            {
              switch (tag)
              {
                case 8:
                  ID = reader.ReadInt32();
                  break;
                case 16:
                  QuestID = reader.ReadInt32();
                  break;
                case 24:
                  KeyID = reader.ReadInt32();
                  break;
                case 32:
                  KeyReward = reader.ReadInt32();
                  break;
                case 40:
                  DiaCost = reader.ReadInt32();
                  break;
                case 48:
                  DiaReward = reader.ReadInt32();
                  break;
                // Tag 58 is field 7, length-delimited. Ints are read until the nested limit, and
                // repeated chunks append in order.
                case 58:
                  if (reader.ReadMessageStart())
                  {
                    while (!reader.ReachedLimit)
                    {
                      int value_1 = reader.ReadInt32();
                      RewardShow.Add(value_1);
                    }
                    reader.ReadMessageEnd();
                  }
                  break;
                // Strings cannot be packed, so each tag 66 occurrence carries exactly one name.
                // For example, two such fields give a ShowNames of length 2, in stream order.
                case 66:
                { string str = string.Intern(reader.ReadString()); ShowNames.Add(str); break; }
                // Tag 74 is field 9 and is decoded the same way as RewardShow.
                case 74:
                  if (reader.ReadMessageStart())
                  {
                    while (!reader.ReachedLimit)
                    {
                      int value_5 = reader.ReadInt32();
                      ShowNums.Add(value_5);
                    }
                    reader.ReadMessageEnd();
                  }
                  break;
                default:
                  reader.SkipLastField();
                  break;
              }
            }
            // The arrays are built while the pooled lists are still held, before the finally
            // blocks dispose their handles. A field missing from the message yields an empty
            // array.
            this.RewardShow = RewardShow.ToArray();
            this.ShowNames = ShowNames.ToArray();
            this.ShowNums = ShowNums.ToArray();
          }
          finally
          {
            ((System.IDisposable)_ShowNums_).Dispose();
          }
        }
        finally
        {
          ((System.IDisposable)_ShowNames_).Dispose();
        }
      }
      finally
      {
        ((System.IDisposable)_RewardShow_).Dispose();
      }
    }
  }
}
