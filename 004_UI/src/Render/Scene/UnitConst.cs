namespace Render.Scene
{
    /// <summary>
    /// Names the home scene gives its client-side units. The AI key is the one the other faked
    /// visitors (stall, pirate invasion, dialogue customers) run; the code gives the name prefix
    /// no value, so it is the constant's own name.
    /// </summary>
    public static class UnitConst
    {
        public const string AI_DISPALY_KEY = "DK_DialogueChoiceAI";
        public const string PREFIX_CUSTOM_UNIT = "CustomUnit_";
    }
}
