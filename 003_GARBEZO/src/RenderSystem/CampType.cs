/*
 * Camp sides, with ENEMY_SIDE at 0 as the default and ALL last.
 */
namespace RenderSystem
{      
    public enum CampType
    {
        ENEMY_SIDE,
        FREIND_SIDE,
        SELF,
        ALL
    }
}
