namespace Map
{
    /// <summary>
    /// What Scene.ViewSystem hands out: the scene's system registered under that name.
    /// </summary>
    public interface IViewSystem
    {
    }
}
