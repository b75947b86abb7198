/*
 * Opens a fresh in-memory SQLite connection and returns whatever the container handler's
 * BindFunctions gives back after binding the rule functions onto it.
 */
using System.Data;
using Microsoft.Data.Sqlite;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers;

namespace VELMELIN.Tests.Validation
{
    public partial class BoundFunctionsTests
    {
        private static partial IDbConnection Open()
        {
            var connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            return new LoadNewContainerEventHandler(null).BindFunctions(connection);
        }
    }
}
