using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using log4net;
using System.IO;
using VELMELIN.RTK.WPF.Messages;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.Settings;
using VELMELIN.RTP.WPF.Components.RecentContainers;
using VELMELIN.RTP.WPF.Components.LoadingWindow.EventBus.Handlers;
using VELMELIN.RTP.WPF.EventHandler;
using VELMELIN.RTP.WPF.ViewModels;

namespace VELMELIN.RTP.WPF.Helpers
{
    /// <summary>
    /// What the program sets up before its first window: the settings, the service locator with the
    /// program-wide services and view models, and the event bus with every event handler on it.
    /// Touches no window, so it runs without one.
    /// </summary>
    public static partial class StartupRegistration
    {
        public static IEventBus Start(string settingsFilePath)
        {
            SettingsProvider.Load(settingsFilePath);

            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            SimpleIoc.Default.Register(() => SettingsProvider.Instance);
            // Created on first use, when messages.en.json is read from the program's folder.
            SimpleIoc.Default.Register(() => new MessageProvider(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "messages.en.json")));
            SimpleIoc.Default.Register(() => new RecentContainerProvider(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "recentcontainers.json")));

            IEventBus eventBus = new EventBusRepository.EventBus.Abstract.EventBus(LogManager.GetLogger(typeof(EventBusRepository.EventBus.Abstract.EventBus)));
            SimpleIoc.Default.Register(() => eventBus);

            SimpleIoc.Default.Register(() => new MainViewModel(eventBus));
            RegisterServices();

            RegisterEventHandlers(eventBus);

            return eventBus;
        }

        /// <summary>
        /// Puts one instance of every event handler of the program on the bus.
        /// </summary>
        public static void RegisterEventHandlers(IEventBus eventBus)
        {
            eventBus.RegisterEventHandler(new LoadingWindowOpenEventHandler(eventBus));
            eventBus.RegisterEventHandler(new LoadingWindowUpdateEventHandler());
            eventBus.RegisterEventHandler(new LoadingWindowCloseEventHandler());
            eventBus.RegisterEventHandler(new UpdateCommandButtonsCanExecuteEventHandler(eventBus));
            eventBus.RegisterEventHandler(new ControlTabFocusRequiredEventHandler());

            RegisterFileDialogsEventHandlers(eventBus);
            RegisterLicensingEventHandlers(eventBus);
            RegisterContainerManagementEventHandlers(eventBus);
            RegisterDatabaseOpeningEventHandlers(eventBus);
            RegisterDatabaseOpeningTabEventHandlers(eventBus);
            RegisterReportManagementEventHandlers(eventBus);
            RegisterReportListEventHandlers(eventBus);
            RegisterImportExportEventHandlers(eventBus);
            RegisterSavingEventHandlers(eventBus);
            RegisterValidationsEventHandlers(eventBus);
            RegisterTableEventHandlers(eventBus);
        }

        // Each of these is written in StartupRegistration.<Part>.cs beside the handlers it registers.
        static partial void RegisterServices();

        static partial void RegisterFileDialogsEventHandlers(IEventBus eventBus);

        static partial void RegisterLicensingEventHandlers(IEventBus eventBus);

        static partial void RegisterContainerManagementEventHandlers(IEventBus eventBus);

        static partial void RegisterDatabaseOpeningEventHandlers(IEventBus eventBus);

        static partial void RegisterDatabaseOpeningTabEventHandlers(IEventBus eventBus);

        static partial void RegisterReportManagementEventHandlers(IEventBus eventBus);

        static partial void RegisterReportListEventHandlers(IEventBus eventBus);

        static partial void RegisterImportExportEventHandlers(IEventBus eventBus);

        static partial void RegisterSavingEventHandlers(IEventBus eventBus);

        static partial void RegisterValidationsEventHandlers(IEventBus eventBus);

        static partial void RegisterTableEventHandlers(IEventBus eventBus);
    }
}
