/*
 * Loads the automatic chat message table from its protobuf bytes and exposes it through a lazily
 * created singleton. One pass over the stream takes the row count from tag 8, int-keyed rows from
 * tag 18, and an int-to-list map from tag 26. Each map entry is decoded as a nested key/value
 * message on the shared reader.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
  public sealed class CChatAIAutoMessage :
    ConfigBase<CChatAIAutoMessage, CChatAIAutoMessageCfg, int>,
    IConfig<CChatAIAutoMessageCfg, int>,
    ICfgBase,
    ICfgProtoBase
  {
    ///<summary>
    /// "配置文件路径"
    ///</summary>
    public const string AssetPath = "Assets/Res/Config/ProtoGen/ChatAIAutoMessage.bytes";
    
    ///<summary>
    /// "配置文件名"
    ///</summary>
    public const string FileName = "ChatAIAutoMessage.bytes";
    
    /// <summary>
    /// Stays null until Instance is first read. Reload swaps in a new table without touching
    /// references already handed out.
    /// </summary>
    private static CChatAIAutoMessage sInstance;
    public int CfgCount { get; }
    public System.Collections.Generic.IReadOnlyDictionary<int, CChatAIAutoMessageCfg> Configs { get; }
    /// <summary>
    /// Filled from tag 26 (field 3). Each entry maps an int key to a CListInt32InnerMessage decoded
    /// from the entry's field 2.
    /// </summary>
    public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> Timecycle2Id { get; }
    public CChatAIAutoMessage(CodedInputStream reader)
    {
      CfgCount = 0;
      System.Collections.Generic.Dictionary<int, CChatAIAutoMessageCfg> configs = new System.Collections.Generic.Dictionary<int, CChatAIAutoMessageCfg>();
      System.Collections.Generic.Dictionary<int, CListInt32InnerMessage> timecycle2Id = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
      uint tag;
      while ((tag = reader.ReadTag()) != 0U)
      {
        switch (tag)
        {
          case 8:
            CfgCount = reader.ReadInt32();
            // Presizing is skipped once any row has been added, so a count placed after rows
            // cannot wipe them. Counts of 0 or less leave the default dictionary in place.
            if (CfgCount > 0 && configs.Count == 0)
            {
              configs = new System.Collections.Generic.Dictionary<int, CChatAIAutoMessageCfg>(CfgCount);
            }
            break;
          // Tag 18 is field 2, length-delimited. Each occurrence is one map entry with the key in
          // its field 1 and the row in its field 2.
          case 18:
            if (reader.ReadMessageStart())
            {
              // An entry lacking field 1 is keyed 0. An entry lacking field 2 stores a null row.
              int key_1 = 0;
              CChatAIAutoMessageCfg item_1 = null;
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
                      item_1 = new CChatAIAutoMessageCfg(reader);
                      reader.ReadMessageEnd();
                    }
                    break;
                  default:
                    reader.SkipLastField();
                    break;
                }
              }
              // Add throws on a repeated key, so duplicate IDs in the data make construction fail.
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
              // Duplicate keys in this map throw as well, just as they do for rows.
              timecycle2Id.Add(key_2, item_2);
              reader.ReadMessageEnd();
            }
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
      Configs = configs;
      Timecycle2Id = timecycle2Id;
    }
    public static CChatAIAutoMessage Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
    public static CChatAIAutoMessageCfg I(int typeID)
    {
      // Null means either no such ID or an entry stored with no row.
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
