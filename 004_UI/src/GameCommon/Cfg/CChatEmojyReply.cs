/*
 * Loads the emoji reply table from protobuf bytes into an int-keyed row dictionary and exposes it
 * through a lazily created singleton. The stream carries only a row count under tag 8 and map
 * entries under tag 18, and anything else is skipped. Each entry is a nested message holding the
 * key and a CChatEmojyReplyCfg built on the shared reader.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
  public sealed class CChatEmojyReply :
    ConfigBase<CChatEmojyReply, CChatEmojyReplyCfg, int>,
    IConfig<CChatEmojyReplyCfg, int>,
    ICfgBase,
    ICfgProtoBase
  {
    ///<summary>
    /// "配置文件路径"
    ///</summary>
    public const string AssetPath = "Assets/Res/Config/ProtoGen/ChatEmojyReply.bytes";
    
    ///<summary>
    /// "配置文件名"
    ///</summary>
    public const string FileName = "ChatEmojyReply.bytes";
    
    /// <summary>
    /// Set on the first Instance access. Reload swaps in a freshly loaded table.
    /// </summary>
    private static CChatEmojyReply sInstance;
    public int CfgCount { get; }
    public System.Collections.Generic.IReadOnlyDictionary<int, CChatEmojyReplyCfg> Configs { get; }
    public CChatEmojyReply(CodedInputStream reader)
    {
      CfgCount = 0;
      System.Collections.Generic.Dictionary<int, CChatEmojyReplyCfg> configs = new System.Collections.Generic.Dictionary<int, CChatEmojyReplyCfg>();
      uint tag;
      while ((tag = reader.ReadTag()) != 0U)
      {
        switch (tag)
        {
          case 8:
            CfgCount = reader.ReadInt32();
            // The dictionary is only replaced while it is empty, which keeps rows already read. A
            // count of 0 or less leaves the default dictionary.
            if (CfgCount > 0 && configs.Count == 0)
            {
              configs = new System.Collections.Generic.Dictionary<int, CChatEmojyReplyCfg>(CfgCount);
            }
            break;
          case 18:
            if (reader.ReadMessageStart())
            {
              int key_1 = 0;
              CChatEmojyReplyCfg item_1 = null;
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
                      item_1 = new CChatEmojyReplyCfg(reader);
                      reader.ReadMessageEnd();
                    }
                    break;
                  default:
                    reader.SkipLastField();
                    break;
                }
              }
              // A repeated key throws from Add. A missing key falls back to 0, and a missing row
              // to null.
              configs.Add(key_1, item_1);
              reader.ReadMessageEnd();
            }
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
      Configs = configs;
    }
    public static CChatEmojyReply Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
    public static CChatEmojyReplyCfg I(int typeID)
    {
      // Returns null when the ID is absent or when its entry has no row.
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
