/*
 * Registers services by type or by name, as an instance or as a factory, and removes them by type
 * or by name.
 */
using System;

namespace Services.Container
{
    public interface IServiceRegistry
    {
        void Register<T>(T service);
        void Register<T>(string name, T service);
        void Register<T>(Func<T> serviceFactory);
        void Register<T>(string name, Func<T> serviceFactory);
        void Unregister<T>();
        void Unregister(string name);
    }
}
