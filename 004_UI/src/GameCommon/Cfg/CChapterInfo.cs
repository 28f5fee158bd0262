/*
 * Decodes a protobuf-encoded table of chapter rows and serves it through a lazily created
 * singleton. The constructor makes one pass over the stream. Tag 8 sets the row count, tag 18
 * fills the row dictionary, and tags 26, 34 and 42 fill three int-to-list lookup maps. All four
 * are then published as read-only views. Rows are built by CChapterInfoCfg on the same reader
 * inside nested messages, so each ReadMessageStart must stay paired with its ReadMessageEnd.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
  public sealed class CChapterInfo :
    ConfigBase<CChapterInfo, CChapterInfoCfg, int>,
    IConfig<CChapterInfoCfg, int>,
    ICfgBase,
    ICfgProtoBase
  {
    ///<summary>
    /// "配置文件路径"
    ///</summary>
    public const string AssetPath = "Assets/Res/Config/ProtoGen/ChapterInfo.bytes";
    
    ///<summary>
    /// "配置文件名"
    ///</summary>
    public const string FileName = "ChapterInfo.bytes";
    
    /// <summary>
    /// Cached table that stays null until the first Instance access. Reload replaces it wholesale,
    /// so callers already holding the old object keep the old data.
    /// </summary>
    private static CChapterInfo sInstance;
    /// <summary>
    /// Row count as written in the stream. It is only used to presize the dictionary and is never
    /// compared with the number of rows actually read.
    /// </summary>
    public int CfgCount { get; }
    public System.Collections.Generic.IReadOnlyDictionary<int, CChapterInfoCfg> Configs { get; }
    /// <summary>
    /// Group2Ids, UnlockCondition2Ids and DefeatPack2Ids are each filled from a map field (tags 26,
    /// 34 and 42). Their entries use the same key-then-value layout as the rows.
    /// </summary>
    public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> Group2Ids { get; }
    public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> UnlockCondition2Ids { get; }
    public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> DefeatPack2Ids { get; }
    public CChapterInfo(CodedInputStream reader)
    {
      CfgCount = 0;
      System.Collections.Generic.Dictionary<int, CChapterInfoCfg> configs = new System.Collections.Generic.Dictionary<int, CChapterInfoCfg>();
      System.Collections.Generic.Dictionary<int, CListInt32InnerMessage> group2Ids = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
      System.Collections.Generic.Dictionary<int, CListInt32InnerMessage> unlockCondition2Ids = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
      System.Collections.Generic.Dictionary<int, CListInt32InnerMessage> defeatPack2Ids = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop. A tag is the field number
      // times 8 plus the wire type: 8 is field 1 as a varint, and 18 is field 2 as
      // length-delimited.
      while ((tag = reader.ReadTag()) != 0U)
      {
        switch (tag)
        {
          case 8:
            CfgCount = reader.ReadInt32();
            // The dictionary is only replaced while it is still empty, so a count field that
            // arrives after some rows cannot drop them. A count of 0 or below is ignored, which
            // also keeps a negative capacity out of the Dictionary constructor.
            if (CfgCount > 0 && configs.Count == 0)
            {
              configs = new System.Collections.Generic.Dictionary<int, CChapterInfoCfg>(CfgCount);
            }
            break;
          // Each row is one map entry message, with the int key in field 1 and the nested row in
          // field 2. The inner loop ends when ReadTag reaches the entry's limit and returns 0.
          case 18:
            if (reader.ReadMessageStart())
            {
              // If the entry omits a field, the defaults stand: a missing key is stored under 0,
              // and a missing row is stored as null.
              int key_1 = 0;
              CChapterInfoCfg item_1 = null;
              uint num_1;
              while ((num_1 = reader.ReadTag()) != 0U)
              {
                switch (num_1)
                {
                  case 8:
                    key_1 = reader.ReadInt32();
                    break;
                  case 18:
                    if (reader.ReadMessageStart())
                    {
                      item_1 = new CChapterInfoCfg(reader);
                      reader.ReadMessageEnd();
                    }
                    break;
                  default:
                    reader.SkipLastField();
                    break;
                }
              }
              // Dictionary.Add throws ArgumentException on a repeated key. Two entries with the
              // same ID, including two that both lack a key and so use 0, abort the whole load.
              configs.Add(key_1, item_1);
              reader.ReadMessageEnd();
            }
            break;
          case 26:
            if (reader.ReadMessageStart())
            {
              int key_2 = 0;
              CListInt32InnerMessage item_2 = null;
              uint num_2;
              while ((num_2 = reader.ReadTag()) != 0U)
              {
                switch (num_2)
                {
                  case 8:
                    key_2 = reader.ReadInt32();
                    break;
                  case 18:
                    if (reader.ReadMessageStart())
                    {
                      item_2 = new CListInt32InnerMessage(reader);
                      reader.ReadMessageEnd();
                    }
                    break;
                  default:
                    reader.SkipLastField();
                    break;
                }
              }
              group2Ids.Add(key_2, item_2);
              reader.ReadMessageEnd();
            }
            break;
          case 34:
            if (reader.ReadMessageStart())
            {
              int key_3 = 0;
              CListInt32InnerMessage item_3 = null;
              uint num_3;
              while ((num_3 = reader.ReadTag()) != 0U)
              {
                switch (num_3)
                {
                  case 8:
                    key_3 = reader.ReadInt32();
                    break;
                  case 18:
                    if (reader.ReadMessageStart())
                    {
                      item_3 = new CListInt32InnerMessage(reader);
                      reader.ReadMessageEnd();
                    }
                    break;
                  default:
                    reader.SkipLastField();
                    break;
                }
              }
              unlockCondition2Ids.Add(key_3, item_3);
              reader.ReadMessageEnd();
            }
            break;
          case 42:
            if (reader.ReadMessageStart())
            {
              int key_4 = 0;
              CListInt32InnerMessage item_4 = null;
              uint num_4;
              while ((num_4 = reader.ReadTag()) != 0U)
              {
                switch (num_4)
                {
                  case 8:
                    key_4 = reader.ReadInt32();
                    break;
                  case 18:
                    if (reader.ReadMessageStart())
                    {
                      item_4 = new CListInt32InnerMessage(reader);
                      reader.ReadMessageEnd();
                    }
                    break;
                  default:
                    reader.SkipLastField();
                    break;
                }
              }
              defeatPack2Ids.Add(key_4, item_4);
              reader.ReadMessageEnd();
            }
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
      Configs = configs;
      Group2Ids = group2Ids;
      UnlockCondition2Ids = unlockCondition2Ids;
      DefeatPack2Ids = defeatPack2Ids;
    }
    /// <summary>
    /// The table is loaded through CreateInstance with AssetPath on first access. Later accesses
    /// reuse sInstance until Reload runs.
    /// </summary>
    public static CChapterInfo Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
    public static CChapterInfoCfg I(int typeID)
    {
      // Returns null both for an unknown ID and for an entry stored without a row. ContainsKey
      // still returns true for the second case.
      return !Instance.Configs.TryGetValue(typeID, out var item) ? null : item;
    }
    public static int Count => Instance.Configs.Count;
    public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
    ///<summary>
    /// "注意，慎用."
    ///</summary>
    public static void Reload() => sInstance = CreateInstance(AssetPath);
  }
}
