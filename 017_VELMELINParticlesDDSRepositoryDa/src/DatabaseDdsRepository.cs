/*
 * Mirrors one report instance's DDS data between database tables and the in-memory repository it
 * extends. The constructor resolves every context and fact column to a table and column name once,
 * then loads the rows. Context rows are read for the report's instance, and fact values are joined
 * to them by PK_ID, one fact table at a time. Currency codes for multi-currency columns come from
 * T__FactProperty. CommitChanges writes new, changed and deleted rows back inside one database
 * transaction, in that order, and only then commits the in-memory state.
 */
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ReportRepository;
using Microsoft.Extensions.Logging;
using SqlKata.Execution;

namespace VELMELIN.Particles.DDS.Repository.Database
{
    public sealed class DatabaseDdsRepository : MemoryDdsRepository
    {
        private readonly IReport _report;
        private readonly QueryFactory _queryFactory;
        private readonly string _contextTableName;
        /// <summary>
        /// Maps each context column to its column in the single context table.
        /// </summary>
        private readonly IReadOnlyDictionary<IDdsContextColumn, DatabaseTableColumn> _databaseContextMapping;
        /// <summary>
        /// Fact columns grouped by table name. For example, two columns stored in one table and one
        /// in another give two entries, so each table is read or written with one query per row or
        /// chunk.
        /// </summary>
        private readonly IReadOnlyDictionary<string, IReadOnlyDictionary<IDdsFactColumn, DatabaseTableColumn>> _databaseFactMapping;
        /// <summary>
        /// Subset of fact columns whose cell is multi-currency; their currency codes live in
        /// T__FactProperty, keyed by PK_ID, table and column.
        /// </summary>
        private readonly IReadOnlyDictionary<IDdsFactColumn, DatabaseTableColumn> _multiCurrencyColumns;
        private readonly IDataConverter _dataConverter;
        private readonly ILogger _logger;
        public DatabaseDdsRepository(
            IDdsStructure ddsStructure,
            IReport report,
            QueryFactory queryFactory,
            IDatabaseNamesHelper databaseNamesHelper,
            IDataConverter dataConverter,
            ILogger logger)
            : base(ddsStructure, logger)
        {
            _logger = logger;
            _report = report;
            _queryFactory = queryFactory;
            _dataConverter = dataConverter;
            _contextTableName = databaseNamesHelper.GetContextTableName(ddsStructure);
            _databaseContextMapping = ddsStructure.ContextColumns.ToDictionary(x => x, x => databaseNamesHelper.GetDatabaseTableColumn(ddsStructure, x));
            _databaseFactMapping = ddsStructure
                .FactColumns
                .ToDictionary(
                    x => x,
                    x => databaseNamesHelper.GetDatabaseTableColumn(ddsStructure, x))
                .GroupBy(x => x.Value.Table, x => x)
                .ToDictionary(x => x.Key, x => (IReadOnlyDictionary<IDdsFactColumn, DatabaseTableColumn>)x.ToDictionary(y => y.Key, y => y.Value));
            _multiCurrencyColumns = ddsStructure
                .FactColumns
                .Where(x => x.Cell.IsMultiCurrency)
                .ToDictionary(x => x, x => databaseNamesHelper.GetDatabaseTableColumn(ddsStructure, x));
            // Runs last because it reads every mapping assigned above.
            FetchData();
        }

        /// <summary>
        /// Fetches data from the database and adds them to the memory structure.
        /// </summary>
        private void FetchData()
        {
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug("Fetching data from the database.");
            }

            // Keyed by the context table's PK_ID, which the fact tables and T__FactProperty share,
            // so their rows can be attached to the right in-memory row.
            Dictionary<long, DatabaseDdsRepositoryRow> rowsById = [];

            var contextRows = _queryFactory
                .Query(_contextTableName)
                .Where("INSTANCE", _report.InstanceId)
                .Get();

            foreach (IDictionary<string, object> contextRow in contextRows.Cast<IDictionary<string, object>>())
            {
                // The cast relies on new rows being built by BuildDdsRepositoryRow below. A
                // duplicate PK_ID in the context table would make the Add throw.
                DatabaseDdsRepositoryRow row = (DatabaseDdsRepositoryRow)CreateNewRow();
                row.Id = Convert.ToInt64(contextRow["PK_ID"]);
                rowsById.Add(row.Id, row);

                foreach (var column in DdsStructure.ContextColumns)
                {
                    row[column] = _dataConverter.GetApplicationValue(column, contextRow[_databaseContextMapping[column].Column]);
                }
            }

            foreach (var grouping in _databaseFactMapping)
            {
                // Ids are sent in IN lists of at most 500, so 1,200 loaded rows give queries for
                // 500, 500 and 200 ids. With no context rows, no fact query runs.
                foreach (var idsChunk in rowsById.Keys.Chunk(500))
                {
                    var query = _queryFactory
                        .Query(grouping.Key)
                        .WhereIn("PK_ID", idsChunk);
                    var factRows = query.Get();
                    foreach (var factRow in factRows.Cast<IDictionary<string, object>>())
                    {
                        // The lookup cannot miss, because the query is limited to ids from this
                        // chunk.
                        DatabaseDdsRepositoryRow row = rowsById[Convert.ToInt64(factRow["PK_ID"])];
                        foreach (var column in grouping.Value)
                        {
                            row[column.Key] = _dataConverter.GetApplicationValue(column.Key, factRow[column.Value.Column]);
                        }
                    }
                }
            }

            // Multi currencies
            if (_multiCurrencyColumns.Any())
            {
                // Turns the ColumnCode cell into a string, mapping null to an empty string so the
                // comparison below does not fail on it.
                static string GetColumnCode(IDictionary<string, object> currencyRow)
                {
                    object value = currencyRow["ColumnCode"];
                    return value is string valueString
                            ? valueString
                            : value is null
                                ? string.Empty
                                : value.ToString() ?? string.Empty;
                }

                foreach (var idsChunk in rowsById.Keys.Chunk(500))
                {
                    var query = _queryFactory
                        .Query("T__FactProperty")
                        .Select("PK_ID", "TableCode", "ColumnCode", "Currency")
                        .WhereIn("PK_ID", idsChunk)
                        .WhereIn("TableCode", _databaseFactMapping.Keys);
                    var currencyRows = query.Get();
                    foreach (var currencyRow in currencyRows.Cast<IDictionary<string, object>>())
                    {
                        // The match uses the table and the column name. Rows that match no
                        // multi-currency column are skipped.
                        var dataKvp = _multiCurrencyColumns.FirstOrDefault(x => x.Value.Table.Equals(currencyRow["TableCode"]?.ToString()) && x.Value.Column.Equals(GetColumnCode(currencyRow)));
                        // FirstOrDefault on a dictionary yields a default pair with a null Key
                        // when nothing matches.
                        if (dataKvp.Key is null)
                        {
                            continue;
                        }
                        DatabaseDdsRepositoryRow row = rowsById[Convert.ToInt64(currencyRow["PK_ID"])];
                        // A null Currency cell is passed on as null rather than converted.
                        row.SetCurrency(dataKvp.Key, _dataConverter.GetCurrencyMember(currencyRow["Currency"] is not null ? Convert.ToInt64(currencyRow["Currency"]) : null));
                    }
                }
            }
            // Calls the base commit, not the override below, so freshly loaded rows are settled in
            // memory without being written back to the database.
            base.CommitChanges();
        }

        protected override IDdsRepositoryRow BuildDdsRepositoryRow()
        {
            // Makes every row created through the base class a DatabaseDdsRepositoryRow, the type
            // that FetchData and CommitChanges cast to.
            return new DatabaseDdsRepositoryRow(DdsStructure.Columns, _logger, this);
        }

        public override void CommitChanges()
        {
            using var transaction = _queryFactory.Connection.BeginTransaction();
            IEnumerable<DatabaseDdsRepositoryRow> rowsForUpdate = [];

            try
            {
                // Dirty rows whose Id is still long.MinValue were never stored and need an insert;
                // dirty rows with a real Id need an update.
                IEnumerable<DatabaseDdsRepositoryRow> dirtyRowsWithoutId = Rows.OfType<DatabaseDdsRepositoryRow>().Where(x => x.IsDirty && x.Id == long.MinValue);
                IEnumerable<DatabaseDdsRepositoryRow> dirtyRowsWithId = Rows.OfType<DatabaseDdsRepositoryRow>().Where(x => x.IsDirty && x.Id > long.MinValue);
                // Deleted rows come from AllRows, and only those with a stored Id have anything to
                // remove.
                IEnumerable<DatabaseDdsRepositoryRow> deletedRows = AllRows.OfType<DatabaseDdsRepositoryRow>().Where(x => x.IsDeleted && x.Id > long.MinValue);
                rowsForUpdate = dirtyRowsWithoutId.Concat(dirtyRowsWithId);

                // Insert, update and delete share one transaction, so either all of their writes
                // reach the database or none does.
                Insert(dirtyRowsWithoutId, transaction);
                Update(dirtyRowsWithId, transaction);
                Delete(deletedRows, transaction);

                transaction.Commit();

                // The in-memory commit happens only after the database commit has succeeded.
                base.CommitChanges();
            }
            catch
            {
                // After the database writes are undone, each row in rowsForUpdate pops its most
                // recent Id and is flagged dirty again before the exception is rethrown.
                transaction.Rollback();
                foreach (var row in rowsForUpdate)
                {
                    row.RollbackIdChange();
                    row.IsDirty = true;
                }
                throw;
            }
        }

        private void Insert(IEnumerable<DatabaseDdsRepositoryRow> rowsForInsert, System.Data.IDbTransaction transaction)
        {
            if (rowsForInsert.Any())
            {
                // This must be done separately because of the construction of this database structure
                foreach (DatabaseDdsRepositoryRow row in rowsForInsert)
                {
                    if (_logger.IsEnabled(LogLevel.Debug))
                    {
                        _logger.LogDebug("Inserting {row} into the database.", row);
                    }

                    // Capacity is one more than the number of context columns, to hold the
                    // INSTANCE key that ties the new row to this report.
                    Dictionary<string, object> context = new(DdsStructure.ContextColumns.Count() + 1)
                    {
                        { "INSTANCE", _report.InstanceId },
                    };
                    foreach (var column in DdsStructure.ContextColumns)
                    {
                        context.Add(_databaseContextMapping[column].Column, _dataConverter.GetDatabaseValue(row[column])!);
                    }
                    // Setting Id pushes the generated key onto the row's id stack so a rollback
                    // can pop it again; the fact inserts below reuse it as PK_ID.
                    row.Id = _queryFactory
                        .Query(_contextTableName)
                        .InsertGetId<long>(context, transaction);

                    foreach (var dataGroup in _databaseFactMapping)
                    {
                        // Each fact table gets one row holding PK_ID plus that table's columns.
                        Dictionary<string, object> data = new(dataGroup.Value.Count() + 1)
                        {
                            { "PK_ID", row.Id }
                        };
                        foreach (var column in dataGroup.Value)
                        {
                            data.Add(column.Value.Column, _dataConverter.GetDatabaseValue(row[column.Key])!);
                        }
                        _queryFactory
                            .Query(dataGroup.Key)
                            .Insert(data, transaction);
                    }

                    // Multi currencies
                    if (_multiCurrencyColumns.Any())
                    {
                        // Builds one T__FactProperty row per multi-currency column, holding the
                        // row id, table, column and converted currency, and sends them all in one
                        // multi-row insert.
                        IEnumerable<object[]> currencyRows = _multiCurrencyColumns
                            .Keys
                            .Select(x => new object[] { row.Id, _multiCurrencyColumns[x].Table, _multiCurrencyColumns[x].Column, _dataConverter.GetDatabaseValue(row.GetCurrency(x))! });
                        _queryFactory
                            .Query("T__FactProperty")
                            .Insert(["PK_ID", "TableCode", "ColumnCode", "Currency"], currencyRows, transaction);
                    }
                }
            }
        }

        private void Update(IEnumerable<DatabaseDdsRepositoryRow> rowsForUpdate, System.Data.IDbTransaction transaction)
        {
            foreach (DatabaseDdsRepositoryRow row in rowsForUpdate)
            {
                if (_logger.IsEnabled(LogLevel.Debug))
                {
                    _logger.LogDebug("Updating {row} in the database.", row);
                }

                // Skipped when there are no context columns, so no update without values is
                // issued.
                if (_databaseContextMapping.Any())
                {
                    Dictionary<string, object> content = new(_databaseContextMapping.Count());
                    foreach (var d in _databaseContextMapping)
                    {
                        content.Add(d.Value.Column, _dataConverter.GetDatabaseValue(row[d.Key])!);
                    }
                    _queryFactory
                        .Query(_contextTableName)
                        .Where("PK_ID", row.Id)
                        .Update(content, transaction);
                }
                // Each fact table is updated with all of its mapped columns, whether or not they
                // changed.
                foreach (var grouping in _databaseFactMapping)
                {
                    Dictionary<string, object> values = new(grouping.Value.Count());
                    foreach (var valueGroup in grouping.Value)
                    {
                        values.Add(valueGroup.Value.Column, _dataConverter.GetDatabaseValue(row[valueGroup.Key])!);
                    }
                    _queryFactory
                        .Query(grouping.Key)
                        .Where("PK_ID", row.Id)
                        .Update(values, transaction);
                }
                // Currency entries are matched by PK_ID, table and column and are only updated;
                // this loop inserts none.
                foreach (var dataKvp in _multiCurrencyColumns)
                {
                    _queryFactory
                        .Query("T__FactProperty")
                        .Where("PK_ID", row.Id)
                        .Where("TableCode", dataKvp.Value.Table)
                        .Where("ColumnCode", dataKvp.Value.Column)
                        .Update(
                            new KeyValuePair<string, object>[] { new("Currency", _dataConverter.GetDatabaseValue(row.GetCurrency(dataKvp.Key))!) },
                            transaction);
                }
            }
        }

        /// <summary>
        /// Rows that are not DatabaseDdsRepositoryRow, or that have no stored Id, are skipped. Fact
        /// tables are cleared before the context row, and T__FactProperty is cleared only for the
        /// mapped fact tables.
        /// </summary>
        public void Delete(IEnumerable<IDdsRepositoryRow> rowsForDelete, System.Data.IDbTransaction transaction)
        {
            foreach (IDdsRepositoryRow row in rowsForDelete)
            {
                if (row is DatabaseDdsRepositoryRow ddsRepositoryRow && ddsRepositoryRow.Id > long.MinValue)
                {
                    if (_logger.IsEnabled(LogLevel.Debug))
                    {
                        _logger.LogDebug("Deleting {row} from the database.", row);
                    }

                    foreach (var grouping in _databaseFactMapping)
                    {
                        _queryFactory
                            .Query(grouping.Key)
                            .Where("PK_ID", ddsRepositoryRow.Id)
                            .Delete(transaction);
                    }
                    _queryFactory
                        .Query(_contextTableName)
                        .Where("PK_ID", ddsRepositoryRow.Id)
                        .Delete(transaction);
                    _queryFactory
                        .Query("T__FactProperty")
                        .Where("PK_ID", ddsRepositoryRow.Id)
                        .WhereIn("TableCode", _databaseFactMapping.Keys)
                        .Delete(transaction);
                }
            }
        }
    }
}
