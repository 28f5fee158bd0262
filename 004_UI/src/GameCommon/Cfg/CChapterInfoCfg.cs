/*
 * Decodes one chapter row from an embedded protobuf message into six integer properties. Its
 * display text is resolved lazily from a key built on ID; for example, ID 3 looks up
 * TXT_ChapterInfo_Chapter_3.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
  public sealed partial class CChapterInfoCfg : ICfgProtoBase
  {
    public int ID { get; }
    public int ContentGroupID { get; }
    public int Routelevel { get; }
    public int UnlockChapter { get; }
    public int DefeatPack { get; }
    public int ExclusionGroup { get; }
    public CChapterInfoCfg(CodedInputStream reader)
    {
      ID = 0;
      ContentGroupID = 0;
      Routelevel = 0;
      UnlockChapter = 0;
      DefeatPack = 0;
      ExclusionGroup = 0;
      uint tag;
      // Fields absent from the message keep their 0 defaults. ReadTag returns 0 at the nested
      // message limit, which ends the loop.
      while ((tag = reader.ReadTag()) != 0U)
      {
        switch (tag)
        {
          case 8:
            ID = reader.ReadInt32();
            break;
          case 16:
            ContentGroupID = reader.ReadInt32();
            break;
          // Tag 32 is field 4. A field 3 varint (tag 24) has no case, so it is skipped like any
          // unknown field.
          case 32:
            Routelevel = reader.ReadInt32();
            break;
          case 40:
            UnlockChapter = reader.ReadInt32();
            break;
          case 48:
            DefeatPack = reader.ReadInt32();
            break;
          case 56:
            ExclusionGroup = reader.ReadInt32();
            break;
          default:
            reader.SkipLastField();
            break;
        }
      }
    }
    ///<summary>
    /// "章节"
    ///</summary>
    public string Chapter => mChapter ?? (mChapter = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ChapterInfo_Chapter_{ID}")));
  }
}
