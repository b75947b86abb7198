/*
 * Asks the user to confirm a package change while a database is registered, and aborts the
 * surrounding orchestration unless the answer is Yes. With no database registered it does nothing
 * and the orchestration continues.
 */
using System.Windows.Forms;
using VELMELIN.DAL.Connector;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.Licensing.EventBus.Events;
using VELMELIN.RTP.WPF.Controls.Views;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.Licensing.EventBus.Handlers
{
    public class PackageSelectorCheckForOpenedContainersEventHandler : IEventHandler<PackageSelectorCheckForOpenedContainersEvent>
    {
        public void Handle(PackageSelectorCheckForOpenedContainersEvent _event)
        {
            if (new ServiceLocatorHelper().IsRegistered<IDatabase>())
            {
                var result = new CustomMessageBox(new ServiceLocatorHelper().MessageProvider.GetMessageStructure("PackageSelector_ChangePackage")).Show();
                // Any result other than Yes counts as refusal.
                if (result != DialogResult.Yes)
                {
                    _event.OrchestrationAborter.Abort();
                }
            }
        }
    }
}
