namespace UI;

/// <summary>
/// Text keys that the screens name through nameof, so that a key's name stays checked by the
/// compiler; each holds its own name, the key the localization table is looked up with.
/// </summary>
public static class UIText
{
    public const string Text_Expd_Goto_tip = nameof(Text_Expd_Goto_tip);
    public const string Text_In_Battle_Scene_Tip = nameof(Text_In_Battle_Scene_Tip);
    public const string Text_Trap_Not_Exist = nameof(Text_Trap_Not_Exist);
}
