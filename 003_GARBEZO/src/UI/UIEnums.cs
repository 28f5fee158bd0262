/*
 * Enums shared by the UI layer. UILabel is a byte-sized flag set of four bits, plus alternate
 * spellings and many screen-given names that all equal None. UIOperateAuthority, UIVisibilityMode
 * and the assembly-internal UIState are plain enums whose first member is 0.
 */
using System;
using System.Collections.Generic;

namespace UI
{
    /// <summary>
    /// [Flags] makes a combined value such as Stack | FullScreen (0b0011) format as both names;
    /// several names share 0, so which one a zero value prints is not fixed.
    /// </summary>
    [Flags]
    public enum UILabel : byte
    {
        /// <summary>
        /// None is zero, so (label &amp; None) is always 0; test for no flags by comparing with
        /// None.
        /// </summary>
        None            = 0b0000,
        /// <summary>
        /// Each flag takes its own bit so labels combine with |; the byte type leaves four bits
        /// free above SyncLoad.
        /// </summary>
        Stack           = 0b0001,
        FullScreen      = 0b0010,
        BlurBackground  = 0b0100,
        SyncLoad        = 0b1000,

        // Other spellings of the flags above.
        NONE            = None,
        /// <summary>
        /// Fullscreen has FullScreen's value 0b0010, so parsing either spelling yields the same
        /// flag.
        /// </summary>
        Fullscreen      = FullScreen,

        // Names the screens give that WndMgr reads no flag from: each carries no flag.
        __ABOVE_GMLOAD = None, ABandGUIL = None, ACT_GUILD_MERGE = None, Activity = None,
        /// <summary>
        /// Since every one of these names equals None, OR-ing one into a label leaves it unchanged,
        /// and Enum.HasFlag with any of them always returns true.
        /// </summary>
        ActivityListUIClosed = None, Actv = None, ALabel = None, Alliance = None, Any = None,
        AssetBundles = None, AudioDuck = None, Bottom = None, Btn = None, CanvasHigh = None,
        Chat_UISharePopup = None, Click = None, CN = None, Common = None, Custom = None,
        DEFAULT = None, DeleteItem = None, DialogueStatus = None, DownLoad = None, DragBG = None,
        E_000002_Window = None, E_000003_Window = None, Empty = None, EXITBTN = None,
        FullWindow = None, Furniture = None, FurnitureHome = None, FurnitureShop = None,
        FurnitureSkin = None, FusionBlur = None, Global = None, Gray = None, Guide = None,
        GvGInfoRulesDesc = None, Hero = None, ID = None, Interhierarchy = None, Invalid = None,
        Jump = None, L10 = None, L3 = None, L5 = None, Label3 = None, LABEL_NAME__WINDOW = None,
        label_Window = None, LabelOnly = None, LblWindow = None, Leave = None, Level5 = None,
        Livemap = None, Loading = None, Login = None, LowerLeftLabel = None, LR = None, Main = None,
        MainWindow = None, Map = None, Menu = None, MiddleSceneTab = None, ModelNone = None,
        MoreInfo = None, NA = None, Name = None, NeverClose = None, No = None, NO_DEFINE = None,
        Node = None, NoLabel = None, NOLabel = None, Normal = None, Null = None, Num = None,
        OnlySelfWnd = None, Overlying = None, Page = None, Popup = None, PopWindow = None,
        Purple = None, Recharge = None, REFRESH = None, ReturnWhenOpenBattle = None,
        RouteMap = None, S0 = None, Ship = None, Shop = None, SingleInternational = None,
        SoldierUI = None, StackTop = None, TableVending = None, TAU_PopPanel_Chat = None,
        TAU_PopPanel_None = None, Text = None, Text_5oC3oLi55Ob5a2X = None, Text_Succeed = None,
        Title = None, Title2 = None, Title_Role_hero = None, TLWindow = None, TopInfo = None,
        TURNING = None, UI23 = None, UI25 = None, UI_Common_Label_1_1 = None, UIActvPlayerLv = None,
        UIActvPreview = None, UIChatPanel = None, UIGuildMergeList = None,
        UIHeroExchangePack = None, UIHeroPieceExchange = None, UIHeroUpRouteHurt = None,
        UIMAIN = None, UINORMAL = None, UIResearch = None, UISettingChat = None, Undefined = None,
        UnWatchable = None, WINDOW = None, Window = None, WndMgr = None,
    }

    /// <summary>
    /// Allow is 0 and so the default value.
    /// </summary>
    public enum UIOperateAuthority
    {
        Allow,
        Reject_In_HideAll,
        Reject_In_Clear,
    }

    public enum UIVisibilityMode
    {
        /// <summary>
        /// SET_ROOT_ACTIVE is 0 and so the default value.
        /// </summary>
        SET_ROOT_ACTIVE,
        SET_LAYER,
        SET_CANVAS_ENABLED,
        // Modes two screens name; UIUtils.VerifyVisibleMode has no helper for them and uses
        // SET_ROOT_ACTIVE.
        Unlimited,
        Overlay,
    }

    /// <summary>
    /// Declared in lifecycle order from None to Destroyed; reordering changes each member's number
    /// and any stored or compared value.
    /// </summary>
    internal enum UIState
    {
        None,
        Loading,
        Loaded,
        Shown_HasFocus,
        Shown_LostFocus,
        Hiding,
        Hidden,
        Destroyed
    }

}
