using System.Collections.Generic;
using System.Reflection;
using GameCommon;
using GARBEZO.Localization;

namespace GARBEZOExtension
{
    /// <summary>
    /// The texts of the server's error codes. A named code (a field of ErrCode or ErrCodeCommon)
    /// shows the language text "Text_" + its name, as the code names them elsewhere
    /// ("Text_ErrCodeIpNotInWhiteList"); codes named "...NoShow" are the ones whose callers show
    /// their own tip, so no text is popped for them.
    /// </summary>
    public static class MessageMgrEx
    {
        private static Dictionary<int, string> sErrCodeNames;
        private static readonly HashSet<int> sBlackErrCodes = new HashSet<int>();

        /// <summary>
        /// Reads the named codes once; the other members call it themselves when it has not run.
        /// </summary>
        public static void Init()
        {
            if (sErrCodeNames != null)
            {
                return;
            }
            var names = new Dictionary<int, string>();
            foreach (var field in typeof(ErrCode).GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
            {
                if (field.FieldType != typeof(ErrorCode))
                {
                    continue;
                }
                var code = (int)(ErrorCode)field.GetValue(null);
                if (!names.TryAdd(code, field.Name))
                {
                    continue;
                }
                if (field.Name.EndsWith("NoShow"))
                {
                    sBlackErrCodes.Add(code);
                }
            }
            sErrCodeNames = names;
        }

        public static bool IsBlackErrCode(int errCode)
        {
            Init();
            return sBlackErrCodes.Contains(errCode);
        }

        /// <summary>
        /// The code's text; a code without a name shows its number.
        /// </summary>
        public static string GetErrorCodeLocalization(int errCode)
        {
            Init();
            if (!sErrCodeNames.TryGetValue(errCode, out var name))
            {
                return errCode.ToString();
            }
            return LocalizationMgr.Get("Text_" + name);
        }
    }
}
