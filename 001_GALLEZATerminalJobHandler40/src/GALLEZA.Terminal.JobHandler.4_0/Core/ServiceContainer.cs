/*
 * Keeps one lazily built object per registered type: configurators run in order, a later
 * registration for a type replaces the earlier one, and a lookup by exact type returns the cached
 * object.
 */
using System;
using System.Collections.Generic;

namespace GALLEZA.Core.Composition
{
    /// <summary>
    /// Serves what was registered under a type: an instance as it was given, a singleton type created on first use.
    /// </summary>
    public class ServiceContainer : IServiceContainer
    {
        private readonly Dictionary<Type, Lazy<object>> _registrations = new Dictionary<Type, Lazy<object>>();

        public void Configure(params IContainerConfigurator[] containerConfigurators)
        {
            foreach (var configurator in containerConfigurators)
            {
                configurator.ConfigureContainer(this);
            }
        }

        public void RegisterInstance<T>(T instance)
        {
            _registrations[typeof(T)] = new Lazy<object>(() => instance);
        }

        public void RegisterType<TFrom, TTo>(LifetimeType lifetime) where TTo : TFrom, new()
        {
            // Lazy keeps the first TTo built, one per registration.
            _registrations[typeof(TFrom)] = new Lazy<object>(() => new TTo());
        }

        public T GetInstance<T>()
        {
            // An unregistered type throws KeyNotFoundException; a base type or interface of a
            // registered key is not matched.
            return (T)_registrations[typeof(T)].Value;
        }
    }

    public class ServiceLocator : IServiceLocator
    {
        public IServiceContainer Container { get; } = new ServiceContainer();
    }
}
