using System;
using System.Collections.Generic;

namespace UI
{
    /// <summary>
    /// One bit per label, so labels combine: Stack|BlurBackground is 0b0101. The byte backing fits
    /// at most eight flags.
    /// </summary>
    [Flags]
    public enum UILabel : byte
    {
        None            = 0b0000,
        Stack           = 0b0001,
        FullScreen      = 0b0010,
        BlurBackground  = 0b0100,
        SyncLoad        = 0b1000,
    }

    public enum UIOperateAuthority
    {
        Allow,
        Reject_In_HideAll,
        Reject_In_Clear,
    }

    public enum UIVisibilityMode
    {
        SET_ROOT_ACTIVE,
        SET_LAYER,
        SET_CANVAS_ENABLED
    }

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
