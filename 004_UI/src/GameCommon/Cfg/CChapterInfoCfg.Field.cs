/*
 * Backing cache for the lazily resolved Chapter text of each row.
 */
namespace GameCommon.Cfg
{
  public sealed partial class CChapterInfoCfg
  {
    private string mChapter;
  }
}
