/*
 * Receives an LOD gear along with the LOD config.
 */
namespace Render.LOD
{
    public interface ILODSubscriber
    {
        void SetLOD(int gear, LODConfig lodConfig);
    }
}
