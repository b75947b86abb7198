/*
 * Supplies the Open used by BoundFunctionsTests: an in-memory SQLite database with the validation
 * functions bound through DatabaseHelper, returned as its connection.
 */
using System.Data;
using VELMELIN.DAL.Connector.SQLite;
using VELMELIN.Particles.WebAPI.Services.ValidationService.Helpers;

namespace VELMELIN.Tests.Validation
{
    public partial class BoundFunctionsTests
    {
        private static partial IDbConnection Open()
        {
            var database = new SQLiteDatabase("Data Source=:memory:");
            new DatabaseHelper().BindValidationFunctions(database);
            return database.Connection;
        }
    }
}
