/*
 * Base for scene components that carry NPC data.
 */
using EasyBuildSystem.Features;

namespace Render.Scene
{
    public abstract class NPCCompBase : UnitComp
    {
        public alteria.NPCData NpcData { get; init; }
    }
}
