/*
 * Builds sorted soldier rows for display. TranslateShowData turns a healthy soldier dictionary and
 * a minor-hurt soldier dictionary into UISoldierShowData entries. UISoldierShowDataComparer then
 * orders those entries by soldier config level and type.
 */
using System.Collections.Generic;
using GameCommon.Cfg;

namespace UI
{
    public struct UISoldierShowData
    {
        public int soldierID;
        public int soldierNum;
        public bool isMinorHurt;

        public static void TranslateShowData(IReadOnlyDictionary<int, int> soldiers, Dictionary<int, int> minorHurtSoldiers, List<UISoldierShowData> showList)
        {
            // The caller owns the list; it is cleared so repeated calls reuse it without stale
            // rows.
            showList.Clear();

            if (soldiers != null)
            {
                foreach (var soldier in soldiers)
                {
                    // Zero or negative counts produce no row, and a null dictionary is simply
                    // skipped.
                    if (soldier.Value <= 0)
                        continue;

                    showList.Add(new UISoldierShowData { soldierID = soldier.Key, soldierNum = soldier.Value, isMinorHurt = false });
                }
            }

            if (minorHurtSoldiers != null)
            {
                foreach (var minorHurt in minorHurtSoldiers)
                {
                    if (minorHurt.Value <= 0)
                        continue;

                    showList.Add(new UISoldierShowData { soldierID = minorHurt.Key, soldierNum = minorHurt.Value, isMinorHurt = true });
                }
            }
            
            showList.Sort(UISoldierShowDataComparer.Default);
        }
    }

    public class UISoldierShowDataComparer : IComparer<UISoldierShowData>
    {
        public static readonly UISoldierShowDataComparer Default = new UISoldierShowDataComparer();

        public int Compare(UISoldierShowData x, UISoldierShowData y)
        {
            // For the same soldier ID, the healthy row sorts before the minor-hurt row.
            if (x.soldierID == y.soldierID)
            {
                if (x.isMinorHurt == y.isMinorHurt)
                    return 0;
                if (x.isMinorHurt && !y.isMinorHurt)
                    return 1;
                else
                    return -1;
            }

            var xSoldierCfg = CSoldier.I(x.soldierID);
            var ySoldierCfg = CSoldier.I(y.soldierID);
            // If CSoldier.I gives null for either ID, the pair counts as equal.
            if (xSoldierCfg == null || ySoldierCfg == null)
                return 0;

            if (xSoldierCfg.Level == ySoldierCfg.Level)
                return (xSoldierCfg.Type) - (ySoldierCfg.Type);
            // Higher level comes first, then lower Type. Levels 5 and 3 give 3 - 5 = -2, putting
            // the level 5 row ahead; at equal level, types 2 and 1 give 1, putting type 1 ahead.
            return ySoldierCfg.Level - xSoldierCfg.Level;
        }
    }
}
