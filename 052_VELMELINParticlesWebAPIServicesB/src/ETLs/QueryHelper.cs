/*
 * Builds a command on the given database with unnamed parameters, one for each value passed.
 */
using System.Data;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs
{
    static class QueryHelper
    {
        public static IDbCommand GetCommand(DAL.Connector.IDatabase targetDatabase, string query, params object[] parameters)
        {
            var command = targetDatabase.CreateCommand();
            command.CommandText = query;

            // Parameters get no names and are added in array order, so they match the query's
            // placeholders only by position.
            for (var i = 0; i < parameters.Length; i++)
            {
                var parameter = command.CreateParameter();
                parameter.Value = parameters[i];
                command.Parameters.Add(parameter);
            }

            return command;
        }
    }
}
