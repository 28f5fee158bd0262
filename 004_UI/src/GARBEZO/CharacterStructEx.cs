/*
 * Extension methods that turn a CharacterStruct's string fields into typed values: server id,
 * player id, level, last login, head and head frame. PlayerID, PlayerLevel and LastLogin parse
 * without a guard and throw on text that is not a number or date, while the other methods fall
 * back to 0, the current time or a configured default.
 */
using GameCommon.Cfg;
using TGS;

namespace GARBEZO
{
    public static class CharacterStructEx
    {
        /// <summary>
        /// A null or empty server id gives 0; PlayerID and PlayerLevel have no such guard.
        /// </summary>
        public static int ServerID(this CharacterStruct character) { return int.Parse(string.IsNullOrEmpty(character.ServerId) ? "0" : character.ServerId); }
        public static long PlayerID(this CharacterStruct character) { return long.Parse(character.CharacterId); }
        public static int PlayerLevel(this CharacterStruct character) { return int.Parse(character.Level); }
        public static System.DateTime LastLogin(this CharacterStruct character)
        {
            if (string.IsNullOrEmpty(character.LastLogin))
            {
                // Missing last-login text yields the current local time, so a character without a
                // record reads as just logged in.
                return System.DateTime.Now;
            }
            return System.DateTime.Parse(character.LastLogin);
        }

        public static bool IsFirstLogin(this CharacterStruct character)
        {
            //这是新角色或者新账号
            return character.LoginCount == 1 || string.IsNullOrEmpty(character.MetaInfo);
        }

        /// <summary>
        /// 获取角色头像框ID
        /// </summary>
        public static int PlayerHeadCfgID(this CharacterStruct character)
        {
            // An empty icon gives the configured default avatar, numeric text gives that id (Icon
            // "1203" gives 1203), and any other text gives 0, which CustomHeadUrl treats as a
            // custom head whose Icon text is returned.
            if (string.IsNullOrEmpty(character.Icon)) return CConstCfg.Instance.PlayerAvatarDefault;
            if (int.TryParse(character.Icon, out var headLogo))
            {
                return headLogo;
            }
            return 0;
        }

        public static string CustomHeadUrl(this CharacterStruct character)
        {
            //预设头像ID为0时，表示为自定义头像
            if (character.PlayerHeadCfgID() == 0)
            {
                return character.Icon;
            }
            return string.Empty;
        }

        public static int PlayerHeadFrameCfgID(this CharacterStruct character)
        {
            if(int.TryParse(character.IconFrame, out var headFrameID))
            {
                return headFrameID;
            }
            
            // An empty or non-numeric frame falls back to the configured default frame, not to 0
            // as the head id does.
            return  CConstCfg.Instance.PlayerAvatarFrameDefault;
        }
    }
}
