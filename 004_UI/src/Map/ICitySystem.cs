namespace Map
{
    /// <summary>
    /// What Scene.CitySystem hands out: the scene's system registered under that name.
    /// </summary>
    public interface ICitySystem
    {
    }
}
