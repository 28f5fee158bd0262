namespace Map
{
    /// <summary>
    /// What Scene.NavSystem hands out: the scene's system registered under that name.
    /// </summary>
    public interface INavSystem
    {
    }
}
