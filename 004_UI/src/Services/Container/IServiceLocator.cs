/*
 * Looks a service up either by its type alone or by type plus a name.
 */
namespace Services.Container
{
    public interface IServiceLocator
    {
        T Resolve<T>();

        T Resolve<T>(string name);
    }
}
