/*
 * Integer sound ids grouped into BGM and UI. The BGM ids sit in the 1000xx range with gaps
 * (100001, 100003, 100005, 100006) and the generic click is 100100, so a new id must not reuse a
 * number already taken here.
 */
using GameCommon;

namespace GameCommon.Const
{
    // 声音ID常量定义.
    // - 声音ID区分声音是具体做什么用的, 跟播放的哪个声音文件没有必然联系, 声音播放器可以通过ID查找实际文件路径.
    // - 游戏内的声音文件会有平常修改, 如果采用直接引用文件的方案的话总是需要记录修改前后的，比较麻烦.
    // - 采用ID作为声音的唯一标识的话音频文件的调整只需要和音频导出这边确定是否能正常加载即可.
    // (ID 统一存放在这边方便所有程序查看)

    /// <summary>
    /// 音效ID定义
    /// </summary>
    public static class AudioConst
    {
        // BGM ---------------------------------------------------------------------------------

        public const int ID_BGM_LOADING = 100001;

        public const int ID_BGM_TAVERN = 100003;

        public const int ID_BGM_TOWN = 100005;

        public const int ID_BGM_WORLD_MAP = 100006;

        // UI ----------------------------------------------------------------------------------
        public const int ID_UI_CLICK_GENERIC = 100100;
    }
}
