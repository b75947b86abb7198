using System;
using System.IO;
using System.Windows;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Threading;
using log4net.Config;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.ViewModels;
using VELMELIN.RTP.WPF.Views;
using Xceed.Wpf.AvalonDock.Layout;

namespace VELMELIN.RTP.WPF
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            XmlConfigurator.Configure();
            DispatcherHelper.Initialize();

            StartupRegistration.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.json"));

            CheckAppIsOpen();

            var mainWindow = new MainWindow();
            MainWindow = mainWindow;
            // New table tabs are put into this group.
            SimpleIoc.Default.Register<LayoutDocumentPaneGroup>(() => mainWindow.layoutDocumentPaneGroup);
            var mainViewModel = SimpleIoc.Default.GetInstance<MainViewModel>();
            mainWindow.DataContext = mainViewModel;
            mainWindow.Show();

            // Nothing can be done before a package is chosen.
            mainViewModel.ChangePackageCommand.Execute(null);
        }

        /// <summary>
        /// Keeps the program to one instance (App.MultipleProcessChecker.cs).
        /// </summary>
        partial void CheckAppIsOpen();
    }
}
