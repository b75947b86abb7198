/*
 * Resolves fact units from per-record currencies stored in the database and falls back to another
 * ICurrencyResolver. The constructor reads vwSolvencyMultiCurrency once and builds a three-level
 * lookup from table name to column name to record id to currency QName, translating currency ids
 * through the currency members' DatabaseID external codes. ResolveCurrency maps the fact column to
 * its database table and column and uses a cached currency only when the row is a database row
 * whose id is present. Every other case goes to the wrapped resolver.
 */
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Repository.Database;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ReportRepository;
using SqlKata.Execution;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers
{
    public sealed class SolvencyCurrencyResolver : ICurrencyResolver
    {
        /// <summary>
        /// Keyed by table name, then column name, then PK_ID; filled only in the constructor and
        /// only read afterwards.
        /// </summary>
        private readonly IReadOnlyDictionary<string, IReadOnlyDictionary<string, IReadOnlyDictionary<long, QName>>> _solvencyCurrencyCache; 
        private readonly ICurrencyResolver _currencyResolver;
        private readonly IDatabaseNamesHelper _databaseNamesHelper;

        public SolvencyCurrencyResolver(ICurrencyResolver currencyResolver, IDatabaseNamesHelper databaseNameHelper, ICurrencyMemberRepository currencyMemberRepository, QueryFactory queryFactory)
        {
            _currencyResolver = currencyResolver;
            _databaseNamesHelper = databaseNameHelper;

            try
            {
                // Maps each member's DatabaseID external code, as a 64-bit integer, to its ISO
                // code QName; a repeated id makes ToDictionary throw inside this try.
                var currencies = currencyMemberRepository.GetAll().ToDictionary(x => Convert.ToInt64(x.ExternalCodes["DatabaseID"]),
                    x => x.ISOCurrencyCode);
                // Only rows with a non-null Currency are read, and each result row is then used as
                // a column-name dictionary.
                var results = queryFactory.Query("vwSolvencyMultiCurrency")
                    .Select("Datapoint_table", "Datapoint_column", "PK_ID", "Currency")
                    .WhereNotNull("Currency").Get().Cast<IDictionary<string, object>>();

                var cache = new Dictionary<string, IReadOnlyDictionary<string, IReadOnlyDictionary<long, QName>>>();

                foreach (var row in results)
                {
                    // A null or non-string table or column name throws, and the catch below then
                    // leaves the whole cache empty.
                    var table = row["Datapoint_table"] as string ?? throw new InvalidOperationException();
                    var column = row["Datapoint_column"] as string ?? throw new InvalidOperationException();
                    // PK_ID and Currency are converted to 64-bit integers whatever integer type
                    // the database returns.
                    var id = Convert.ToInt64(row["PK_ID"]);
                    var currency = Convert.ToInt64(row["Currency"]);

                    if (!cache.ContainsKey(table))
                        cache.Add(table, new Dictionary<string, IReadOnlyDictionary<long, QName>>());
                    // Inner maps are created as mutable dictionaries and cast back here so they
                    // can be filled while stored under read-only interfaces.
                    var tableCache = cache[table] as Dictionary<string, IReadOnlyDictionary<long, QName>>;
                    if (tableCache != null)
                    {
                        if (!tableCache.ContainsKey(column))
                            tableCache.Add(column, new Dictionary<long, QName>());
                        var columnCache = tableCache[column] as Dictionary<long, QName>;
                        // A repeated (table, column, PK_ID) triple keeps its first currency, and a
                        // row with an unknown currency id is skipped.
                        if (columnCache != null && currencies.TryGetValue(currency, out var currencyName))
                            columnCache.TryAdd(id, currencyName);
                    }
                }

                _solvencyCurrencyCache = cache;
            }
            catch (Exception)
            {
                // Any failure while loading, such as a failed query or a repeated DatabaseID,
                // leaves an empty cache, so every call then falls through to the wrapped resolver.
                _solvencyCurrencyCache = new Dictionary<string, IReadOnlyDictionary<string, IReadOnlyDictionary<long, QName>>>(0);
            }
        }
        public QName ResolveCurrency(IDdsRepositoryRow row, IDdsFactColumn factColumn, IReport report)
        {
            // Translates the DDS structure and fact column into the database table and column
            // names used as the first two keys.
            var column = _databaseNamesHelper.GetDatabaseTableColumn(factColumn.DdsStructure, factColumn);
            // Only a DatabaseDdsRepositoryRow carries an id; for any other row type the id is null
            // and the cache is skipped.
            var id = (row as DatabaseDdsRepositoryRow)?.Id;
            if (_solvencyCurrencyCache.ContainsKey(column.Table) &&
                _solvencyCurrencyCache[column.Table].ContainsKey(column.Column) &&
                id != null && _solvencyCurrencyCache[column.Table][column.Column].ContainsKey((long) id))
                return _solvencyCurrencyCache[column.Table][column.Column][(long)id];
            return _currencyResolver.ResolveCurrency(row, factColumn, report);
        }
    }
}
