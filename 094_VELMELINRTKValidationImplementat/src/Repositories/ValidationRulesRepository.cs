/*
 * Loads validation rules from the database, records the per-container enabled setting of each
 * rule, and manages links between a report instance and the other instances that its cross-report
 * rules refer to. Construction does database work: it creates helper tables, runs prerequisite
 * table statements stored in the database, and maps every validation code to its tables. Each rule
 * query reads the same six columns in a fixed order and maps each row through one reader method
 * that builds a rule for a code on first sight and caches it. Later rows for a code, and
 * enabled-setting updates, produce wrappers around the cached rule. In trial mode every query
 * result is thinned to every third rule.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.Validation.Abstraction.Models;
using VELMELIN.RTK.Validation.Abstraction.Repositories;
using VELMELIN.RTK.Validation.Implementation.Helpers;
using VELMELIN.RTK.Validation.Implementation.Models;

namespace VELMELIN.RTK.Validation.Implementation.Repositories
{
    /// <summary>
    /// Public rule queries return lists built from fully read readers, except
    /// GetReportValidationReferenceIndicators, which streams rows.
    /// </summary>
    public class ValidationRulesRepository : IValidationRulesRepository
    {
        private readonly IDatabase _database;
        /// <summary>
        /// Keyed by validation code; holds the first rule built for a code, or its replacement
        /// after UpdateIsEnabled.
        /// </summary>
        private readonly Dictionary<string, IValidationRule> _validationRulesCache;
        /// <summary>
        /// Built once in the constructor; maps each validation code to the tables its rule uses.
        /// </summary>
        private readonly IReadOnlyDictionary<string, IEnumerable<DPM.DTO.Model.ITable>> _tables;
        /// <summary>
        /// Used as the ValidationContainerName when reading and writing enabled settings.
        /// </summary>
        private readonly string _validationRuleDatabaseName;
        private readonly bool _isTrial;
        private readonly IReportRepository _reportRepository;

        public ValidationRulesRepository(IDatabase database, string validationRuleDatabaseName, DPM.DTO.Repository.ITableRepository tableRepository, IReportRepository reportRepository, bool isTrial = false)
        {
            _database = database;
            _validationRulesCache = new Dictionary<string, IValidationRule>();
            _isTrial = isTrial;
            // GetTablesForValidationRules queries through _database, so _database must be assigned
            // before this call.
            _tables = GetTablesForValidationRules(tableRepository);
            _validationRuleDatabaseName = validationRuleDatabaseName;
            _reportRepository = reportRepository;

            var missingTableHelper = new MissingTableHelper();
            missingTableHelper.CreateReferenceIndicatorTable(database);
            missingTableHelper.CreateValidationReferenceIndicatorTable(database);
            missingTableHelper.CreateInstanceReferenceIndicatorTable(database);
            // Runs after the helper table creation above, so every new instance executes these
            // statements against the database.
            CreateTables(database);
        }
        /// <summary>
        /// Reads the PrerequisitesTableQuery value of the first row only and runs each line of it
        /// as its own statement, in order; a value of "A;\nB;\n" runs A; and then B;.
        /// </summary>
        private void CreateTables(IDatabase database)
        {
            string tableQueries = "";
            using (var cmd = database.CreateCommand())
            {
                cmd.CommandText = "SELECT PrerequisitesTableQuery FROM vPrerequisitesQuery";
                using (var reader = cmd.ExecuteReader())
                {
                    // The result of Read is ignored; if the view has no rows, GetString throws
                    // instead of leaving tableQueries empty.
                    reader.Read();
                    tableQueries = reader.GetString(0);
                }
            }

            // Splits on "\n" only; RemoveEmptyEntries drops blank lines such as the one after a
            // trailing newline.
            foreach (string tableQuery in tableQueries.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                using (var cmd = database.CreateCommand())
                {
                    cmd.CommandText = tableQuery;
                    cmd.ExecuteNonQuery();
                };
            }
        }

        /// <summary>
        /// Keys every known table by the integer form of its "DB" external code; ToDictionary
        /// throws on two tables with the same key, and a missing "DB" entry throws as well. Each
        /// row of the query then appends the matching table to the list for its validation code.
        /// </summary>
        private IReadOnlyDictionary<string, IEnumerable<DPM.DTO.Model.ITable>> GetTablesForValidationRules(DPM.DTO.Repository.ITableRepository tableRepository)
        {
            var validationRuleTables = new Dictionary<string, IEnumerable<DPM.DTO.Model.ITable>>();
            var allTables = tableRepository.GetAll().Distinct().ToDictionary(x => Convert.ToInt32(x.ExternalCodes["DB"]), x => x);
            using (var reader = _database.ExecuteReader("SELECT DISTINCT vre.ValidationCode, vrt.TableID FROM vValidationRuleExpressions vre JOIN vValidationRuleTables vrt ON vre.ValidationID = vrt.ValidationID;"))
            {
                while (reader.Read())
                {
                    var code = reader.GetString(0);
                    var tableID = reader.GetInt32(1);
                    // The cast succeeds because every value added to this dictionary is a List;
                    // allTables[tableID] throws KeyNotFoundException for a table ID with no
                    // matching "DB" code.
                    if (validationRuleTables.ContainsKey(code))
                    {
                        (validationRuleTables[code] as List<DPM.DTO.Model.ITable>).Add(allTables[tableID]);
                    }
                    else
                    {
                        validationRuleTables.Add(code, new List<DPM.DTO.Model.ITable>(){ allTables[tableID] });
                    }
                }
            }
            
            return validationRuleTables;
        }

        /// <summary>
        /// Adds the parameter under the given name unchanged, so callers pass names with the @
        /// prefix here; GetParameter below instead returns the parameter for the caller to add.
        /// </summary>
        private void AddCommandParam(IDbCommand command, string paramName, object paramValue)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = paramName;
            parameter.Value = paramValue;
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// Returns all rules. The LEFT JOIN picks up a stored setting for this container or one
        /// with no container, and ifNull falls back to the rule's own IsEnabled when no setting
        /// exists.
        /// </summary>
        public IEnumerable<IValidationRule> GetValidationRules()
        {
            List<IValidationRule> validationRules = new List<IValidationRule>();
            // The six columns must stay in this order: GetValidationRuleFromReader reads them by
            // position. DISTINCT covers all six, so a code with two severities, or with both a
            // container and a no-container setting, yields more than one row.
            var sql = @"SELECT DISTINCT vre.ValidationCode, vre.ErrorMessage, vrt.Severity, vre.IsEnabled, vre.SQL, ifNull(vres.IsEnabled, vre.IsEnabled) FROM vValidationRuleExpressions vre JOIN vValidationRuleTables vrt ON vre.ValidationID = vrt.ValidationID LEFT OUTER JOIN ValidationRuleEnabledSetting vres ON vres.ValidationRuleCode = vre.ValidationCode AND (vres.ValidationContainerName = ? OR vres.ValidationContainerName IS NULL);";
            using (var reader = _database.ExecuteReader(sql, _validationRuleDatabaseName))
            {
                while (reader.Read())
                {
                    validationRules.Add(GetValidationRuleFromReader(reader));
                }
            }

            // Trial thinning is applied after all rows are mapped, so every rule still passes
            // through the cache.
            return GetValidationRulesWithTrial(validationRules);
        }

        /// <summary>
        /// Returns the rules of one module. The first half of the UNION keeps rules with a
        /// prerequisite whose stored result for this instance is 1. A prerequisite with no result
        /// row gives -1 and is dropped. A result row with no InstanceID matches only when
        /// instanceID is -1. The second half keeps rules with no prerequisite at all.
        /// </summary>
        public IEnumerable<IValidationRule> GetValidationRules(string moduleCode, int instanceID)
        {
            List<IValidationRule> validationRules = new List<IValidationRule>();
            using (var command = _database.CreateCommand())
            {
                command.CommandText = @"SELECT * FROM (
SELECT DISTINCT vre.ValidationCode,
                vre.ErrorMessage,
                vrt.Severity,
                vre.IsEnabled,
                vre.SQL,
                ifNull(vres.IsEnabled, vre.IsEnabled) 
  FROM vValidationRuleExpressions vre
       JOIN
       vValidationRuleTables vrt ON vre.ValidationID = vrt.ValidationID
       JOIN
       mModule m ON m.ModuleId = vrt.ModuleID AND 
                    m.ModuleCode = @ModuleCode
       LEFT OUTER JOIN
       ValidationRuleEnabledSetting vres ON vres.ValidationRuleCode = vre.ValidationCode AND 
                                            (vres.ValidationContainerName = @ContainerName OR 
                                             vres.ValidationContainerName IS NULL) 
       LEFT OUTER JOIN
       vValidationRuleToPrerequisites vrtp ON vrtp.ValidationID = vre.ValidationID
       LEFT OUTER JOIN
       PrerequisitesResults Pre ON Pre.PrerequisitesID = vrtp.ValidationRulePrerequisitesID AND 
                                     ifnull(Pre.InstanceID, -1) = @InstanceID
 WHERE ifnull(Pre.Result, -1) = 1
 UNION
SELECT DISTINCT vre.ValidationCode,
                vre.ErrorMessage,
                vrt.Severity,
                vre.IsEnabled,
                vre.SQL,
                ifNull(vres.IsEnabled, vre.IsEnabled) 
  FROM vValidationRuleExpressions vre
       JOIN
       vValidationRuleTables vrt ON vre.ValidationID = vrt.ValidationID
       JOIN
       mModule m ON m.ModuleId = vrt.ModuleID AND 
                    m.ModuleCode = @ModuleCode
       LEFT OUTER JOIN
       ValidationRuleEnabledSetting vres ON vres.ValidationRuleCode = vre.ValidationCode AND 
                                            (vres.ValidationContainerName = @ContainerName OR 
                                             vres.ValidationContainerName IS NULL) 
       LEFT OUTER JOIN
       vValidationRuleToPrerequisites vrtp ON vrtp.ValidationID = vre.ValidationID
 WHERE vrtp.ValidationId is null
);";
                // Each named parameter is added once although @ModuleCode and @ContainerName
                // appear in both halves of the UNION.
                this.AddCommandParam(command, "@ContainerName", _validationRuleDatabaseName);
                this.AddCommandParam(command, "@InstanceID", instanceID);
                this.AddCommandParam(command, "@ModuleCode", moduleCode);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        validationRules.Add(GetValidationRuleFromReader(reader));
                    }
                }
            }
            return GetValidationRulesWithTrial(validationRules);
        }

        /// <summary>
        /// Same as the module query, with an extra join that keeps only rules attached to the table
        /// whose TableCode is tableCode.
        /// </summary>
        public IEnumerable<IValidationRule> GetValidationRules(string moduleCode, string tableCode, int instanceID)
        {
            List<IValidationRule> validationRules = new List<IValidationRule>();
            using (var command = _database.CreateCommand())
            {
                command.CommandText = @"SELECT * FROM (
    SELECT DISTINCT vre.ValidationCode,
                vre.ErrorMessage,
                vrt.Severity,
                vre.IsEnabled,
                vre.SQL,
                ifNull(vres.IsEnabled, vre.IsEnabled) 
  FROM vValidationRuleExpressions vre
       JOIN
       vValidationRuleTables vrt ON vre.ValidationID = vrt.ValidationID
       JOIN
       mModule m ON m.ModuleId = vrt.ModuleID AND 
                    m.ModuleCode = @ModuleCode
       JOIN
       mTable t ON t.TableID = vrt.TableID AND t.TableCode = @TableCode
       LEFT OUTER JOIN
       ValidationRuleEnabledSetting vres ON vres.ValidationRuleCode = vre.ValidationCode AND 
                                            (vres.ValidationContainerName =  @ContainerName OR 
                                             vres.ValidationContainerName IS NULL) 
       LEFT OUTER JOIN
       vValidationRuleToPrerequisites vrtp ON vrtp.ValidationID = vre.ValidationID
       LEFT OUTER JOIN
       PrerequisitesResults Pre ON Pre.PrerequisitesID = vrtp.ValidationRulePrerequisitesID AND 
                                     ifnull(Pre.InstanceID, -1) = @InstanceID
 WHERE ifnull(Pre.Result, -1) = 1
UNION
  SELECT DISTINCT vre.ValidationCode,
                vre.ErrorMessage,
                vrt.Severity,
                vre.IsEnabled,
                vre.SQL,
                ifNull(vres.IsEnabled, vre.IsEnabled) 
  FROM vValidationRuleExpressions vre
       JOIN
       vValidationRuleTables vrt ON vre.ValidationID = vrt.ValidationID
       JOIN
       mModule m ON m.ModuleId = vrt.ModuleID AND 
                    m.ModuleCode = @ModuleCode
       JOIN
       mTable t ON t.TableID = vrt.TableID AND t.TableCode = @TableCode
       LEFT OUTER JOIN
       ValidationRuleEnabledSetting vres ON vres.ValidationRuleCode = vre.ValidationCode AND 
                                            (vres.ValidationContainerName =  @ContainerName OR 
                                             vres.ValidationContainerName IS NULL) 
       LEFT OUTER JOIN
       vValidationRuleToPrerequisites vrtp ON vrtp.ValidationID = vre.ValidationID
 WHERE vrtp.ValidationId is null
)";
                this.AddCommandParam(command, "@ContainerName", _validationRuleDatabaseName);
                this.AddCommandParam(command, "@InstanceID", instanceID);
                this.AddCommandParam(command, "@ModuleCode", moduleCode);
                this.AddCommandParam(command, "@TableCode", tableCode);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        validationRules.Add(GetValidationRuleFromReader(reader));
                    }
                }
            }
            return GetValidationRulesWithTrial(validationRules);
        }

        /// <summary>
        /// Columns are read by position: 0 code, 1 error message, 2 severity, 3 default enabled, 4
        /// SQL, 5 effective enabled. On the first row for a code a full rule is built and cached.
        /// Later rows reuse the cached rule and overlay this row's enabled value and severity.
        /// </summary>
        private IValidationRule GetValidationRuleFromReader(IDataReader reader)
        {
            var code = Convert.ToString(reader[0]);
            var severity = Convert.ToString(reader[2]);
            var defaultIsEnabled = Convert.ToBoolean(reader[3]);
            var isEnabled = Convert.ToBoolean(reader[5]);

            if (_validationRulesCache.ContainsKey(code))
            {
                // The cached entry may itself be a wrapper left by UpdateIsEnabled; it is wrapped
                // again with this row's values.
                return new ExtendedValidationRule(_validationRulesCache[code], isEnabled, severity);
            }

            var errorMessage = Convert.ToString(reader[1]);
            var sql = Convert.ToString(reader[4]);
            // The indexer throws KeyNotFoundException for a code that had no table mapping when
            // the repository was constructed.
            var validationRuleTables = _tables[code];
            var validationRule = new ValidationRule(code, errorMessage, severity, isEnabled, defaultIsEnabled, validationRuleTables, sql);
            _validationRulesCache.Add(code, validationRule);
            return validationRule;
        }

        /// <summary>
        /// Keeps the rules at positions 0, 3, 6 and so on: from 7 rules it returns the 1st, 4th and
        /// 7th. Outside trial mode the input is returned as it is.
        /// </summary>
        private IEnumerable<IValidationRule> GetValidationRulesWithTrial(IEnumerable<IValidationRule> validationRules)
        {
            if (_isTrial)
            {
                var result = new List<IValidationRule>();
                int i = 0;
                foreach (var rule in validationRules)
                {
                    if (i % 3 == 0)
                    {
                        result.Add(rule);
                    }
                    i++;
                }
                //take every 3th validation rule from the results 
                return result;
            }
            else
            {
                return validationRules;
            }
        }

        /// <summary>
        /// The INSERT OR IGNORE adds a setting row for this container and code when none exists,
        /// and the UPDATE then sets IsEnabled whether the row is new or old. The cache entry is
        /// replaced only if the code was already cached, and the returned wrapper keeps the rule's
        /// severity.
        /// </summary>
        public IValidationRule UpdateIsEnabled(IValidationRule validationRule, bool newIsEnabledValue)
        {
            _database.ExecuteNonQuery("INSERT OR IGNORE INTO ValidationRuleEnabledSetting VALUES (?, ?, ?); UPDATE ValidationRuleEnabledSetting SET IsEnabled = ? WHERE  ValidationContainerName = ? AND ValidationRuleCode = ?;", 
                _validationRuleDatabaseName, validationRule.Code, newIsEnabledValue, newIsEnabledValue, _validationRuleDatabaseName, validationRule.Code);
            var updatedValidationRule = new ExtendedValidationRule(validationRule, newIsEnabledValue, validationRule.Severity);
            if (_validationRulesCache.ContainsKey(validationRule.Code))
            {
                _validationRulesCache[validationRule.Code] =  updatedValidationRule;
            }
            return updatedValidationRule;
        }

        /// <summary>
        /// Counts reference-indicator links of the rules in the instance's module; any exception,
        /// including from the query, is reported as false.
        /// </summary>
        public bool HasCrossReportValidations(int instanceID)
        {
            try
            {
                using (var reader = _database.ExecuteReader(@"SELECT count() FROM dInstance i JOIN vValidationRuleTables vrt ON i.ModuleID = vrt.ModuleID JOIN vValidationReferenceIndicator vri ON vrt.ValidationID = vri.ValidationID WHERE i.InstanceID = ?", instanceID))
                {
                    reader.Read();
                    return reader.GetInt32(0) > 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Uses only the first linked row; returns null when the instance has no link for this
        /// indicator. Single throws if the report repository holds no report, or more than one,
        /// with that instance ID.
        /// </summary>
        public IReport GetReferencedReport(int mainInstanceID, string referenceIndicator)
        {
            using (var reader = _database.ExecuteReader(@"SELECT dri.ReferencedInstanceID FROM dInstanceReferenceIndicator dri JOIN vReferenceIndicator ri ON ri.ID=dri.ReferenceIndicatorID WHERE dri.MainInstanceID=? AND ri.ReferenceIndicator=?", 
                mainInstanceID, referenceIndicator))
            {
                var haveInstance = reader.Read();
                if (haveInstance)
                {
                    var instanceId = reader.GetInt32(0);
                    return _reportRepository.GetAllReports().Single(x => x.InstanceID == instanceId);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// An iterator: the query runs only when the result is enumerated, and the reader stays
        /// open until enumeration ends or is abandoned.
        /// </summary>
        public IEnumerable<IReportValidationReferenceIndicator> GetReportValidationReferenceIndicators(IReport mainReport)
        {
            using(var reader = _database.ExecuteReader(@"SELECT DISTINCT ri.ID, drd.ReferencedInstanceID, ri.ReferenceIndicator FROM mModule m JOIN dInstance d ON d.ModuleID = m.ModuleID JOIN vValidationRuleTables vrt ON vrt.ModuleID = m.ModuleID JOIN vValidationReferenceIndicator vri ON vri.ValidationID = vrt.ValidationID JOIN vReferenceIndicator ri ON ri.ID = vri.ReferenceIndicatorID LEFT JOIN dInstanceReferenceIndicator drd ON drd.MainInstanceID = d.InstanceID AND drd.ReferenceIndicatorID = ri.ID WHERE d.InstanceID = ?;", 
                mainReport.InstanceID))
            {
                while (reader.Read())
                {
                    var id = reader.GetInt32(0);
                    // The LEFT JOIN leaves the referenced instance null for an indicator not yet
                    // linked; -1 marks that case and maps to a null referenced report.
                    var reportID = reader.IsDBNull(1) ? -1 : reader.GetInt32(1);
                    var referencedReport = reportID == -1 ? null : _reportRepository.GetAllReports().Single(x => x.InstanceID == reportID);
                    var referenceIndicator = Convert.ToString(reader[2]);

                    yield return new ReportVaidationReferenceIndicator(new ValidationReferenceIndicator(id, referenceIndicator), mainReport, referencedReport);
                }
            }
        }

        /// <summary>
        /// Finds instances whose module belongs to a relative taxonomy of a rule that uses this
        /// indicator in the main report's module. The main report itself is excluded, and only IDs
        /// known to the report repository are returned.
        /// </summary>
        public IEnumerable<IReport> GetPossibleReferencedReports(IReport mainReport, IValidationReferenceIndicator referenceIndicator)
        {
            var possibleInstanceIDs = new List<int>();
            using (var reader = _database.ExecuteReader(@"SELECT DISTINCT i.InstanceID FROM vValidationRuleTables vrt JOIN vValidationRuleRelativeTaxonomy rel ON vrt.ValidationID = rel.ValidationID JOIN vValidationReferenceIndicator vri ON vri.ValidationID = rel.ValidationID AND vri.ReferenceIndicatorID=? JOIN vReferenceIndicator ri ON ri.ID = vri.ReferenceIndicatorID JOIN mModule m ON m.TaxonomyID = rel.TaxonomyID JOIN dInstance i ON m.ModuleID = i.ModuleID WHERE vrt.ModuleID = ( SELECT ModuleID FROM dInstance WHERE InstanceID = ? )", 
                referenceIndicator.ID, mainReport.InstanceID))
            {
                while(reader.Read())
                {
                    possibleInstanceIDs.Add(reader.GetInt32(0));
                }
            }
            return _reportRepository.GetAllReports().Where(r => r.InstanceID != mainReport.InstanceID && possibleInstanceIDs.Contains(r.InstanceID)).ToList();
        }

        /// <summary>
        /// A null referencedReport removes the link; any other report adds it or replaces the
        /// existing one.
        /// </summary>
        public IReportValidationReferenceIndicator UpdateReportValidationReferenceIndicator(IReportValidationReferenceIndicator reportValidationReferenceIndicator, IReport referencedReport)
        {
            if (referencedReport != null)
            {
                return UpdateReferencedInstance(reportValidationReferenceIndicator, referencedReport);
            }
            return DeleteReferencedInstance(reportValidationReferenceIndicator);
        }

        private IReportValidationReferenceIndicator UpdateReferencedInstance(IReportValidationReferenceIndicator reportValidationReferenceIndicator, IReport referencedReport)
        {
            using (var command = _database.CreateCommand())
            {
                // Same insert-then-update pattern as UpdateIsEnabled: a new pair is inserted,
                // while an existing pair is ignored by the INSERT and repointed by the UPDATE. The
                // parameters are used by name in both statements.
                command.CommandText = "INSERT OR IGNORE INTO dInstanceReferenceIndicator VALUES ( @MainInstanceID, @ReferencedInstanceID, @ReferenceIndicatorID ); UPDATE dInstanceReferenceIndicator SET ReferencedInstanceID = @ReferencedInstanceID WHERE MainInstanceID = @MainInstanceID AND ReferenceIndicatorID = @ReferenceIndicatorID;";
                command.Parameters.Add(GetParameter(command, "MainInstanceID", reportValidationReferenceIndicator.MainReport.InstanceID));
                command.Parameters.Add(GetParameter(command, "ReferencedInstanceID", referencedReport.InstanceID));
                command.Parameters.Add(GetParameter(command, "ReferenceIndicatorID", reportValidationReferenceIndicator.ReferenceIndicator.ID));
                command.ExecuteNonQuery();
            }
            return new ExtendedReportVaidationReferenceIndicator(reportValidationReferenceIndicator, referencedReport);
        }

        private IReportValidationReferenceIndicator DeleteReferencedInstance(IReportValidationReferenceIndicator reportValidationReferenceIndicator)
        {
            using (var command = _database.CreateCommand())
            {
                command.CommandText = "DELETE FROM dInstanceReferenceIndicator WHERE MainInstanceID = @MainInstanceID AND ReferenceIndicatorID = @ReferenceIndicatorID;";
                command.Parameters.Add(GetParameter(command, "MainInstanceID", reportValidationReferenceIndicator.MainReport.InstanceID));
                command.Parameters.Add(GetParameter(command, "ReferenceIndicatorID", reportValidationReferenceIndicator.ReferenceIndicator.ID));
                command.ExecuteNonQuery();
            }
            // The returned wrapper has no referenced report, matching the deleted link.
            return new ExtendedReportVaidationReferenceIndicator(reportValidationReferenceIndicator, null);
        }

        /// <summary>
        /// Names are passed without the @ prefix, and the parameter is not added to the command;
        /// the caller adds it.
        /// </summary>
        private IDbDataParameter GetParameter(IDbCommand command, string name, object value)
        {
            var param = command.CreateParameter();
            param.ParameterName = name;
            param.Value = value;
            return param;
        }
    }
}
