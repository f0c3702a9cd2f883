/*
 * Sets up one process-wide service locator and fills its container with services supplied by the
 * host. Run holds a lock while it works. The first call creates the locator, registers the host's
 * framework services through FrameworkServicesContainerConfigurator, and initializes IoC with that
 * locator. Every call, the first included, then applies the caller's configurators to the same
 * container. The configurator takes instances from the given IFrameworkServices and registers them
 * in the container, and it registers a FrameworkServices built over the host's object in its
 * place.
 */
namespace GALLEZA.Agents.Bootstrapping
{
    using GALLEZA.Core.Composition;
    using CyvaVio.CommonOffice.Core.Composition;
    using CyvaVio.CommonOffice.Interfaces;
    using CyvaVio.CommonOffice.Interfaces.Authentication;
    using CyvaVio.CommonOffice.Interfaces.Jet;
    using CyvaVio.CommonOffice.Interfaces.Navigation;
    using CyvaVio.CommonOffice.Interfaces.Platform;
    using CyvaVio.CommonOffice.Interfaces.Presentation;
    using CyvaVio.CommonOffice.Interfaces.UserServices;
    using CyvaVio.CommonOffice.Interfaces.View;
    using CyvaVio.CommonOffice.Interfaces.Settings;
    using CyvaVio.CommonOffice.Interfaces.Agents;
    using GALLEZA.Core.Help;

    /// <summary>
    /// Addin bootstrapper.
    /// </summary>
    public static class Bootstrapper
    {
        /// <summary>
        /// Serializes calls to Run, so two callers arriving at once cannot both create a locator or
        /// configure the container at the same time.
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// Create the service locator and setup the IoC container.
        /// </summary>
        /// <param name="frameworkServices">Framework services interface.</param>
        /// <param name="containerConfigurators">container configurator instances.</param>
        public static void Run(IFrameworkServices frameworkServices, params IContainerConfigurator[] containerConfigurators)
        {
            lock (LockObject)
            {
                // Only the first call builds the locator. Later calls reuse it, so their
                // frameworkServices argument is not used and the framework services are registered
                // just once.
                if (_serviceLocator == null)
                {
                    _serviceLocator = new ServiceLocator();

                    // Configure the container
                    _serviceLocator.Container.Configure(new FrameworkServicesContainerConfigurator(frameworkServices));  // Make sure to register the common framework services

                    // Setup IoC
                    GALLEZA.Core.Composition.IoC.Initialize(_serviceLocator);
                }

                // Runs on every call, after the framework registrations made on the first call.
                // Calling Run several times adds each set of configurators to the same container.
                _serviceLocator.Container.Configure(containerConfigurators);
            }
        }

        #region Service Location

        /// <summary>
        /// Shared static state that stays null until the first Run. Reads and writes happen inside
        /// the lock.
        /// </summary>
        private static IServiceLocator _serviceLocator;

        #endregion
    }

    /// <summary>
    /// Configurator class to register Core Framework Services in the IServiceContainer.
    /// </summary>
    internal class FrameworkServicesContainerConfigurator : IContainerConfigurator
    {
        /// <summary>
        /// Host-provided service source from which every instance registered below is fetched.
        /// </summary>
        private readonly IFrameworkServices _frameworkServices;

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameworkServicesContainerConfigurator"/> class.
        /// </summary>
        public FrameworkServicesContainerConfigurator(IFrameworkServices frameworkServices)
        {
            _frameworkServices = frameworkServices;
        }

        /// <summary>
        /// Configure the core interfaces.
        /// </summary>
        /// <param name="container">The service container.</param>
        public void ConfigureContainer(IServiceContainer container)
        {
            // Builds an extended copy that is registered as IFrameworkServices instead of the
            // host's object, so consumers of the container see the added entries.
            var frameworkServices = new FrameworkServices(_frameworkServices);
            frameworkServices.Add(_frameworkServices.GetInstance<IAuthenticationClient>());
            // Added lazily because the container's IMessageBoxService is only registered further
            // down in this method. The lambda resolves it from the container on first use instead
            // of now.
            frameworkServices.AddLazy(x => container.GetInstance<IMessageBoxService>());
            container.RegisterInstance<IFrameworkServices>(frameworkServices);

            container.RegisterInstance(_frameworkServices.GetInstance<IAAASettings>());
            container.RegisterInstance(_frameworkServices.GetInstance<ISettings>());
            container.RegisterInstance(_frameworkServices.GetInstance<ICentralSettingsView>());
            container.RegisterInstance(_frameworkServices.GetInstance<IAuthenticationClient>());
            container.RegisterInstance(_frameworkServices.GetInstance<IEventAggregator>());
            container.RegisterInstance(_frameworkServices.GetInstance<IContextSensitiveHelp>());
            container.RegisterInstance(_frameworkServices.GetInstance<IHostEvents>());
            container.RegisterInstance(_frameworkServices.GetInstance<IMessageBoxService>());
            container.RegisterInstance(_frameworkServices.GetInstance<IDirectoriesResolver>());
            container.RegisterInstance(_frameworkServices.GetInstance<IAAAUserServices>());
            container.RegisterInstance(_frameworkServices.GetInstance<IOptionsService>());
            container.RegisterInstance(_frameworkServices.GetInstance<IOnlineStorage>());
            container.RegisterInstance(_frameworkServices.GetInstance<IFeatures>());
            container.RegisterInstance(_frameworkServices.GetInstance<INavigation>());
            container.RegisterInstance(_frameworkServices.GetInstance<IEikonNavigatorService>());
            container.RegisterInstance(_frameworkServices.GetInstance<IJetPresentationServiceAgentClient>());
            container.RegisterInstance(_frameworkServices.GetInstance<IManagedContainerClient>());
            container.RegisterInstance(_frameworkServices.GetInstance<ICommonConfiguration>());

            // Both the factory and one presentation service created from it at configuration time
            // are registered, so every resolution of that service gets this single created
            // instance.
            var presentationServiceFactory = _frameworkServices.GetInstance<IPresentationServiceFactory>();
            container.RegisterInstance(presentationServiceFactory);
            container.RegisterInstance(presentationServiceFactory.Create());

            // Unlike the entries above, HelpProvider is constructed by the container, and its
            // singleton lifetime means one instance is shared by all resolutions.
            container.RegisterType<IHelpProvider, HelpProvider>(LifetimeType.Singleton);
            container.RegisterInstance(_frameworkServices.GetInstance<IJet>());
        }
    }
}
