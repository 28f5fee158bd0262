/*
 * Holds one building speech row decoded from protobuf wire data. The constructor reads ID and
 * BuildingID and skips every other field. The second partial part looks up the localized speech
 * text from ID on first access and caches it.
 */
#region ////////////////////////////// cfg message begin ///////////////////////////

#pragma warning disable 1591, 0612, 3021, 8981

using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

/// <summary>
/// CBuildingSpeech
/// </summary>
namespace GameCommon.Cfg
{
    public sealed partial class CBuildingSpeechCfg : ICfgProtoBase
    {
        /// <summary>
        /// Cache for SpeechTxt. Null means not looked up yet, so if the helper returns null the
        /// lookup runs again on the next read.
        /// </summary>
        private string mSpeechTxt;
        
        /// <summary>
        /// 配置ID
        /// </summary>
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int ID { get; }
        /// <summary>
        /// 建筑TypeID
        /// </summary>
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int BuildingID { get; }
        
        /// <summary>
        /// A tag is (field number &lt;&lt; 3) | wire type: 8 is field 1 and 16 is field 2, both
        /// varints. Any other tag is skipped, so extra fields in the data do not stop decoding.
        /// </summary>
        public CBuildingSpeechCfg(CodedInputStream reader)
        {
            ID = default(int);
            BuildingID = default(int);
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        BuildingID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
    }
    /// <summary>
    /// CBuildingSpeech客户端使用部分语言本地化代码
    /// </summary>
    public sealed partial class CBuildingSpeechCfg
    {
        public string SpeechTxt
        {
            get
            {
                if (mSpeechTxt == null)
                {
                    // The text key is built from ID; for example, ID 12 gives
                    // TXT_BuildingSpeech_SpeechTxt_12. Interning makes equal keys share one string
                    // instance.
                    mSpeechTxt = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_BuildingSpeech_SpeechTxt_{this.ID}"));
                }
                return mSpeechTxt;
            }
        }
        
    }
}

#pragma warning restore 1591, 0612, 3021, 8981

#endregion ////////////////////////////// cfg message end ///////////////////////////
