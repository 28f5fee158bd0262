/*
 * Defines sea area constants and bit tests on SeaAreaFlag values, plus lookups that map an area to
 * its post-merge equivalent. The IsMatched overloads test for any shared bit, while IsMatchedAll
 * and IsEqualed require exact equality. GetMergedSeaAreaFlag consults the current player's
 * metadata and GetSeaAreaIndexFirstSeaArea consults the map merge config; both return the input
 * when no mapping is found.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System;
using alteria;
using GameCommon.Cfg;
using Logic;

namespace GameCommon.Const
{
    public class SeaAreaConst
    {
        /// <summary>
        /// Union of the seven area flags; IsMatchedAll compares against the same union.
        /// </summary>
        public const SeaAreaFlag ALL = SeaAreaFlag.East | SeaAreaFlag.South | SeaAreaFlag.West | SeaAreaFlag.North |
                                       SeaAreaFlag.Center | SeaAreaFlag.SGap | SeaAreaFlag.NGap;
        
        /// <summary>
        /// 注册
        /// </summary>
        public const int AREA_TYPE_REGISTER = 1;

        /// <summary>
        /// 中立
        /// </summary>
        public const int AREA_TYPE_CENTER = 2;

        public const int AREA_OPEN_TYPE_CONDITION_ONE = 1;
        public const int AREA_OPEN_TYPE_CONDITION_TWO = 2;
        public const int AREA_OPEN_TYPE_CONDITION_ANY = 3;

        /// <summary>
        /// Text ids for the five main areas. The two gap flags have no entry, so look them up with
        /// TryGetValue.
        /// </summary>
        public static readonly Dictionary<SeaAreaFlag, string> OriginSeaArea2Name = new Dictionary<SeaAreaFlag, string>()
        {
            { SeaAreaFlag.East, "Text_Sea_Whole_Name_East" },
            { SeaAreaFlag.West, "Text_Sea_Whole_Name_West" },
            { SeaAreaFlag.South, "Text_Sea_Whole_Name_South" },
            { SeaAreaFlag.North, "Text_Sea_Whole_Name_North" },
            { SeaAreaFlag.Center, "Text_Sea_Whole_Name_Center" },
        };

        public static readonly List<SeaAreaFlag> SortedSeaArea = new List<SeaAreaFlag>
        {
            SeaAreaFlag.East, SeaAreaFlag.West, SeaAreaFlag.South, SeaAreaFlag.North
        };

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsMatched(SeaAreaFlag flag, SeaAreaFlag target)
        {
            // True if any bit is shared: East|West against West gives true, while a zero flag or
            // zero target always gives false.
            return (flag & target) != 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsMatched(int flag, int target)
        {
            return (flag & target) != 0;
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsMatchedAll(SeaAreaFlag flag)
        {
            // An exact comparison, so a flag that has any bit beyond these seven, or lacks one of
            // them, gives false.
            return flag == (SeaAreaFlag.East | SeaAreaFlag.South | SeaAreaFlag.West | SeaAreaFlag.North |
                SeaAreaFlag.Center | SeaAreaFlag.SGap | SeaAreaFlag.NGap);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsEqualed(SeaAreaFlag flag, SeaAreaFlag target)
        {
            return flag == target;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsEqualed(int flag, int target)
        {
            return flag == target;
        }

        public static int GetSeaAreaIndexFirstSeaArea(int seaArea)
        {
            // Returns seaArea unchanged when the merge config has no entry for it.
            return CMapMerge.Instance.SeaArea2FirstSeaArea.GetValueOrDefault(seaArea, seaArea);
        }

        public static SeaAreaFlag GetMergedSeaAreaFlag(SeaAreaFlag flag)
        {
            return GetMergedSeaAreaFlag((int)flag);
        }


        public static SeaAreaFlag GetMergedSeaAreaFlag(int flag)
        {
            // 根据合服合并的分区pb返回新的分区标志位 + 原来的
            int? newFlag = G.Player?.GetMeta<BasicMeta>()?.GetNewSeaAreaFlag(flag);
            // With no player or no BasicMeta, the null chain leaves newFlag null and the input is
            // returned as is.
            return (SeaAreaFlag)(newFlag ?? flag);
        }

        /// <summary>
        /// True only when flag equals a single declared nonzero enum member. A combination such as
        /// East|West gives false unless the enum itself declares that value, and 0 gives false.
        /// </summary>
        public static bool IsSingle(SeaAreaFlag flag)
        {
            var values = Enum.GetValues(typeof(SeaAreaFlag));
            foreach (SeaAreaFlag value in values)
            {
                if (value != 0 && flag == value)
                {
                    return true;
                }
            }

            return false;
        }

    }
}
