namespace Map
{
    /// <summary>
    /// What Scene.CrossSystem hands out: the scene's system registered under that name.
    /// </summary>
    public interface ICrossSystem
    {
    }
}
