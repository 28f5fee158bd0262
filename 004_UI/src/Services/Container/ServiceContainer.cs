/*
 * Keeps named service factories in a dictionary and hands out service objects by an explicit name
 * or by a name derived from the type. Register wraps a fixed object in KeepFactory, which returns
 * that same object on every Resolve, or wraps a delegate in ProduceFactory, which runs the
 * delegate again on every Resolve. Names derived from types are cached in a static map shared by
 * every container instance. Unregister and Dispose dispose the stored factories, and these dispose
 * a kept object that implements IDisposable.
 */
using System;
using System.Collections.Generic;

namespace Services.Container
{
    public class ServiceContainer : IServiceLocator, IServiceRegistry, IDisposable
    {
        /// <summary>
        /// 已经存在的服务
        /// </summary>
        private readonly Dictionary<string,IFactory> Services = new Dictionary<string,IFactory>();
        /// <summary>
        /// 服务名字缓存
        /// </summary>
        private static readonly Dictionary<Type,string>  ServiceNames = new Dictionary<Type, string>();
        private bool mDisposed;

        #region IServiceLocator

        /// <summary>
        /// 解析服务：返回默认类型的服务
        /// </summary>
        public T Resolve<T>()
        {
            // Uses the same derived name as Register<T>, so Resolve<IFoo>() finds a service only
            // if it was registered with T = IFoo, not one registered as its concrete class.
            return Resolve<T>(GetServiceName(typeof(T)));
        }
        
        /// <summary>
        /// 解析服务：通过服务名字返回服务对象
        /// </summary>
        public T Resolve<T>(string name)
        {
            // An unknown name yields default(T), which is null for reference types, rather than
            // throwing; a known name whose object isn't a T makes the cast throw
            // InvalidCastException.
            if (Services.TryGetValue(name, out var factory))
            {
                return (T)factory.Create();
            }
            return default;
        }

        #endregion

        #region IServiceRegistry

        /// <summary>
        /// 注册服务：使用默认名字注册服务对象
        /// </summary>
        public void Register<T>(T service)
        {
            // The key comes from typeof(T), the static type argument, not from the runtime type of
            // service.
            Register(GetServiceName(typeof(T)), service);
        }

        /// <summary>
        /// 注册服务：使用自定义名字注册服务对象
        /// </summary>
        public void Register<T>(string name, T service)
        {
            // A name can be registered only once across object and delegate registrations alike;
            // call Unregister first to replace it.
            if (Services.ContainsKey(name))
            {
                throw new ArgumentException($"Don't register {name} service twice");
            }
            Services.Add(name, new KeepFactory<T>(service));
        }
        
        /// <summary>
        /// 注册服务：注册返回服务对象的匿名函数
        /// </summary>
        public void Register<T>(Func<T> serviceFactory)
        {
            // Keyed by the name of T, the delegate's result type.
            Register(GetServiceName(typeof(T)), serviceFactory);
        }

        /// <summary>
        /// 注册服务：注册返回服务对象的匿名函数
        /// </summary>
        public void Register<T>(string name, Func<T> serviceFactory)
        {
            if (Services.ContainsKey(name))
            {
                throw new ArgumentException($"Don't register {name} service twice");
            }
            // ProduceFactory runs the delegate on every Create, so each Resolve gets a new object
            // unless the delegate itself caches one.
            Services.Add(name, new ProduceFactory<T>(serviceFactory));
        }

        /// <summary>
        /// 注销服务：使用默认名字注销指定类型的服务
        /// </summary>
        public void Unregister<T>()
        {
            Unregister(GetServiceName(typeof(T)));
        }

        /// <summary>
        /// 注销服务：使用自定义名字注销指定名字的服务
        /// </summary>
        public void Unregister(string name)
        {
            // The factory is disposed before it is removed; an unknown name is ignored, because
            // Remove on a missing key just returns false.
            if (Services.TryGetValue(name, out var factory))
            {
                factory.Dispose();
            }
            Services.Remove(name);
        }

        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Generic types use ToString, which includes the namespace and type arguments, so
        /// List&lt;int&gt; gives System.Collections.Generic.List`1[System.Int32]. Other types use
        /// the bare Name, so two non-generic types with the same name in different namespaces map
        /// to one key.
        /// </summary>
        private static string GetServiceName(Type type)
        {
            if (ServiceNames.TryGetValue(type, out var r))
            {
                return r;
            }

            r = type.IsGenericType ? type.ToString(): type.Name;
            ServiceNames.Add(type, r);
            return r;
        }

        /// <summary>
        /// The disposing flag is false only from the finalizer, where the factories are left alone;
        /// mDisposed makes repeated calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!mDisposed)
            {
                if (disposing)
                {
                    foreach (var service in Services)
                    {
                        service.Value.Dispose();
                    }
                    
                    Services.Clear();
                }

                mDisposed = true;
            }
        }
        
        ~ServiceContainer()
        {
            Dispose(false);
        }

        private interface IFactory : IDisposable
        {
            object Create();
        }
        
        /// <summary>
        /// Holds the object given at registration and returns that same reference from every
        /// Create; disposing the factory disposes the object if it implements IDisposable.
        /// </summary>
        private class KeepFactory<T> : IFactory
        {
            private T  mInstance;
            private bool mDisposed;

            public KeepFactory(T instance)
            {
                mInstance = instance;
            }

            public object Create()
            {
                return mInstance;
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            
            ~KeepFactory()
            {
                Dispose(false);
            }

            private void Dispose(bool disposing)
            {
                if(!mDisposed)
                {
                    if (disposing)
                    {
                        if (mInstance is IDisposable disposable)
                        {
                            disposable.Dispose();
                        }

                        mInstance = default;
                    }
                    
                    mDisposed = true;
                }
            }
        }

        /// <summary>
        /// Runs the delegate on the first Create and caches its result; a null result is not
        /// cached, so the delegate runs again on the next Create.
        /// </summary>
        private class LazyFactory<T> : IFactory
        {
            private Func<T> mFunc;
            private T mInstance;
            private bool mDisposed;

            public LazyFactory(Func<T> func)
            {
                mFunc = func;
            }

            public object Create()
            {
                if (mInstance == null)
                {
                    mInstance = mFunc();
                }
                return mInstance;
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            
            private void Dispose(bool disposing)
            {
                if(!mDisposed)
                {
                    if (disposing)
                    {
                        if (mInstance is IDisposable disposable)
                        {
                            disposable.Dispose();
                        }

                        mInstance = default;
                        mFunc = null;
                    }
                    
                    mDisposed = true;
                }
            }

            ~LazyFactory()
            {
                Dispose(false);
            }
        }
        
        private class ProduceFactory<T> : IFactory
        {
            private Func<T> mFunc;

            public ProduceFactory(Func<T> func)
            {
                mFunc = func;
            }

            public object Create()
            {
                return mFunc();
            }

            /// <summary>
            /// Only drops the delegate, so objects it produced are not disposed, and a later Create
            /// throws NullReferenceException.
            /// </summary>
            public void Dispose()
            {
                mFunc = null;
            }
        }
    }
}
