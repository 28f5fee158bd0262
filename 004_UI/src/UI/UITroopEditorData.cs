/*
 * Edits a saved troop template rather than a live troop. The busy checks for heroes and ships
 * always pass, and soldiers are kept as per-type percentages in soldierTypePer instead of counts.
 * Loading reads the template from TroopMeta; when there is none, a default is built from the given
 * heroes and ship, with the percentages spread over all player soldier types.
 */
using System.Collections.Generic;
using GameCommon.Const;
using Logic;
using GameCommon;
using alteria;
using GameCommon.Troop;

namespace UI
{
    public class UITroopEditorData : UITroopCreateDataBase
    {
        public int TemplateID { get; set; }
        public int TemplateIconIndex { get; set; }

        public override bool ShowShipStatus => false;

        /// <summary>
        /// Returns false so heroes and ships already used by other troops stay selectable in a
        /// template.
        /// </summary>
        public override bool CheckHeroIsInTroop(long heroId)
        {
            return false;
        }

        public override bool CheckShipIsInTroop(long shipId)
        {
            return false;
        }

        public void Fill(int templateID, Dictionary<int, long> selectHeroIDs, int selectShipID)
        {
            TemplateID = templateID;

            var meta = G.Player.GetMeta<TroopMeta>();
            var data = meta.GetTroopTemplateData(templateID);
            if(data == null)
            {
                FillDefault(selectHeroIDs, selectShipID);
                return;
            }
            Fill(data);
        }

        /// <summary>
        /// The hero slots are copied first because FillDefault clears the selection before
        /// re-adding from that dictionary.
        /// </summary>
        public void Fill(int templateID)
        {
            Fill(templateID, new Dictionary<int, long>(SelectHeroIDs), CurSelectShipID);
            onRefresh?.Invoke();
        }

        private void Fill(TroopTemplateData data)
        {
            CurSelectShipID = data.shipID;
            ClearSelectHeroIDs();
            foreach(var kv in data.heroIDs)
            {
                AddSelectHeroIDs(kv.Key, kv.Value);
            }
            soldierTypePer.Clear();
            foreach(var kv in data.soldierTypePer)
            {
                soldierTypePer[kv.Key] = kv.Value;
            }
            TemplateIconIndex = data.templateIconIndex;
        }

        /// <summary>
        /// The last type takes the rounding remainder so the total is exactly 100. Example: 3 types
        /// give 33, 33 and 34; 4 types give 25 each.
        /// </summary>
        private void FillDefault(Dictionary<int, long> selectHeroIDs, int selectShipID)
        {
            CurSelectShipID = selectShipID;
            ClearSelectHeroIDs();
            foreach(var kv in selectHeroIDs)
            {
                AddSelectHeroIDs(kv.Key, kv.Value);
            }
            soldierTypePer.Clear();
            int cnt = SoldierConst.SoldierType.AllPlayerSoldierTypes.Count;
            int per = 100 / cnt;
            for(int i = 0; i < cnt; i++)
            {
                int soldierType = SoldierConst.SoldierType.AllPlayerSoldierTypes[i];
                if (i == cnt - 1)
                {
                    soldierTypePer[soldierType] = 100 - per * (cnt - 1);
                }
                else
                {
                    soldierTypePer[soldierType] = per;
                }
            }
            TemplateIconIndex = 0;
        }
    }
}
