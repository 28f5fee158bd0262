/*
 * Picks the default skin reached at a level for a skin type, and the next level and skin still to
 * unlock, from the CSkin level table. Both walk its Level list and take it to be in ascending
 * order.
 */
using System.Collections.Generic;
using GameCommon.Cfg;

namespace GameCommon.Const
{
public static class SkinConst
{
    public const int CITY_SKIN_TYPE = 1;                // 城皮肤
    public const int SHIP_MOVE_SKIN_TYPE = 2;           // 主航皮肤

    public static int GetDefaultSkinId(int skinType, int curLevel)
    {
        int defaultSkinId = 0;
        // Keeps the skin of the last unlock level not above curLevel: with levels [1, 5, 10] and
        // level 7 it returns level 5's skin. A level below the first, or an unknown type, gives 0.
        if (CSkin.Instance.SkinType2DefaultSkinIds.TryGetValue(skinType, out var skinLevelUnlockCfg))
        {
            foreach (var unlockLevel in skinLevelUnlockCfg.Level)
            {
                if (curLevel < unlockLevel) 
                {
                    break;
                }

                defaultSkinId = skinLevelUnlockCfg.LevelToSkinId.GetValueOrDefault(unlockLevel, 0);
            }
        }

        return defaultSkinId;
    }

    public static bool GetNextUnlockSkin(int skinType, int curLevel, out int nextLevel, out int nextSkinId)
    {
        nextLevel = 0;
        nextSkinId = 0;
        if (CSkin.Instance.SkinType2DefaultSkinIds.TryGetValue(skinType, out var skinLevelUnlockCfg))
        {
            // Needs curLevel inside a bracket of two neighbouring levels: level 7 in [1, 5, 10]
            // gives nextLevel 10 and that level's skin. Below the first level, at or past the
            // last, or for an unknown type, it returns false with both outputs 0.
            for (int i = 0; i < skinLevelUnlockCfg.Level.Count - 1; i++) 
            {
                int unlockLevel = skinLevelUnlockCfg.Level[i];
                int unlockLevelNext = skinLevelUnlockCfg.Level[i + 1];
                // 当前等级在此解锁档位，取下一个解锁档位
                if (curLevel >= unlockLevel && curLevel < unlockLevelNext)
                {
                    nextLevel = unlockLevelNext;
                    nextSkinId = skinLevelUnlockCfg.LevelToSkinId.GetValueOrDefault(unlockLevelNext, 0);
                    return true;
                }
            }
        }

        return false;
    }

    public static readonly HashSet<int> SyncCitySkinType = new() { CITY_SKIN_TYPE };
}
}
