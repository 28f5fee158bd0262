namespace Render.Scene
{
    /// <summary>
    /// A unit component that enters the scene by itself: UnitSystem leaves a unit holding one out
    /// of the scene until that component enters it.
    /// </summary>
    public interface IEnterSceneNotifier
    {
    }
}
