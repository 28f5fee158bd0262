using UnityEngine;

namespace RenderSystem
{
    /// <summary>
    /// The render-pipeline feature that blurs the frame behind the UI and hands the result to the
    /// screen that asked for it (its User). The frame itself is drawn by the engine's renderer,
    /// which the stand-in engine does not rebuild, so here the feature only keeps its user.
    /// </summary>
    public static class UIBlurFeature
    {
        public interface IUser
        {
            void SetTexture(RenderTexture tex);
        }

        public static IUser User { get; set; }
    }
}
