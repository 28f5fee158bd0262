/*
 * Shared constants and static state of the UI helper: text color strings, width weights for text
 * length, emoji tag markers and pattern, a color-tag pattern, millisecond time units, and colors
 * as RRGGBBAA hex without a leading '#'.
 */
using Red;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Pool;
using BehaviorDesigner.Runtime;
using Coffee.UIExtensions;
using Cinemachine;
using DG.Tweening;
using GameCommon.Cfg;
using Logic;
using Spine.Unity;
using Sirenix.Utilities;
using GARBEZO.Localization;
using GARBEZO.UI;
using TMPro;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using MoreMountains.Feedbacks;
using Utils;
using Object = UnityEngine.Object;
using UI;
using Firebase.Analytics;
using System.Web;

namespace UI
{
    public static partial class UIHelper
    {
        /// <summary>
        /// 点击事件是否穿透Button点击
        /// </summary>
        private static PointerEventData sPointerEventData;

        #region 颜色

        //字体颜色字符串
        public const string GAME_COLOR_GREEN = "#75bb30";
        /// <summary>
        /// These colors are '#'-prefixed six-digit RGB strings, unlike the eight-digit group
        /// further down.
        /// </summary>
        public const string GAME_COLOR_RED = "#E71A1A";
        public const string ITEM_AMOUNT_ENOUGH_COLOR = "#0C961B";
        public const string ITEM_AMOUNT_LACK_COLOR = "#DC143C";
        public const string BAG_ITEM_AMOUNT_ENOUGH_COLOR = "#45A51F";

        private static GameColor sGameColor;
        
        #endregion

        private static List<string> sCultureNameList;

        private const float CHS_LEN = 1.6f;
        private const float EmojiByteLen = 1.6f;
        private const float I_LIKE = 0.425f;
        private const float BASE_LEN = 1f;
        private const float UPPER_CASE = 1.3f;

        public const string EMOJI_PACK_ID = "0";
        /// <summary>
        /// Start tag built from the pack ID "0" and '#'; the closing tag is "]".
        /// </summary>
        public const string EMOJI_START_TAG = "[0#";
        public const string EMOJI_END_TAG = "]";
        /// <summary>
        /// Matches '[', one or more digits, '#', then at least two more characters before the first
        /// following ']'. For example, "[0#ab]" matches but "[0#a]" does not.
        /// </summary>
        public const string EMOJI_MATCH_REGEX = "\\[\\d+?#.+?.\\]";

        /// <summary>
        /// Regex for an opening color tag with any value; the closing tag is a literal string.
        /// </summary>
        private const string COLOR_FORMAT_STR_START = "<color=#.*?>";
        private const string COLOR_FORMAT_STR_END = "</color>";
        private const string ELLIPSIS = "...";

        /// <summary>
        /// Time units in milliseconds: 1000 per second, 60 × 1000 per minute, 60 × 60000 per hour,
        /// and 24 × 3600000 per day.
        /// </summary>
        private const int MillisPerSecond = 1000;
        private const int MillisPerMinute = 60000;
        private const int MillisPerHour = 3600000;
        private const int MillisPerDay = 86400000;

        private static string[] _timeDesc;

        /// <summary>
        /// Eight-digit hex with alpha as the last byte; every value here ends in FF, so all are
        /// opaque. MAP_RED has the same value as RED.
        /// </summary>
        public const string YELLOW = "FFD675FF";
        public const string RED = "FF0000FF";
        public const string GREEN = "00FF00FF";
        public const string BLUE = "0000FFFF";
        public const string MAP_RED = "FF0000FF";
        public const string MAP_GREEN = "1BFF00FF";
        public const string MAP_PURPLE = "FF2BF8FF";
        public const string MAP_BLUE = "00D2FFFF";
        public const string MAP_WHITE = "FFFFFFFF";
    }
}
