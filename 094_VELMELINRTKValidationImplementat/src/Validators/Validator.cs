using VELMELIN.DAL.Connector;
using VELMELIN.RTK.Validation.Abstraction.Models;
using VELMELIN.RTK.Validation.Abstraction.Repositories;
using VELMELIN.RTK.Validation.Abstraction.Validators;
using VELMELIN.RTK.Validation.Implementation.Repositories.ResultRepositories;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace VELMELIN.RTK.Validation.Implementation.Validators
{
    /// <summary>
    /// Class responsible for validation
    /// </summary>
    public abstract class Validator : IValidator
    {
        /// <summary>
        /// Number of results per page handed to the results repository.
        /// </summary>
        private const int RESULTS_PAGE_SIZE = 50;
        private const string CLEAR_VVALIDATIONRESULTS_TABLE = "DELETE FROM vValidationRuleResults;";
        /// <summary>
        /// Each rule query must return at least seven columns in the order Result, Expression,
        /// Formula, Left, Right, Scope, Context. The rule code is stored in front of them. Left and
        /// Right have no declared type, so values of any type can be stored.
        /// </summary>
        private const string CREATE_TABLE = @"
CREATE TABLE IF NOT EXISTS   vValidationRuleResults(
    ValidationCode STRING  NOT NULL,
    Result BOOLEAN,
    Expression STRING,
    Formula STRING,
    [Left]         NONE,
    [Right]        NONE,
    Scope STRING,
    Context STRING
);";
        /// <summary>
        /// Eight positional placeholders: the rule code, then the first seven columns of one row
        /// from the rule query.
        /// </summary>
        private const string EXECUTE_VALIDATION_RULE = "INSERT INTO vValidationRuleResults VALUES(?, ?, ?, ?, ?, ?, ?, ?);";

        private readonly IDatabase _database;
        protected readonly int _instanceID;
        readonly ILog _log;

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="instanceID"></param>
        /// <param name="database"></param>
        public Validator(int instanceID, IDatabase database)
        {
            _database = database;
            _instanceID = instanceID;
            _log = log4net.LogManager.GetLogger(GetType());
            // Runs in the constructor so the helper tables exist before any rule query reads them.
            // Creating a validator therefore already executes statements against the database.
            CreateTables(database);
        }

        /// <summary>
        /// Creates the intermediary tables necessary to get validation
        /// </summary>
        /// <param name="database"></param>
        private void CreateTables(IDatabase database)
        {
            string tableQueries = "";

            using (IDbCommand command = database.CreateCommand())
            {
                // Only the first row is read. Its text holds one statement per line.
                command.CommandText = "SELECT PrerequisitesTableQuery FROM vPrerequisitesQuery";
                using(IDataReader reader = command.ExecuteReader())
                {
                    reader.Read();
                    tableQueries = reader.GetString(0);
                }
            }

            // Splitting on "\n" means a statement cannot span lines, and blank lines are skipped.
            // With "\r\n" line endings, each statement keeps a trailing "\r".
            foreach(string tableQuery in tableQueries.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                using (IDbCommand command = database.CreateCommand())
                {
                    command.CommandText = tableQuery;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns the validation results
        /// </summary>
        /// <param name="validationRulesRepository"></param>
        /// <returns></returns>
        public IValidationResultsRepository GetValidationResults(IValidationRulesRepository validationRulesRepository)
        {
            _database.ExecuteNonQuery(CREATE_TABLE);
            // Deletes every row, including rows from earlier runs. The table then holds only this
            // run's outcomes.
            _database.ExecuteNonQuery(CLEAR_VVALIDATIONRESULTS_TABLE);
            // Materialised once, so the rules handed to the results repository are exactly the
            // rules that were run without error.
            IEnumerable<IValidationRule> rulesToExecute = GetValidationRulesToExecute(validationRulesRepository).ToList().Where(x => x.IsEnabled).ToList();
            List<IValidationRule> failedRules = new List<IValidationRule>();

            foreach (IValidationRule validationRule in rulesToExecute)
            {                
                try
                {
                    using (IDbCommand _command = _database.CreateCommand())
                    {
                        _command.CommandText = validationRule.Query;

                        IDbDataParameter _parameter = _command.CreateParameter();
                        // Rule queries bind the report instance ID through a parameter named
                        // INSTANCE.
                        _parameter.ParameterName = "INSTANCE";
                        _parameter.Value = _instanceID;

                        _command.Parameters.Add(_parameter);

                        using (IDataReader dataReader = _command.ExecuteReader())
                        {
                            while(dataReader.Read())
                            {
                                // One insert per returned row, so a rule can record many outcomes.
                                // A rule returning no rows records nothing.
                                _database.ExecuteNonQuery(
                                    EXECUTE_VALIDATION_RULE,
                                    validationRule.Code,
                                    dataReader[0],
                                    dataReader[1],
                                    dataReader[2],
                                    dataReader[3],
                                    dataReader[4],
                                    dataReader[5],
                                    dataReader[6]
                                );
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failing rule is logged and skipped so the remaining rules still run. Rows it
                    // inserted before failing are removed, as the results repository does not get
                    // the rule.
                    _log.Error("Error while executing rule " + validationRule.Code, ex);
                    _database.ExecuteNonQuery("DELETE FROM vValidationRuleResults WHERE ValidationCode = ?;", validationRule.Code);
                    failedRules.Add(validationRule);
                }
            }

            // Receives only the enabled rules that were executed without error, not every rule
            // from the repository.
            return new ValidationResultsRepository(_database, RESULTS_PAGE_SIZE, _instanceID, rulesToExecute.Except(failedRules).ToList());
        }

        /// <summary>
        /// Get validation rules to execute
        /// </summary>
        /// <param name="validationRuleRepository"></param>
        /// <returns></returns>
        protected abstract IEnumerable<IValidationRule> GetValidationRulesToExecute(IValidationRulesRepository validationRuleRepository);
    }
}
