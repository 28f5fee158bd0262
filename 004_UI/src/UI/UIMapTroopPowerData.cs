/*
 * Troop description for the power panel: ship ID, hero IDs, soldier dictionary, skill trigger
 * scene, recommendation type, numeric option flags and extra data. The hero list and soldier
 * dictionary start empty rather than null.
 */
using System.Collections.Generic;
using GameCommon.Const;
using alteria;

namespace UI
{
    public class UIMapTroopPowerData : UIData
    {
        public int shipId;
        public List<long> heroIDs = new List<long>();
        public Dictionary<int, int> soldiers = new Dictionary<int, int>();
        public int skillTriggerScene;
        public HeroRecommendSceneType recommendSceneType;
        public bool includeTryOutHero;
        public bool includeOtherNumeric;
        public bool useSeasonNumeric;
        public TroopCalcNumericExtraData extraData;
    }
}
