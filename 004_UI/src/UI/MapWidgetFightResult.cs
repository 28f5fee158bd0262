/*
 * Battle victory HUD placed at a fixed world position rather than following an object. Load names
 * it after the winner and refreshes the element with the whole result, resetting its animation.
 */
using Framework;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Where the result appears, plus the winner, loser, unions and hero config passed to the
    /// element.
    /// </summary>
    public class HUDFightResultData
    {
        public Vector3 worldPos;

        public long winnerPlayerId;
        public long loserPlayerId;
        public long winnerUnionId;
        public long loserUnionId;
        public int heroCfgId;
    }


    public class MapWidgetFightResult : MapWidgetBase<HUDFightResultData,UIHUDBattleVictory>
    {
        /// <summary>
        /// Order offset for this widget type defaults to 100.
        /// </summary>
        public override int OrderOffset { get; set; } = 100;
        public MapWidgetFightResult(HUDMapManager manager) : base(manager)
        { 
        }

        protected override void OnLoadUnit()
        {
            base.OnLoadUnit();
            if (Data != null)
            {
                Name = $"MapWidgetFightResult{Data.winnerPlayerId}";
                mFollowPos = Data.worldPos;
                Refresh(true);
            }
            
        }

        private void Refresh(bool resetAnimation)
        {
            Element.Refresh(Data, resetAnimation);
        }

    }
}
