/*
 * Loads the pop-up prepack table from a protobuf asset into a dictionary keyed by ID and exposes
 * it through a static instance created on first use. The table constructor reads each field-1 map
 * entry as a nested key and value message. CPopUpPrepackCfg decodes each value, reading one ID and
 * a packed list of pack IDs.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GARBEZO.Google.Protobuf;
using IConfig = GameCommon.Cfg.ICfgProtoBase;

namespace GameCommon.Cfg
{
    public sealed class CPopUpPrepack : ConfigBase<CPopUpPrepack, CPopUpPrepackCfg, int>, IConfig<CPopUpPrepackCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/PopUpPrepack.bytes";
        public const string FileName = "PopUpPrepack.bytes";
        private static CPopUpPrepack sInstance;
        public IReadOnlyDictionary<int, CPopUpPrepackCfg> Configs { get; }
        public CPopUpPrepack(CodedInputStream reader)
        {
            {var tmpConfigs = new Dictionary<int, CPopUpPrepackCfg>(); uint t;
            while ((t = reader.ReadTag()) != 0)  {switch (t)  {
case 10:
// Each entry is its own message: tag 8 gives the int key and tag 18 the row. A missing key stays 0
// and a missing row stays null, and Add throws if the same key appears twice.
reader.ReadMapItor(mapr => { var k = default(int);var v = default(CPopUpPrepackCfg); uint et;while ((et = mapr.ReadTag()) != 0) {switch(et) {
case 8:
k = mapr.ReadInt32();
break;
case 18:
mapr.ReadMessage(mapmstr => { v = new CPopUpPrepackCfg(mapmstr); });
break;
                default:
                    mapr.SkipLastField();
                    break;
            } } tmpConfigs.Add(k,v); });
break;
                default:
                    reader.SkipLastField();
                    break;
            } }
Configs = tmpConfigs;
 } }

        /// <summary>
        /// Built from AssetPath on first access; Reload replaces it, so a caller that kept the old
        /// instance still sees the old data.
        /// </summary>
        public static CPopUpPrepack Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        
        /// <summary>
        /// Returns null rather than throwing when the ID is not in the table.
        /// </summary>
        public static CPopUpPrepackCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var v) ? v : null;
        }

        public static new int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CPopUpPrepackCfg : ICfgProtoBase
    {
        public int ID { get; }
        public IReadOnlyList<int> PackList { get; }
        public CPopUpPrepackCfg(CodedInputStream reader)
        {
            {ID = 0; var tmpPackList = new List<int>(); uint t;
            while ((t = reader.ReadTag()) != 0)  {switch (t)  {
case 8:
ID = reader.ReadInt32();
break;
case 18:
// Field 2 is length-delimited, so the pack IDs arrive as one packed list and keep their order.
reader.ReadRepeated(listr => { var kt1 = listr.ReadInt32();tmpPackList.Add(kt1); });
break;
                default:
                    reader.SkipLastField();
                    break;
            } }
PackList = tmpPackList;
 } }
    }
}
