/*
 * Loads the order number of each table group attached to a module and caches the finished mapping
 * per module ID. GetMappedObject checks the cache first. On a miss, GetTableGroupIdOrder runs SQL
 * that SqlKata compiles once, lazily, and reuses for every module; the module filter in that SQL
 * is a QueryParameter binding that GetCommand replaces with the requested module ID each time.
 * MapTableGroups then turns each table group ID into an ITableGroup through the module-based table
 * group extractor and stores the result in the cache. The shared IDbConnection is neither opened
 * nor closed here.
 */
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Model.Reporting.Tables;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;
using System.Collections.Concurrent;
using System.Data;

using static VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers.ColumnNames;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting.TableGroups
{
    public class ModuleTableGroupOrdersExtractor : IModuleTableGroupOrdersExtractor
    {
        private const string MODULE_BUSINESS_TEMPLATE_TABLE = "mModuleBusinessTemplate";

        private const string TEMPLATE_OR_TABLE_TABLE = "mTemplateOrTable";

        /// <summary>
        /// Value of the template-or-table type column that marks a row as a table group; the query
        /// drops rows of any other type.
        /// </summary>
        private const string TABLE_GROUP_TYPE = "TableGroup";

        private readonly Compiler _compiler;

        private readonly IDbConnection _dbConnection;

        private readonly ILogger _logger;

        private readonly IDataReaderHelper _dataReaderHelper;

        private readonly IModuleBasedTableGroupExtractor _moduleBasedTableGroupExtractor;

        /// <summary>
        /// Finished results keyed by module ID. If two callers miss at the same time, both query
        /// the database, and GetOrAdd keeps whichever dictionary is stored first.
        /// </summary>
        private readonly ConcurrentDictionary<int, IReadOnlyDictionary<ITableGroup, int>> _objectCache;

        /// <summary>
        /// SQL and bindings compiled on first use and shared by all modules; the module filter
        /// binding is a QueryParameter, not a module ID.
        /// </summary>
        private readonly Lazy<SqlResult> _compiledQuery;

        public ModuleTableGroupOrdersExtractor(
            Compiler compiler,
            IDbConnection dbConnection,
            ILogger<ModuleTableGroupOrdersExtractor> logger,
            IDataReaderHelper dataReaderHelper,
            IModuleBasedTableGroupExtractor moduleBasedTableGroupExtractor)
        {
            _compiler = compiler;
            _dbConnection = dbConnection;
            _logger = logger;
            _dataReaderHelper = dataReaderHelper;
            _moduleBasedTableGroupExtractor = moduleBasedTableGroupExtractor;
            _objectCache = new ConcurrentDictionary<int, IReadOnlyDictionary<ITableGroup, int>>();
            // Module ID 0 is wrapped in a QueryParameter keyed by the qualified module column, so
            // the compiled binding carries that key; GetCommand looks the key up at execution time
            // and binds the requested module's ID in place of this 0.
            _compiledQuery = new Lazy<SqlResult>(() => _compiler.Compile(GetQuery().Where(WrapQueryParameters(GetQueryParameters(0)))));
        }

        /// <summary>
        /// Extracts the order of each <see cref="ITableGroup"/> for a given module from the database.
        /// </summary>
        public IReadOnlyDictionary<ITableGroup, int> GetMappedObject(int moduleId)
        {
            // A cache hit returns the same dictionary instance every later caller for that module
            // receives.
            if (_objectCache.TryGetValue(moduleId, out IReadOnlyDictionary<ITableGroup, int>? cachedObject))
            {
                if (_logger.IsEnabled(LogLevel.Debug))
                {
                    _logger.LogDebug("Object of type {type} with module ID {id} has already been mapped - returning from cache.", typeof(IReadOnlyDictionary<ITableGroup, int>), moduleId);
                }

                return cachedObject;
            }

            // A miss takes two steps: first read the ID-to-order pairs, then resolve the IDs to
            // table group objects.
            IDictionary<int, int> tableGroupIdOrders = GetTableGroupIdOrder(moduleId);

            return MapTableGroups(tableGroupIdOrders, moduleId);
        }

        private IDictionary<int, int> GetTableGroupIdOrder(int moduleId)
        {
            var tableGroupIdOrders = new Dictionary<int, int>();

            // Each call builds a new command over the shared compiled SQL with this module's
            // values. Both the command and the reader are disposed when the block ends.
            using (IDbCommand cmd = GetCommand(_compiledQuery.Value, _dbConnection, GetQueryParameters(moduleId)))
            using (IDataReader rdr = cmd.ExecuteReader())
            {
                if (_logger.IsEnabled(LogLevel.Debug))
                {
                    _logger.LogDebug("Mapping object of type {type} with module ID {id} from database.", typeof(IDictionary<int, int>), moduleId);
                }

                while (rdr.Read())
                {
                    var tableGroupId = _dataReaderHelper.GetInt32(rdr, TemplateOrTable.ID);
                    var order = _dataReaderHelper.GetInt32(rdr, ModuleBusinessTemplate.ORDER);
                    // Add throws ArgumentException when a module has two rows for the same table
                    // group ID. The exception leaves the method, and nothing is cached for that
                    // module.
                    tableGroupIdOrders.Add(tableGroupId, order);
                }
            }

            return tableGroupIdOrders;
        }

        private IReadOnlyDictionary<ITableGroup, int> MapTableGroups(IDictionary<int, int> tableGroupIdOrders, int moduleId)
        {
            var tableGroupOrders = new Dictionary<ITableGroup, int>();

            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug("Conversion for module table group order from IDs into object of type {type} started.", typeof(IReadOnlyDictionary<ITableGroup, int>));
            }

            foreach (var tableGroupIdOrder in tableGroupIdOrders)
            {
                ITableGroup tableGroup = _moduleBasedTableGroupExtractor.GetMappedObject(tableGroupIdOrder.Key);
                // If two IDs resolve to ITableGroup objects that compare equal, the first order is
                // kept and the second is only logged.
                if (!tableGroupOrders.TryAdd(tableGroup, tableGroupIdOrder.Value))
                {
                    if (_logger.IsEnabled(LogLevel.Error))
                    {
                        _logger.LogError("Object of type {type} in module ID {moduleId} already contains mapped order for table group ID {tableGroupId}.", typeof(IReadOnlyDictionary<ITableGroup, int>), moduleId, tableGroupIdOrder.Key);
                    }
                }
            }

            // A module with no table groups caches an empty dictionary. If another call cached
            // first, its instance is returned instead of this one.
            return _objectCache.GetOrAdd(moduleId, tableGroupOrders);
        }

        private IDbCommand GetCommand(SqlResult sqlResult, IDbConnection dbConnection, IReadOnlyDictionary<string, object> queryParameters)
        {
            // Unwraps any IQueryParameter values so the lookup below sees raw values, e.g. 42
            // under "mModuleBusinessTemplate.ModuleID".
            queryParameters = queryParameters.ToDictionary(x => x.Key, x => x.Value is IQueryParameter queryParameter ? queryParameter.Value : x.Value);

            IDbCommand command = dbConnection.CreateCommand();
            command.CommandText = sqlResult.Sql;
            // An IQueryParameter binding takes its value from queryParameters by key, and a
            // missing key throws KeyNotFoundException. Any other binding, such as the "TableGroup"
            // filter, is passed on as compiled.
            foreach (var binding in sqlResult.NamedBindings)
            {
                IDbDataParameter parameter = command.CreateParameter();
                parameter.ParameterName = binding.Key;
                if (binding.Value is IQueryParameter queryParameter)
                {
                    parameter.Value = queryParameters[queryParameter.Key];
                }
                else
                {
                    parameter.Value = binding.Value;
                }
                command.Parameters.Add(parameter);
            }

            return command;
        }

        /// <summary>
        /// Inner join keeps only module rows whose business template is a table group; the module
        /// filter is added separately in the constructor.
        /// </summary>
        private Query GetQuery()
        {
            return new Query()
                .From(MODULE_BUSINESS_TEMPLATE_TABLE)
                .Join(TEMPLATE_OR_TABLE_TABLE, $"{TEMPLATE_OR_TABLE_TABLE}.{TemplateOrTable.ID}", $"{MODULE_BUSINESS_TEMPLATE_TABLE}.{ModuleBusinessTemplate.BUSINESS_TEMPLATE_ID}", "=", "inner join")
                .Where($"{TEMPLATE_OR_TABLE_TABLE}.{TemplateOrTable.TYPE}", TABLE_GROUP_TYPE)
                .Select($"{TEMPLATE_OR_TABLE_TABLE}.{TemplateOrTable.ID}")
                .Select($"{MODULE_BUSINESS_TEMPLATE_TABLE}.{ModuleBusinessTemplate.ORDER}");
        }

        /// <summary>
        /// The key is the table-qualified column name. WrapQueryParameters uses it as the Where
        /// column, and GetCommand uses it to find the value, so both sides rely on this one method
        /// for the key.
        /// </summary>
        private IReadOnlyDictionary<string, object> GetQueryParameters(int moduleId) =>
            new Dictionary<string, object>()
            {
                { $"{MODULE_BUSINESS_TEMPLATE_TABLE}.{ModuleBusinessTemplate.MODULE_ID}", moduleId }
            };

        private IReadOnlyDictionary<string, object> WrapQueryParameters(IReadOnlyDictionary<string, object> parameters)
        {
            // Values that are already IQueryParameter are dropped rather than wrapped twice; every
            // other value becomes a QueryParameter keyed by its column name.
            return parameters.Where(x => x.Value is not IQueryParameter)
                .ToDictionary(x => x.Key, x => (object)new QueryParameter(x.Key, x.Value));
        }
    }
}
