namespace UI
{
    /// <summary>
    /// Localization keys that UIMainTroops names through nameof; only the names are read, so the
    /// code gives no values.
    /// </summary>
    public enum Text_ID
    {
        Text_Atk_Warning_desc,
        Text_wonder_occupy_state_1,
        Text_KVK_Fast_Go_tip,
    }
}
