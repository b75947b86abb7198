/*
 * Registers the DAL database and the Sqlite connection through the service locator helper. It then
 * calls CommandManager.InvalidateRequerySuggested so WPF re-queries CanExecute on its commands now
 * that a database is registered.
 */
using System.Windows.Input;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers
{
    public class RegisterDatabaseEventHandler : IEventHandler<RegisterDatabaseEvent>
    {
        public void Handle(RegisterDatabaseEvent _event)
        {
            var srlHelper = new ServiceLocatorHelper();

            srlHelper.RegisterDatabase(_event.DatabaseOutput.Database, _event.DatabaseOutput.Net6Database);

            CommandManager.InvalidateRequerySuggested();
        }
    }
}
