/*
 * Callback that receives both the previous and the new GameQuality.RenderQuality.
 */
namespace GARBEZO
{
    public interface IGameQualityChangeHandler
    {
        void OnQualityChanged(GameQuality.RenderQuality from, GameQuality.RenderQuality to);
    }
}
