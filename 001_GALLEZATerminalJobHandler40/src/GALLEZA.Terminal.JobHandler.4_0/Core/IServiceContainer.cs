/*
 * Declares the registration contract: configurators add instances or constructible types to a
 * container, which hands out an object for a requested type; a locator exposes that container.
 */
namespace GALLEZA.Core.Composition
{
    public enum LifetimeType
    {
        Singleton
    }

    public interface IContainerConfigurator
    {
        void ConfigureContainer(IServiceContainer container);
    }

    public interface IServiceContainer
    {
        void Configure(params IContainerConfigurator[] containerConfigurators);
        void RegisterInstance<T>(T instance);
        void RegisterType<TFrom, TTo>(LifetimeType lifetime) where TTo : TFrom, new();
        T GetInstance<T>();
    }

    public interface IServiceLocator
    {
        IServiceContainer Container { get; }
    }
}
