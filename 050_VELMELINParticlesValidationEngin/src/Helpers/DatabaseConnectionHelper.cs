/*
 * Extension methods that build ADO.NET commands on an IDbConnection, run them, and attach named
 * parameters by chaining. ExecuteNonQuery builds its command through CreateCommand and disposes it
 * after it runs, and ExecuteNonQueryDiscardException wraps that call. AddParameters chains three
 * AddParameter calls on one command.
 */
using VELMELIN.Particles.Validation.Engine.Repositories;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace VELMELIN.Particles.Validation.Engine.Helpers
{
    internal static class DatabaseConnectionHelper
    {
        internal static IDbCommand CreateCommand(this IDbConnection connection, string commandText)
        {
            IDbCommand command = connection.CreateCommand();
            command.CommandText = commandText;
            return command;
        }

        internal static void ExecuteNonQuery(this IDbConnection connection, string commandText)
        {
            using (IDbCommand command = connection.CreateCommand(commandText))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Any exception from creating or running the command is caught and dropped, so the caller
        /// cannot tell whether the statement ran.
        /// </summary>
        internal static void ExecuteNonQueryDiscardException(this IDbConnection connection, string commandText)
        {
            try
            {
                connection.ExecuteNonQuery(commandText);
            }
            catch
            {
            }
        }

        internal static IDbCommand AddParameters(this IDbCommand dbCommand, ResultType resultType, int instanceId, string tableCode)
        {
            // The result type is passed as its underlying integer value, not as the enum.
            return dbCommand.AddParameter("@Result", (int)resultType).AddParameter("@InstanceId", instanceId).AddParameter("@TableCode", tableCode);
        }

        internal static IDbCommand AddParameter(this IDbCommand dbCommand, string name, object value)
        {
            var parameter = dbCommand.CreateParameter();
            
            parameter.ParameterName = name;

            parameter.Value = value;

            dbCommand.Parameters.Add(parameter);

            // Returning the same command lets calls chain.
            return dbCommand;
        }
    }
}
