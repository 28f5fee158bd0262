namespace Extend
{
    /// <summary>
    /// The kinds of static unit placed in a scene's data (StaticUnitConfig, GatheringCircleConfig).
    /// Only their names are read; each has its own value, from 1.
    /// </summary>
    public enum UnitTypeDef
    {
        Building = 1,
        Monster,
        NPCMonster,
        Circle,
    }
}
