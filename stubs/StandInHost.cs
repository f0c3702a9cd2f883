// Plain stand-in for the host (Excel with its Office framework): serves itself for every framework service.
// Its help writes the topic it is asked to show to standard output and keeps the last one.
using System;
using CyvaVio.CommonOffice.Interfaces;
using CyvaVio.CommonOffice.Interfaces.Agents;
using CyvaVio.CommonOffice.Interfaces.Authentication;
using CyvaVio.CommonOffice.Interfaces.Jet;
using CyvaVio.CommonOffice.Interfaces.Navigation;
using CyvaVio.CommonOffice.Interfaces.Platform;
using CyvaVio.CommonOffice.Interfaces.Presentation;
using CyvaVio.CommonOffice.Interfaces.Settings;
using CyvaVio.CommonOffice.Interfaces.UserServices;
using CyvaVio.CommonOffice.Interfaces.View;

namespace Stubs
{
    public class StandInHost : IFrameworkServices, IEventAggregator, IAuthenticationClient, IAAASettings, IJet,
        IJetPresentationServiceAgentClient, INavigation, IEikonNavigatorService, IHostEvents, IDirectoriesResolver,
        IFeatures, IMessageBoxService, IPresentationService, IPresentationServiceFactory, IAAAUserServices,
        IOnlineStorage, ICentralSettingsView, IContextSensitiveHelp, ISettings, IOptionsService,
        ICommonConfiguration, IManagedContainerClient
    {
        public string LastTopic { get; private set; }

        public T GetInstance<T>()
        {
            return (T)(object)this;
        }

        public IPresentationService Create()
        {
            return this;
        }

        public void Show(string topic)
        {
            LastTopic = topic;
            Console.WriteLine("Help: " + topic);
        }
    }
}
