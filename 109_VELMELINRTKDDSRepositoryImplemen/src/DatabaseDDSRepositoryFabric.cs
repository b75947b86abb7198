/*
 * Builds database-backed DDS repositories for a report and fills them from the stored data.
 * GetRepository derives a DDSCode from the report and structure, picks a query builder for the
 * database type and creates the repository. It then loads the repository in three passes: context
 * rows first, which yields a map from database PK_ID to row, then fact values, then per-column
 * currencies. The last two passes find their rows through that map. Only SQLite databases are
 * supported; any other type throws NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.Repository.Fabric;
using VELMELIN.RTK.DDS.Repository.Implementation.Database.Query;
using VELMELIN.RTK.DDS.Repository.Implementation.InMemory;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.DDS.Repository.Implementation.Database
{
    public class DatabaseDDSRepositoryFabric : IDDSRepositoryFabric
    {
        private readonly IDatabase _database;						

        public DatabaseDDSRepositoryFabric(IDatabase database)
        {
            _database = database;									
        }

        public IDDSRepository GetRepository(IReport report, IDDSStructure ddsStructure)
        {
            // The report's module must be an IConcept<FraTaxCode>, or this cast throws
            // InvalidCastException. Its taxonomy code and version, together with the instance ID
            // and table code, form the repository code.
            VELMELIN.RTK.DPM.DTO.Model.IConcept<FraTaxCode> module = (VELMELIN.RTK.DPM.DTO.Model.IConcept<FraTaxCode>)report.Module;
            DDSCode code = new DDSCode(report.InstanceID, ddsStructure.TableCode.Code,
                module.Code.TaxonomyCode, module.Code.TaxonomyVersion);

            IQueryBuilder queryBuilder = GetIQueryBuilder(_database, code, ddsStructure);
            return BuildIDDSRepository(code, _database, queryBuilder, ddsStructure);
        }

        private IDDSRepository BuildIDDSRepository(IDDSRepositoryCode code, IDatabase database, IQueryBuilder queryBuilder, IDDSStructure ddsStructure)
        {
            // Multi-currency columns are the subset of fact columns flagged IsMultiCurrency,
            // passed by name.
            DatabaseDDSRepository repository =
                new DatabaseDDSRepository(code, database, ddsStructure.FactColumns.Select(x => x.ColumnName),
                    ddsStructure.ContextColumns.Select(x => x.ColumnName),
                    ddsStructure.FactColumns.Where(x => x.IsMultiCurrency).Select(x => x.ColumnName), queryBuilder);

            PopulateRepository(repository, database, queryBuilder);
            return repository;
        }

        private void PopulateRepository(IDDSRepository repository, IDatabase database, IQueryBuilder queryBuilder)
        {
            // Context must load first because the fact and currency passes find their target rows
            // only through the PK_ID map it returns.
            IReadOnlyDictionary<int, IDDSRow> rowMapping = PopulateContext(repository, database, queryBuilder);
            PopulateFacts(rowMapping, database, queryBuilder);
            PopulateMultiCurrencies(rowMapping, database, queryBuilder);
        }

        private IReadOnlyDictionary<int, IDDSRow> PopulateContext(IDDSRepository repository, IDatabase database, IQueryBuilder queryBuilder)
        {
            Dictionary<int, IDDSRow> rowMapping = new Dictionary<int, IDDSRow>();

            using (IDbCommand command = queryBuilder.GetContextData())
            {
                IDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    IDDSRow row = repository.CreateNewRow();
                    // Field 0 of each context record is read as the PK_ID and stored as the row's
                    // InternalID, which DatabaseSaver uses to treat the row as already stored
                    // rather than new.
                    int id = reader.GetInt32(0);
                    ((DDSRow)row).InternalID = id;
                    repository.AddRow(row);

                    foreach (string columnName in repository.GetContextColumns())
                        row[columnName] = GetDatabaseValue(reader, columnName);

                    // A PK_ID seen twice makes Dictionary.Add throw ArgumentException.
                    rowMapping.Add(id, row);
                }
            }
            return rowMapping;
        }

        private void PopulateFacts(IReadOnlyDictionary<int, IDDSRow> rows, IDatabase database, IQueryBuilder queryBuilder)
        {
            IEnumerable<IDbCommand> commands = queryBuilder.GetFactData();

            foreach (IDbCommand command in commands)
            {
                using (IDataReader reader = command.ExecuteReader())
                {
                    // Field names from index 1 onward become the row keys, skipping field 0, which
                    // holds PK_ID. For example, a reader with fields PK_ID, A, B yields columns A
                    // and B.
                    IEnumerable<string> columns = Enumerable.Range(1, reader.FieldCount - 1).Select(reader.GetName);

                    while (reader.Read())
                    {
                        int id = reader.GetInt32(0);
                        // A fact record whose PK_ID was not loaded as context throws
                        // KeyNotFoundException.
                        IDDSRow row = rows[id];
                        foreach (string columnName in columns)
                            row[columnName] = GetDatabaseValue(reader, columnName);
                    }
                }
                command.Dispose();
            }
        }

        private void PopulateMultiCurrencies(IReadOnlyDictionary<int, IDDSRow> rowMapping, IDatabase database, IQueryBuilder queryBuilder)
        {
            using (IDbCommand command = queryBuilder.GetMultiCurrencyData())
            {
                // Nothing is read when the builder produced no SQL text or no context rows were
                // loaded.
                if (string.IsNullOrEmpty(command.CommandText) || !rowMapping.Any())
                    return;

                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        int id = reader.GetInt32(0);
                        string column = GetString(reader[1]);
                        // Each record carries PK_ID, column code and a nullable currency ID,
                        // applied to the matching row's column.
                        int? currencyID = reader.IsDBNull(2) ? null : (int?) reader.GetInt32(2);

                        rowMapping[id].SetCurrency(column, currencyID);
                    }
                }
            }
        }

        private object GetDatabaseValue(IDataReader reader, string column)
        {
            // Converts DBNull to null so values written into rows use null rather than DBNull.
            object value = reader[column];
            return value is DBNull ? null : value;
        }

        private IQueryBuilder GetIQueryBuilder(IDatabase database, IDDSRepositoryCode code, IDDSStructure ddsStructure)
        {
            switch (database.DatabaseType)
            {
                case DatabaseType.Sqlite:
                    return new SqliteQueryBuilder(database, code, ddsStructure);
                default:
                    throw new NotImplementedException(
                       $@"Query provider for {database.DatabaseType} is not implemented.");
            }
        }

        /// <summary>
        /// Maps null and DBNull to an empty string, returns strings unchanged and calls ToString on
        /// anything else.
        /// </summary>
        internal static string GetString(object value)
        {
            if (value is DBNull || value == null) return string.Empty;
            else if (value is string) return (string)value;
            else return value.ToString();
        }
    }
}
