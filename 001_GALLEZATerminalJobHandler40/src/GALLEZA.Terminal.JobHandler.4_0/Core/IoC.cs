namespace GALLEZA.Core.Composition
{
    /// <summary>
    /// Static access to the service locator that the bootstrapper sets up.
    /// </summary>
    public static class IoC
    {
        private static IServiceLocator _serviceLocator;

        public static void Initialize(IServiceLocator serviceLocator)
        {
            _serviceLocator = serviceLocator;
        }

        public static T Get<T>()
        {
            // Throws NullReferenceException before Initialize; a later Initialize replaces the
            // locator for every caller.
            return _serviceLocator.Container.GetInstance<T>();
        }
    }
}
