/*
 * Reads sticker config: the affix bonuses behind a hero sticker's light-reward buff, and the
 * light-point level reached by a point total.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon.Cfg;

namespace Utils;

public static class HeroStickerUtils
{
    public static bool GetHeroStickerAffixInfos(int heroStickerId, out IReadOnlyDictionary<int, long> affixInfos)
    {
        affixInfos = null;

        var heroStickerCfg = CHeroStickers.I(heroStickerId);
        if (heroStickerCfg == null) return false;

        // A sticker without a positive buff ID reports false and leaves affixInfos null.
        if (heroStickerCfg.LightRewardBuff <= 0) return false;

        affixInfos = CStickerBuff.I(heroStickerCfg.LightRewardBuff).AffixInfos;

        return true;
    }

    public static int GetStickerPointCfgId(int porint)
    {
        // Returns the first level, in SortIdList order, whose LevelPoints reach the given points;
        // totals beyond every level map to the last one.
        foreach (var sortId in CLightPointsLevel.Instance.SortIdList)
        {
            if (CLightPointsLevel.I(sortId).LevelPoints >= porint)
                return sortId;
        }

        return CLightPointsLevel.Instance.SortIdList.Last();
    }
}
