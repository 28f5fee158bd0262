/*
 * Item ids of hero break materials: four evolution stones from 5001 to 5004 in rising grade, then
 * the grail at 5005.
 */
using UI;
using UnityEngine;

namespace GameCommon
{
    namespace Const
    {
        public static class HeroBreakMaterialID
        {
            public const int NORMAL_STONE = 5001;               //普通进化石
            public const int ADVANCED_STONE = 5002;             //高级进化石
            public const int EPIC_STONE = 5003;                 //史诗进化石
            public const int LEGEND_STONE = 5004;               //传说进化石
            public const int GRAIL = 5005;                      //圣杯
        }
    }
}
