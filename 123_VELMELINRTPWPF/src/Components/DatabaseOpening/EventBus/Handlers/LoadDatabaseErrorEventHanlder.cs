/*
 * Disposes the event's database whenever it is not the instance registered in the service locator.
 * A database that is registered is left open.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers
{
    public class LoadDatabaseErrorEventHanlder : IEventHandler<LoadDatabaseErrorEvent>
    {
        public void Handle(LoadDatabaseErrorEvent _event)
        {
            var serviceLocatorHelper = new ServiceLocatorHelper();

            if (_event.DatabaseInput.Database != null)
            {
                // Example cases: a null database does nothing; a registered instance that is the
                // same one is kept; a different registered instance, or nothing registered at all,
                // leads to disposal.
                if (serviceLocatorHelper.IsRegistered<IDatabase>())
                {
                    // Both sides are interface references, so != compares object identity.
                    if (serviceLocatorHelper.GetInstance<IDatabase>() != _event.DatabaseInput.Database)
                    {
                        _event.DatabaseInput.Database.Dispose();
                        return;
                    }
                }
                else
                {
                    CloseDatabase(_event.DatabaseInput.Database);
                }
            }
        }

        private void CloseDatabase(IDatabase database)
        {
            database.Dispose();
        }
    }
}
