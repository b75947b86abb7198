/*
 * Attaches the mapping and validation containers of the selected collection to both open
 * connections: the DAL IDatabase and the Microsoft.Data.Sqlite connection. It then attaches the
 * shared validation-rule settings file, ensures its table exists, and registers custom SQL
 * functions on the Sqlite connection. Every attach has two overloads because the two connections
 * take the key differently. The DAL path uses an ATTACH ... KEY clause, and the Sqlite path uses a
 * file: URI with cipher and key parameters. A failure at any point aborts the orchestration and
 * rethrows.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.DAL.Connector.SQLite;
using VELMELIN.Particles.Licensing.LicenseFile.Models;
using VELMELIN.Particles.SqliteBoundFunctions;
using VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic;
using VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic.Aggregate;
using VELMELIN.Particles.SqliteBoundFunctions.IntervalArithmetic.Scalar;
using VELMELIN.Particles.SqliteBoundFunctions.ISIN;
using VELMELIN.Particles.SqliteBoundFunctions.LEI;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTK.Utilities;
using log4net;
using Microsoft.Data.Sqlite;
using CommonServiceLocator;
using System;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Handlers
{
    public class LoadNewContainerEventHandler : EventHandlerBase,
        IEventHandler<LoadNewContainerEvent>
    {
        public LoadNewContainerEventHandler(IEventBus eventBus)
            :base(eventBus)
        {}

        /// <summary>
        /// One logger per handler type, used to record which containers were opened.
        /// </summary>
        private ILog _logger = LogManager.GetLogger(typeof(LoadNewContainerEventHandler));

        /// <summary>
        /// The steps run in this order: containers, then the validation name, then the settings
        /// database and its table, then functions. The rule settings table only exists after its
        /// attach.
        /// </summary>
        public void Handle(LoadNewContainerEvent _event)
        {
            try
            {
                // Each container is attached under a fixed schema name, "Mapping" or "Validation",
                // on both connections. Queries on either connection can then address tables as
                // [Mapping].name or [Validation].name.
                AttachDatabase(_event.EventInput.DatabaseCollection.MappingContainer, _event.DatabaseInput.Database, "Mapping");
                AttachDatabase(_event.EventInput.DatabaseCollection.MappingContainer, _event.DatabaseInput.Net6Database, "Mapping");

                _logger.Info("Mapping container opened: " + _event.EventInput.DatabaseCollection.MappingContainer.Name);

                AttachDatabase(_event.EventInput.DatabaseCollection.ValidationContainer, _event.DatabaseInput.Database, "Validation");
                AttachDatabase(_event.EventInput.DatabaseCollection.ValidationContainer, _event.DatabaseInput.Net6Database, "Validation");

                _logger.Info("Validation container opened: " + _event.EventInput.DatabaseCollection.ValidationContainer.Name);

                // This is stored on the shared output object. The validation-loading handler reads
                // ValidationDatabaseName from it to build its rules repository.
                _event.DatabaseInput.ValidationDatabaseName = _event.EventInput.DatabaseCollection.ValidationContainer.Name;
                AttachValidationEnabledSettingsDatabase(_event.DatabaseInput.Database);
                AttachValidationEnabledSettingsDatabase(_event.DatabaseInput.Net6Database);

                // Only the Sqlite connection gets the custom functions; nothing is bound on the
                // DAL database.
                BindFunctions(_event.DatabaseInput.Net6Database);

                CanExecuteValidationConfigurationWindow();
            }
            catch
            {
                // Abort is called before the exception is rethrown, so the orchestration is marked
                // aborted even though the exception still reaches the caller.
                _event.OrchestrationAborter.Abort();
                throw;
            }
        }

        private void AttachDatabase(VELMELIN.Particles.Licensing.LicenseFile.Models.IDatabase databaseToAttach, VELMELIN.DAL.Connector.IDatabase databaseToLoad, string databaseName)
        {
            var srlHelper = new ServiceLocatorHelper();
            // Single quotes are doubled so the path can sit inside the quoted SQL literal. For
            // example, C:\a'b.db becomes C:\a''b.db.
            string attachDatabasePath = srlHelper.ContainerUtility.GetDatabasePath(databaseToAttach)?.Replace("'", "''");

            // The key is fetched again on every attach rather than cached.
            string key = new BaseInfo().GetInformation();
            // The KEY clause passes the encryption key as part of the DAL attach.
            string attachQuery = $"ATTACH DATABASE '{attachDatabasePath}' AS [{databaseName}] KEY '{key}';";
            databaseToLoad.ExecuteNonQuery(attachQuery);
        }


        /// <summary>
        /// The Sqlite overload does the same attach, but sends it through a command object created
        /// from the connection.
        /// </summary>
        private void AttachDatabase(VELMELIN.Particles.Licensing.LicenseFile.Models.IDatabase databaseToAttach, SqliteConnection databaseToLoad, string databaseName)
        {
            var srlHelper = new ServiceLocatorHelper();
            string attachDatabasePath = srlHelper.ContainerUtility.GetDatabasePath(databaseToAttach)?.Replace("'", "''");

            string key = new BaseInfo().GetInformation();

            using (var command = databaseToLoad.CreateCommand())
            {
                // Here the key travels as a parameter of the file: URI, the form used for this
                // connection in the file-opening handler. The escaped path is the same as in the
                // DAL overload.
                string attachQuery = $"ATTACH DATABASE 'file:{attachDatabasePath}?cipher=rc4&key={key}' AS [{databaseName}];";

                command.CommandText = attachQuery;

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The file name is relative, so SQLite resolves it against the process working directory.
        /// Every validation container shares this one file, and its rows are told apart by
        /// ValidationContainerName.
        /// </summary>
        private void AttachValidationEnabledSettingsDatabase(VELMELIN.DAL.Connector.IDatabase database)
        {
            string key = new BaseInfo().GetInformation();
            string query = $"ATTACH DATABASE 'ValidationRulesEnabledSettings.db' AS [ValidationRulesEnabledSettings] KEY '{key}';";

            database.ExecuteNonQuery(query);
            // This must run after the attach, because the CREATE statement names the
            // [ValidationRulesEnabledSettings] schema.
            CreateValidationRuleEnabledSetting(database);
        }

        private void AttachValidationEnabledSettingsDatabase(SqliteConnection databaseToLoad)
        {
            using (var command = databaseToLoad.CreateCommand())
            {
                // This uses the same URI form and key source as the container attaches on this
                // connection.
                string query = $"ATTACH DATABASE 'file:ValidationRulesEnabledSettings.db?cipher=rc4&key={new BaseInfo().GetInformation()}' AS [ValidationRulesEnabledSettings];";

                command.CommandText = query;

                command.ExecuteNonQuery();
            }
            // The table creation repeats here so the table exists whichever connection is used
            // first.
            CreateValidationRuleEnabledSetting(databaseToLoad);
        }

        /// <summary>
        /// On a fresh installation the attach creates an empty file, so the rule settings table the
        /// rule queries read is created when it is not there.
        /// </summary>
        private const string CreateValidationRuleEnabledSettingQuery = "CREATE TABLE IF NOT EXISTS [ValidationRulesEnabledSettings].ValidationRuleEnabledSetting (ValidationContainerName TEXT, ValidationRuleCode TEXT, IsEnabled BOOLEAN, UNIQUE (ValidationContainerName, ValidationRuleCode));";

        /// <summary>
        /// IF NOT EXISTS lets this run on every open without error once the table exists. The
        /// UNIQUE pair allows one row per container and rule code.
        /// </summary>
        internal void CreateValidationRuleEnabledSetting(VELMELIN.DAL.Connector.IDatabase database) => database.ExecuteNonQuery(CreateValidationRuleEnabledSettingQuery);

        /// <summary>
        /// The Sqlite variant runs the same statement through a command, so both connections see
        /// the same table definition.
        /// </summary>
        internal void CreateValidationRuleEnabledSetting(SqliteConnection database)
        {
            using (var command = database.CreateCommand())
            {
                command.CommandText = CreateValidationRuleEnabledSettingQuery;
                command.ExecuteNonQuery();
            }
        }

        private void CanExecuteValidationConfigurationWindow()
        {
            var srlHelper = new ServiceLocatorHelper();
            var vm = srlHelper.GetInstance<ViewModels.MainViewModel>();
            // This asks the main view model's configure-validations command whether it can execute
            // now.
            vm.ConfigureValidationsCommand.CanExecute(null);
        }

        /// <summary>
        /// Each Add call takes the connection and returns a connection, and that return is passed
        /// to the next call. The functions cover pattern matching, ISIN and LEI checks, and
        /// interval arithmetic in unary, binary, aggregate and params forms.
        /// </summary>
        internal SqliteConnection BindFunctions(SqliteConnection database)
        {
            database = MatchesFunction.AddMatches(database);

            database = IsinFunction.AddCheckIsin(database);

            database = IsinFunction.AddHasIsinStructure(database);

            database = LeiFunctions.AddCheckLei(database);

            database = LeiFunctions.AddHasLeiStructure(database);

            database = UnaryFunctions.AddIntervalAbs(database);

            database = AggregateFunctions.AddIntervalSum(database);

            database = BinaryFunctions.AddIntervalAdd(database);

            database = BinaryFunctions.AddIntervalDivide(database);

            database = BinaryFunctions.AddIntervalEqual(database);

            database = BinaryFunctions.AddIntervalGreater(database);

            database = BinaryFunctions.AddIntervalGreaterOrEqual(database);

            database = BinaryFunctions.AddIntervalLess(database);

            database = BinaryFunctions.AddIntervalLessOrEqual(database);

            database = BinaryFunctions.AddIntervalMultiply(database);

            database = BinaryFunctions.AddIntervalSubtract(database);

            database = UnaryFunctions.AddIntervalUnaryMinus(database);

            database = ExpFunction.AddExpFunction(database);

            database = GetEiopaValueDecimal.AddGetValueDecimal(database);

            database = AggregateFunctions.AddIntervalTotal(database);

            database = AggregateFunctions.AddIntervalMax(database);

            database = AggregateFunctions.AddIntervalMax(database);

            database = ParamsFunctions.AddIntervalMax(database);

            // Min and Max are each registered in an aggregate form and a params form through
            // separate calls.
            database = AggregateFunctions.AddIntervalMin(database);

            database = ParamsFunctions.AddIntervalMin(database);

            return database;
        }
    }
}
