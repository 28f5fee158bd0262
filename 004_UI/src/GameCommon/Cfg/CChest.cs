/*
 * Loads the chest table from protobuf bytes and exposes it through a lazily created singleton.
 * Besides the row dictionary from tag 18, it collects a flat int list from tag 26, a packed run
 * read until the nested limit. The ints are gathered in a pooled list and snapshotted into an
 * array. The pooled handle is then disposed in finally, even when decoding throws.
 */
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
  public sealed class CChest :
    ConfigBase<CChest, CChestCfg, int>,
    IConfig<CChestCfg, int>,
    ICfgBase,
    ICfgProtoBase
  {
    ///<summary>
    /// "配置文件路径"
    ///</summary>
    public const string AssetPath = "Assets/Res/Config/ProtoGen/Chest.bytes";
    
    ///<summary>
    /// "配置文件名"
    ///</summary>
    public const string FileName = "Chest.bytes";
    
    private static CChest sInstance;
    public int CfgCount { get; }
    public System.Collections.Generic.IReadOnlyDictionary<int, CChestCfg> Configs { get; }
    public System.Collections.Generic.IReadOnlyList<int> AllChestIDs { get; }
    public CChest(CodedInputStream reader)
    {
      CfgCount = 0;
      System.Collections.Generic.Dictionary<int, CChestCfg> configs = new System.Collections.Generic.Dictionary<int, CChestCfg>();
      // The finally block disposes the handle returned by ListPool.Get. That is why the property
      // takes a ToArray snapshot below rather than keeping the pooled list.
      var _AllChestIDs_ = ListPool<int>.Get(out var AllChestIDs);
      try
      {
        uint tag;
        while ((tag = reader.ReadTag()) != 0U)
        {
          switch (tag)
          {
            case 8:
              CfgCount = reader.ReadInt32();
              if (CfgCount > 0 && configs.Count == 0)
              {
                configs = new System.Collections.Generic.Dictionary<int, CChestCfg>(CfgCount);
              }
              break;
            case 18:
              if (reader.ReadMessageStart())
              {
                int key_1 = 0;
                CChestCfg item_1 = null;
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
                        item_1 = new CChestCfg(reader);
                        reader.ReadMessageEnd();
                      }
                      break;
                    default:
                      reader.SkipLastField();
                      break;
                  }
                }
                // Duplicate row IDs make Add throw and abort the load. An entry without a row
                // stores null.
                configs.Add(key_1, item_1);
                reader.ReadMessageEnd();
              }
              break;
            case 26:
              if (reader.ReadMessageStart())
              {
                // Packed encoding: ints are read back to back until the length limit is reached.
                // Several tag 26 chunks append to the same list. Unpacked ints under tag 24 would
                // fall to the default case and be skipped.
                while (!reader.ReachedLimit)
                {
                  int value_0 = reader.ReadInt32();
                  AllChestIDs.Add(value_0);
                }
                reader.ReadMessageEnd();
              }
              break;
            default:
              reader.SkipLastField();
              break;
          }
        }
        Configs = configs;
        // Assigned inside try, so the array is taken while the pooled list is still held. An
        // absent tag 26 yields an empty array.
        this.AllChestIDs = AllChestIDs.ToArray();
      }
      finally
      {
        ((System.IDisposable)_AllChestIDs_).Dispose();
      }
    }
    public static CChest Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
    public static CChestCfg I(int typeID)
    {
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
