/*
 * Finds a unit's config table from a numeric unit type code and reads display and battle values
 * from it. The other helpers go through the GetUnitCfg switch. A null result, from an unknown code
 * or a missing entry, becomes an empty string for the name and head icon and a fixed default for
 * the battle duration.
 */
using GameCommon.Cfg;
using GARBEZO;
using Utils;

namespace GameCommon.Unit
{
    public static class UnitUtils
    {
        /// <summary>
        /// Several codes share one table, for example 2, 12 and 24 all read city configs; a code
        /// not listed logs a warning and returns null.
        /// </summary>
        public static IUnitConfigBase GetUnitCfg(int unitType, int typeID)
        {
            switch (unitType)
            {
                case 2:
                case 3:
                case 4:
                case 12:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 24:
                    return CUnitConfigCity.I(typeID);
                case 5:
                    return CUnitConfigWonder.I(typeID);
                case 6:
                case 9:
                case 11:
                case 17:
                    return CUnitConfigMonster.I(typeID);
                case 7:
                case 23:
                    return CUnitConfigTroop.I(typeID);
                case 16:
                    return CUnionShipLevel.I(typeID);
                default:
                    {
                        D.I?.Warn("GetMailUnitCfg: unknown unit type!!!");
                        return null;
                    }
            }
        }
        /// <summary>
        /// The as cast gives null when the found config is not a T, as well as when no config is
        /// found.
        /// </summary>
        public static T GetUnitCfg<T>(int unitType, int typeId) where T : class
        {
            return GetUnitCfg(unitType, typeId) as T;
        }
        
        public static string GetUnitHeadIcon(int unitType, int typeId)
        {
            return GetUnitCfg(unitType, typeId)?.DKHead ?? string.Empty;
        }

        public static string GetUnitName(int unitType, int typeId)
        {
            return GetUnitCfg(unitType, typeId)?.Name ?? string.Empty;
        }

        public static int GetBattleDuration(int unitType, int typeId)
        {
            var cfg = GetUnitCfg(unitType, typeId);
            // Without a config the duration is 2 s, in the same millisecond unit as the computed
            // path.
            if (cfg == null)
                return 2000;
            // The duration is multiplied by 1000 and truncated toward zero, so 1.25 gives 1250 and
            // 0.0009 gives 0.
            return (int)(ModelBattleUtils.GetDuration(cfg.DKPrefab) * 1000f);
        }
    }
}
