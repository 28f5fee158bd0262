namespace GameCommon.GM
{
    /// <summary>
    /// The GM panel's menu a command is listed under.
    /// </summary>
    public enum GMMenuType
    {
        Activity,
        Bag,
        BlackMarket,
        CameraDebug,
        Character,
        Dialogue,
        DrawCards,
        Expedition,
        Growth,
        GuideTask,
        Hero,
        Mail,
        NPC,
        Performance,
        Platform,
        ReciprocalTreatyNPC,
        RenderTest,
        Replay,
        Scene,
        Skin,
        Soldier,
        System,
        UpHeroNPC,
    }
}
