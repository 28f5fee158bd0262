/*
 * Owns a scene that it can activate or deactivate on request.
 */
namespace GameState
{
    public interface ISceneHolder
    {
        void ActivateScene();
        void DeactivateScene();
    }
}
