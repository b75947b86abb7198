using GalaSoft.MvvmLight.Ioc;
using VELMELIN.RTP.WPF.Components.Licensing.Helpers;
using VELMELIN.RTP.WPF.Components.Validations.Controls.ViewModels;
using VELMELIN.RTP.WPF.Controls.Models;
using VELMELIN.RTP.WPF.Controls.ViewModels;

namespace VELMELIN.RTP.WPF.Helpers
{
    public static partial class StartupRegistration
    {
        static partial void RegisterServices()
        {
            // The licence utility itself is registered once a licence file is chosen in the
            // package selector.
            SimpleIoc.Default.Register(() => new LicenseHelper());
            SimpleIoc.Default.Register<IReportsTableViewModel, ReportsTableViewModel>();
        }
    }
}
