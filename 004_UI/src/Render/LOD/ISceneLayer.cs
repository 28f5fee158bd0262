/*
 * A named scene layer that can be activated and deactivated.
 */
namespace Render.LOD
{
    public interface ISceneLayer
    {
        string LayerName { get; }
        void Activate();
        void Deactivate();
    }
}
