namespace Map
{
    /// <summary>
    /// What Scene.ExpdSystem hands out: the scene's system registered under that name.
    /// </summary>
    public interface IExpdSystem
    {
    }
}
