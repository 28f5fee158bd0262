using System.Collections.Generic;
using alteria;

namespace UI
{
    /// <summary> 查看他人贴纸数据 </summary>
    public class UIHeroStickersOtherData
    {
        /// <summary> 玩家名 </summary>
        public string playerName; 

        /// <summary> 点亮数量 </summary>
        public int heroStickerPoints;

        /// <summary> 已点亮数据 </summary> 
        public HashSet<int> unlockedHeroStickerIds = new HashSet<int>();

        /// <summary> 贴纸板数据 </summary>
        public List<StickerBoardInfo> stickerBoardInfos = new List<StickerBoardInfo>();
    }

    /// <summary>
    /// When otherData is set, the stickers are another player's, not the local player's.
    /// </summary>
    public class UIHeroStickersData : UIData
    {
        public int heroId;
        public UIHeroStickersOtherData otherData;
    }
}
