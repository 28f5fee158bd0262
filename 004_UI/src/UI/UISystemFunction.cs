/*
 * Keeps UI session state in one static data object: tab indices, toggles and second-confirmation
 * flags per index. Init reads four of its values from per-role preferences. DeInit writes those
 * four back and replaces the object with fresh defaults, so every other value lasts only for the
 * session.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using Framework;

namespace UI
{
    public class PanelTabRecord
    {
        //关切信息
        public static PanelTabRecordData TabIndex = new PanelTabRecordData();

        public class PanelTabRecordData
        {
            public int UIRoleTab { get; set; }
            public int FurnitureShopTab { get; set; }
            public int FurnitureSkinTab { get; set; }
            public int RallyMonsterLevel { get; set; }
            public int EchoMonsterLevel { get; set; }
            public int RallyTimeChooseIndex { get; set; }
            public int ShipTab { get; set; }

            public bool RenameTip = false;

            public int ChatEmojiIndex = 0;
            public string ChatType { get; set; } = "";

            public bool ShowGM { get; set; } = AppInfos.IsDebug;

            public bool ShowTroopPanel = true;
            
            public bool NotSwitchCameraEditView = true;
            
            public bool IsRouteAutoNext { get; set; }
            
            public int RouteTimeScaleIndex { get; set; }

            /// <summary>
            /// Maps an index to whether its second confirmation is set; it is not persisted.
            /// </summary>
            public Dictionary<int, bool> SecondConfirm = new Dictionary<int, bool>();
        }

        /// <summary>
        /// Missing keys default to 0, so RenameTip and NotSwitchCameraEditView come back false,
        /// even though the field initializer of NotSwitchCameraEditView is true.
        /// </summary>
        public static void Init()
        {
            TabIndex.RallyMonsterLevel = GamePlayerPrefs.GetIntByRole("RallyMonsterLevel", 0);
            TabIndex.EchoMonsterLevel = GamePlayerPrefs.GetIntByRole("EchoMonsterLevel", 0);
            TabIndex.RenameTip = GamePlayerPrefs.GetIntByRole("RenameTip", 0) == 1;
            TabIndex.NotSwitchCameraEditView = GamePlayerPrefs.GetIntByRole("NotSwitchCameraEditView", 0) == 1;
        }

        /// <summary>
        /// Booleans are stored as 1 or 0. The following replacement resets every value, including
        /// those never persisted.
        /// </summary>
        public static void DeInit()
        {
            if (TabIndex == null)
            {
                return;
            }

            GamePlayerPrefs.SetByRole("RallyMonsterLevel", TabIndex.RallyMonsterLevel);
            GamePlayerPrefs.SetByRole("EchoMonsterLevel", TabIndex.EchoMonsterLevel);
            GamePlayerPrefs.SetByRole("RenameTip", TabIndex.RenameTip ? 1 : 0);
            GamePlayerPrefs.SetByRole("NotSwitchCameraEditView", TabIndex.NotSwitchCameraEditView ? 1 : 0);
            TabIndex = new PanelTabRecordData();
        }

        /// <summary>
        /// An index that was never set counts as not confirmed.
        /// </summary>
        public static bool GetSecondConfirm(int index)
        {
            return (TabIndex.SecondConfirm.TryGetValue(index, out var confirm) && confirm);
        }

        public static void SetSecondConfirm(int index, bool value)
        {
            TabIndex.SecondConfirm[index] = value;
        }
    }

    /// <summary>
    /// Pairs an open-second type with a verify type that defaults to IGNORE; both fields are
    /// readonly after construction.
    /// </summary>
    public struct OpenSecondData
    {
        public readonly OpenSecondEnum Type;
        public readonly OpenSecondVerifyType VerifyType;

        public OpenSecondData(OpenSecondEnum type, OpenSecondVerifyType verifyType = OpenSecondVerifyType.IGNORE)
        {
            Type = type;
            VerifyType = verifyType;
        }
    }
}
