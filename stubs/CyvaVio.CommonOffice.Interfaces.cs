// Stand-in for the host's framework interfaces (CyvaVio.CommonOffice.Interfaces.*), which the host hands in:
// only the members that the program calls.
namespace CyvaVio.CommonOffice.Interfaces
{
    public interface IFrameworkServices
    {
        T GetInstance<T>();
    }

    public interface IEventAggregator { }
}

namespace CyvaVio.CommonOffice.Interfaces.Authentication
{
    public interface IAuthenticationClient { }
    public interface IAAASettings { }
}

namespace CyvaVio.CommonOffice.Interfaces.Jet
{
    public interface IJet { }
    public interface IJetPresentationServiceAgentClient { }
}

namespace CyvaVio.CommonOffice.Interfaces.Navigation
{
    public interface INavigation { }
    public interface IEikonNavigatorService { }
}

namespace CyvaVio.CommonOffice.Interfaces.Platform
{
    public interface IHostEvents { }
    public interface IDirectoriesResolver { }
    public interface IFeatures { }
}

namespace CyvaVio.CommonOffice.Interfaces.Presentation
{
    public interface IMessageBoxService { }
    public interface IPresentationService { }

    public interface IPresentationServiceFactory
    {
        IPresentationService Create();
    }
}

namespace CyvaVio.CommonOffice.Interfaces.UserServices
{
    public interface IAAAUserServices { }
    public interface IOnlineStorage { }
}

namespace CyvaVio.CommonOffice.Interfaces.View
{
    public interface ICentralSettingsView { }

    public interface IContextSensitiveHelp
    {
        void Show(string topic);
    }
}

namespace CyvaVio.CommonOffice.Interfaces.Settings
{
    public interface ISettings { }
    public interface IOptionsService { }
    public interface ICommonConfiguration { }
}

namespace CyvaVio.CommonOffice.Interfaces.Agents
{
    public interface IManagedContainerClient { }
}
