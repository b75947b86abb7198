/*
 * Builds the read commands that load one instance's stored data. These are the context rows
 * filtered by INSTANCE, one command per fact table joined to the context table on PK_ID, and a
 * single UNION query over T__FactProperty for currencies. Each command binds the repository's
 * InstanceID as its only parameter.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.Structure.Model;

namespace VELMELIN.RTK.DDS.Repository.Implementation.Database.Query
{
    internal sealed class GetDataQueryBuilder
    {
        #region Fields
        private readonly IDatabase _database;
        private readonly IDDSRepositoryCode _code;
        private readonly IDDSStructure _ddsStructure;
        /// <summary>
        /// Groups fact columns by fact table name; each key yields one fact query.
        /// </summary>
        private readonly ILookup<string, IDDSFactColumn> _tableToColumnMapping;
        #endregion

        #region Constructor
        public GetDataQueryBuilder(IDatabase database, IDDSRepositoryCode code, IDDSStructure ddsStructure,
            ILookup<string, IDDSFactColumn> tableToColumnMapping)
        {
            _database = database;
            _code = code;
            _ddsStructure = ddsStructure;
            _tableToColumnMapping = tableToColumnMapping;
        }
        #endregion

        public IDbCommand GetContextData()
        {
            IDbCommand command = _database.CreateCommand();
            // Parameter p1 limits the context rows to the repository's instance.
            command.CommandText = @"SELECT * FROM [" + _ddsStructure.ContextTableName + "] WHERE INSTANCE = @p1;";

            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = "p1";
            parameter.Value = _code.InstanceID;
            command.Parameters.Add(parameter);

            return command;
        }

        public IEnumerable<IDbCommand> GetFactData()
        {
            List<IDbCommand> commands = new List<IDbCommand>();
            // Parameter names keep counting across commands. With three fact tables they are p1,
            // p2 and p3, and each command holds only its own one.
            int parameterCount = 1;

            foreach (IGrouping<string, IDDSFactColumn> mapping in _tableToColumnMapping)
            {
                IDbCommand command = _database.CreateCommand();
                // F.* returns PK_ID first, which the loader relies on when it reads field 0 as the
                // ID.
                command.CommandText =
                    $@"SELECT F.* FROM [{mapping.Key}] F JOIN [{_ddsStructure.ContextTableName}] C ON F.PK_ID = C.PK_ID WHERE C.INSTANCE = @p{parameterCount};";

                IDbDataParameter instanceParameter = command.CreateParameter();
                instanceParameter.ParameterName = $@"p{parameterCount}";
                instanceParameter.Value = _code.InstanceID;
                command.Parameters.Add(instanceParameter);

                parameterCount++;
                commands.Add(command);
            }

            return commands;
        }

        public IDbCommand GetCurrencyData()
        {
            // Builds one SELECT per distinct fact table, each limited to that table's code. With
            // no fact columns the joined text is empty.
            var queries = _ddsStructure.FactColumns.Select(x=>x.FactTableName).Distinct()
                .Select(x =>
                    $@"SELECT fp.PK_ID, fp.ColumnCode, fp.Currency FROM T__FactProperty fp JOIN {_ddsStructure.ContextTableName} c ON fp.PK_ID = c.PK_ID WHERE c.INSTANCE = @instance AND fp.TableCode = '{x}'");

            IDbCommand command = _database.CreateCommand();
            IDbDataParameter instanceParameter = command.CreateParameter();
            instanceParameter.ParameterName = "instance";
            instanceParameter.Value = _code.InstanceID;
            command.Parameters.Add(instanceParameter);
            // UNION also drops exact duplicate records across the parts.
            command.CommandText = string.Join(" UNION ", queries);

            return command;
        }
    }
}
