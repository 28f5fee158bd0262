/*
 * Empty scene system whose constructor takes a scene and keeps nothing.
 */
namespace Map
{
    public sealed class BattleFieldSystem : SceneSystem
    {
        public BattleFieldSystem(Scene scene)
        {
        }
    }
}
