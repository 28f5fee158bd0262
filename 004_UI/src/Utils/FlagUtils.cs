/*
 * Keeps string flags per role in two forms. Login flags live in a static set and last until
 * ClearLoginFlags. Today flags store the current day number in GamePlayerPrefs and count only on
 * that same day. SetFlag and RemoveFlag update both forms.
 */
using System.Collections.Generic;
using GameCommon;
using Logic;

namespace Utils
{
    public static class FlagUtils
    {
        private static HashSet<string> sLoginFlags = new HashSet<string>();
        private const string FLAG_KEY_PREFIX = "Flag_";

        //商店按钮小红点
        public const string FLAG_KEY_BTN_MYSTERY_SHOP = "BTN_MYSTERY_SHOP";

        public const string FLAG_KEY_BTN_CHARACTER_HERO = "BTN_CHARACTER_HERO";

        public const string FLAG_KEY_BTN_CHARACTER_GACHA = "BTN_CHARACTER_GACHA";

        public const string FLAG_KEY_BTN_BUILDING_UPGRADE = "BTN_BUILDING_UPGRADE";
        
        //一键加速小红点
        public const string FLAG_KEY_ONE_KEY_SPEED_UP = "ONE_KEY_SPEED_UP";
        
        //联盟建筑升级小红点
        public const string FLAG_KEY_BTN_UNION_HELP_BUILDING_UPGRADE = "BTN_UNION_HELP_BUILDING_UPGRADE_";
        
        //联盟-治愈士兵-一键治疗
        public const string FLAG_KEY_BTN_UNION_HELP_CURE_SOLDIER = "BTN_UNION_HELP_CURE_SOLDIER";

        public static void SetFlag(string key)
        {
            sLoginFlags.Add(GetRoleKey(key));
            GamePlayerPrefs.SetByRole(GetFlagKey(key), GetDay());
        }
        
        public static bool HasLoginFlag(string key)
        {
            return sLoginFlags.Contains(GetRoleKey(key));
        }

        public static bool HasTodayFlag(string key)
        {
            // When no value is stored, -1 comes back, which never equals the day number of a
            // non-negative time.
            return GamePlayerPrefs.GetIntByRole(GetFlagKey(key), -1) == GetDay();
        }

        public static void RemoveFlag(string key)
        {
            sLoginFlags.Remove(GetRoleKey(key));
            GamePlayerPrefs.DeleteByRole(GetFlagKey(key));
        }

        public static void ClearLoginFlags()
        {
            sLoginFlags.Clear();
        }

        private static string GetRoleKey(string key)
        {
            var uid = G.Player?.GetMeta<BasicMeta>().UID ?? 0;
            var serverId = G.Player?.GetMeta<BasicMeta>().ServerID ?? 0;
            // Example: server 3, uid 42 and key "X" give "3_42_Flag_X"; without a player, both
            // numbers are 0.
            return $"{serverId}_{uid}_{GetFlagKey(key)}";
        }

        private static string GetFlagKey(string key)
        {
            return FLAG_KEY_PREFIX + key;
        }

        private static int GetDay()
        {
            // This is integer division by 86,400,000, so 0 to 86,399,999 is day 0 and 172,800,000
            // is day 2.
            return (int) (GameTime.Time / 86400L / 1000L);
        }
    }
}
