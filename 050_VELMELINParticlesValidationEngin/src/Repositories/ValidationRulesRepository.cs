/*
 * Reads validation rules (SQL, error message, linked tables, severity and enabled state) from a
 * database over one IDbConnection, and stores per-container enable overrides and links between
 * report instances. The constructor runs in a fixed order: it builds the code-to-tables map
 * eagerly, asks the helper to create three reference indicator tables, runs the prerequisite
 * statements stored in the database, and sets up lazy loads for the rule count and the
 * code-to-query map. All three rule queries turn their rows into rule objects through one reader
 * method, which caches the first object built for each code. The reference indicator methods keep
 * instance-to-instance links in dInstanceReferenceIndicator and map instance ids back to reports
 * through the report repository.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.ReportRepository;
using VELMELIN.Particles.Validation.Engine.Helpers;
using VELMELIN.Particles.Validation.Engine.Models;

namespace VELMELIN.Particles.Validation.Engine.Repositories
{
	/// <summary>
	/// Validation Rules repository
	/// </summary>
	public class ValidationRulesRepository : IValidationRulesRepository
	{
		private readonly IDbConnection _dbConnection;
		/// <summary>
		/// Row count of vValidationRuleExpressions, used only to presize the query dictionary; no
		/// query runs until the query map is first needed.
		/// </summary>
		private readonly Lazy<int> _validationCount;
		/// <summary>
		/// Validation code to (SQL, error message): Item1 is the SQL and Item2 the message. It is
		/// loaded on the first call to GetValidationRuleFromReader.
		/// </summary>
		private readonly Lazy<IReadOnlyDictionary<string, (string, string)>> _validationRulesQueries;
		/// <summary>
		/// Holds the first rule object built per code; later rows for that code are wrapped around
		/// it, and UpdateIsEnabled replaces entries that already exist.
		/// </summary>
		private readonly Dictionary<string, IValidationRule> _validationRulesCache;
		/// <summary>
		/// Validation code to its set of tables, built once in the constructor. Each code that the
		/// rule queries return has a table row, because those queries join the same
		/// vValidationRuleTables view.
		/// </summary>
		private readonly IReadOnlyDictionary<string, IEnumerable<ITable>> _tables;
		/// <summary>
		/// Container name that scopes enable overrides on reads and is stored with new overrides on
		/// writes.
		/// </summary>
		private readonly string _validationRuleDatabaseName;
		private readonly IReportRepository _reportRepository;
		private readonly ITableRepository _tableRepository;

		public ValidationRulesRepository(IDbConnection dbConnection, string validationRuleDatabaseName, ITableRepository tableRepository, IReportRepository reportRepository, IMissingTableHelper missingTableHelper)
		{
			_dbConnection = dbConnection;
			_tableRepository = tableRepository;
			_reportRepository = reportRepository;
			_validationRuleDatabaseName = validationRuleDatabaseName;
			_validationRulesCache = new Dictionary<string, IValidationRule>();
			// Built before anything else and not lazy, so the table repository and the
			// rule-to-table query are read while the object is being constructed.
			_tables = GetTablesForValidationRules(tableRepository, dbConnection);
			missingTableHelper.CreateReferenceIndicatorTable(dbConnection);
			missingTableHelper.CreateValidationReferenceIndicatorTable(dbConnection);
			missingTableHelper.CreateInstanceReferenceIndicatorTable(dbConnection);
			// Runs after the three helper calls, so the prerequisite statements run with those
			// tables already created.
			PreparePrerequisites(dbConnection);
			// Lazy, so neither the count nor the query map is read until a rule is first built
			// from a reader.
			_validationCount = new Lazy<int>(GetValidationsCount);
			_validationRulesQueries = new Lazy<IReadOnlyDictionary<string, (string, string)>>(GetValidationRuleQueries);
		}

		/// <summary>
		/// Returns 0 when the view yields no row or a NULL count, which leaves the dictionary with
		/// no presized capacity.
		/// </summary>
		private int GetValidationsCount()
		{
			using var cmd = DatabaseConnectionHelper.CreateCommand(_dbConnection, "SELECT count() as numer_of_rows FROM vValidationRuleExpressions;");

			using var reader = cmd.ExecuteReader();
			if (reader.Read() && !reader.IsDBNull(0))
				return reader.GetInt32(0);
			return 0;
		}

		/// <summary>
		/// Reads one text value from vPrerequisitesQuery and runs each non-empty line as its own
		/// statement. For example, "A;\nB;" gives two ExecuteNonQuery calls, so a statement spread
		/// over several lines would be sent as separate fragments. An empty text, or no row at all,
		/// runs nothing.
		/// </summary>
		private static void PreparePrerequisites(IDbConnection database)
		{
			var prerequisites = GetPrerequisites();
			var prerequisiteQueries = prerequisites.Split("\n", StringSplitOptions.RemoveEmptyEntries);
			foreach (var sqlQuery in prerequisiteQueries)
			{
				DatabaseConnectionHelper.ExecuteNonQuery(database, sqlQuery);
			}


			string GetPrerequisites()
			{
				using var cmd = DatabaseConnectionHelper.CreateCommand(database, "SELECT PrerequisitesTableQuery FROM vPrerequisitesQuery;");

				using var reader = cmd.ExecuteReader();
				// Only the first column of the first row is used; any further rows are ignored.
				if (reader.Read())
					return reader.GetString(0);
				return string.Empty;
			}
		}

		private IReadOnlyDictionary<string, (string, string)> GetValidationRuleQueries()
		{
			// Reading _validationCount.Value here issues the count query before the main query, so
			// the dictionary is sized to the row count.
			var result = new Dictionary<string, (string, string)>(_validationCount.Value);
			using var cmd = _dbConnection.CreateCommand();
			cmd.CommandText = "SELECT ValidationCode, SQL, ErrorMessage FROM vValidationRuleExpressions;";

			using var reader = cmd.ExecuteReader();

			while (reader.Read())
				result.Add(reader.GetString(0), (reader.GetString(1), reader.GetString(2)));
			return result;
		}

		/// <summary>
		/// Maps each validation code to a HashSet of the tables that its rows in
		/// vValidationRuleTables reference.
		/// </summary>
		private static IReadOnlyDictionary<string, IEnumerable<ITable>> GetTablesForValidationRules(ITableRepository tableRepository, IDbConnection dbConnection)
		{
			var result = new Dictionary<string, IEnumerable<ITable>>();
			// Keys are the tables' DatabaseID external codes converted to int. Two distinct tables
			// with the same id make ToDictionary throw.
			var tableIdsToTables = tableRepository
				.GetAll()
				.Distinct()
				.ToDictionary(x => Convert.ToInt32(x.ExternalCodes["DatabaseID"]), x => x);
			using var cmd = DatabaseConnectionHelper.CreateCommand(dbConnection, @"SELECT DISTINCT vre.ValidationCode,
                vrt.TableID
  FROM vValidationRuleExpressions vre
       JOIN
       vValidationRuleTables vrt ON vre.ValidationID = vrt.ValidationID;");
			using var reader = cmd.ExecuteReader();
			while (reader.Read())
			{
				var code = reader.GetString(0);
				var tableId = reader.GetInt32(1);
				// Values are declared as IEnumerable but are always created as HashSet here, so
				// the cast holds. Rows (R1,5), (R1,7), (R1,5) give R1 → {table 5, table 7}. A
				// TableID that no repository table carries throws KeyNotFoundException.
				if (result.ContainsKey(code))
					((HashSet<ITable>)result[code]).Add(tableIdsToTables[tableId]);
				else
					result.Add(code, new HashSet<ITable> { tableIdsToTables[tableId] });
			}
			return result;
		}

		/// <inheritdoc />
		public IEnumerable<IValidationRule> GetValidationRules()
		{
			var result = new List<IValidationRule>();
			using var cmd = DatabaseConnectionHelper.AddParameter(DatabaseConnectionHelper.CreateCommand(_dbConnection, @"SELECT DISTINCT vre.ValidationCode,
                vrt.Severity,
                vre.IsEnabled,
                ifNull(vres.IsEnabled, vre.IsEnabled) 
  FROM vValidationRuleExpressions vre
       JOIN
       vValidationRuleTables vrt ON vre.ValidationID = vrt.ValidationID
       LEFT OUTER JOIN
       ValidationRuleEnabledSetting vres ON vres.ValidationRuleCode = vre.ValidationCode AND 
                                            (vres.ValidationContainerName = @ValidationRuleDatabaseName OR 
                                             vres.ValidationContainerName IS NULL);"), "@ValidationRuleDatabaseName", _validationRuleDatabaseName);

			using var reader = cmd.ExecuteReader();
			while (reader.Read())
				result.Add(GetValidationRuleFromReader(reader));
			return result;
		}

		/// <inheritdoc />
		public IEnumerable<IValidationRule> GetValidationRules(IReport report)
		{
			var result = new List<IValidationRule>();
			using var cmd = DatabaseConnectionHelper.AddParameter(DatabaseConnectionHelper.AddParameter(DatabaseConnectionHelper.AddParameter(DatabaseConnectionHelper.CreateCommand(_dbConnection, @"SELECT vre.ValidationCode,
                vrt.Severity,
                vre.IsEnabled,
                ifNull(vres.IsEnabled, vre.IsEnabled) 
  FROM vValidationRuleExpressions vre
       JOIN
       vValidationRuleTables vrt ON vre.ValidationID = vrt.ValidationID
       LEFT OUTER JOIN
       ValidationRuleEnabledSetting vres ON vres.ValidationRuleCode = vre.ValidationCode AND 
                                            (vres.ValidationContainerName = @ContainerName OR 
                                             vres.ValidationContainerName IS NULL) 
       LEFT OUTER JOIN
       vValidationRuleToPrerequisites vrtp ON vrtp.ValidationID = vre.ValidationID
       LEFT OUTER JOIN
       PrerequisitesResults Pre ON Pre.PrerequisitesID = vrtp.ValidationRulePrerequisitesID AND 
                                   ifnull(Pre.InstanceID, -1) = @InstanceId
 WHERE ifnull(Pre.Result, -1) = 1 AND 
       vrt.ModuleID = @ModuleId
UNION
SELECT vre.ValidationCode,
                vrt.Severity,
                vre.IsEnabled,
                ifNull(vres.IsEnabled, vre.IsEnabled) 
  FROM vValidationRuleExpressions vre
       JOIN
       vValidationRuleTables vrt ON vre.ValidationID = vrt.ValidationID
       LEFT OUTER JOIN
       ValidationRuleEnabledSetting vres ON vres.ValidationRuleCode = vre.ValidationCode AND 
                                            (vres.ValidationContainerName = @ContainerName OR 
                                             vres.ValidationContainerName IS NULL) 
       LEFT OUTER JOIN
       vValidationRuleToPrerequisites vrtp ON vrtp.ValidationID = vre.ValidationID
 WHERE vrtp.ValidationId IS NULL AND 
       vrt.ModuleID = @ModuleId;"), "@ContainerName", _validationRuleDatabaseName), "@InstanceId", report.InstanceId), "@ModuleId", report.Module.ExternalCodes["DatabaseID"]);

			using var reader = cmd.ExecuteReader();
			while (reader.Read())
				result.Add(GetValidationRuleFromReader(reader));
			return result;
		}

		/// <inheritdoc />
		public IEnumerable<IValidationRule> GetValidationRules(IReport report, TableCode tableCode)
		{
			var result = new List<IValidationRule>();
			using var cmd = DatabaseConnectionHelper.AddParameter(DatabaseConnectionHelper.AddParameter(DatabaseConnectionHelper.AddParameter(DatabaseConnectionHelper.AddParameter(DatabaseConnectionHelper.CreateCommand(_dbConnection, @"SELECT vre.ValidationCode,
                vrt.Severity,
                vre.IsEnabled,
                ifNull(vres.IsEnabled, vre.IsEnabled) 
  FROM vValidationRuleExpressions vre
       JOIN
       vValidationRuleTables vrt ON vre.ValidationID = vrt.ValidationID
       LEFT OUTER JOIN
       ValidationRuleEnabledSetting vres ON vres.ValidationRuleCode = vre.ValidationCode AND 
                                            (vres.ValidationContainerName = @ContainerName OR 
                                             vres.ValidationContainerName IS NULL) 
       LEFT OUTER JOIN
       vValidationRuleToPrerequisites vrtp ON vrtp.ValidationID = vre.ValidationID
       LEFT OUTER JOIN
       PrerequisitesResults Pre ON Pre.PrerequisitesID = vrtp.ValidationRulePrerequisitesID AND 
                                   ifnull(Pre.InstanceID, -1) = @InstanceId
 WHERE ifnull(Pre.Result, -1) = 1 AND 
       vrt.ModuleID = @ModuleId AND 
       vrt.TableID = @TableId
UNION
SELECT vre.ValidationCode,
                vrt.Severity,
                vre.IsEnabled,
                ifNull(vres.IsEnabled, vre.IsEnabled) 
  FROM vValidationRuleExpressions vre
       JOIN
       vValidationRuleTables vrt ON vre.ValidationID = vrt.ValidationID
       LEFT OUTER JOIN
       ValidationRuleEnabledSetting vres ON vres.ValidationRuleCode = vre.ValidationCode AND 
                                            (vres.ValidationContainerName = @ContainerName OR 
                                             vres.ValidationContainerName IS NULL) 
       LEFT OUTER JOIN
       vValidationRuleToPrerequisites vrtp ON vrtp.ValidationID = vre.ValidationID
 WHERE vrtp.ValidationId IS NULL AND 
       vrt.ModuleID = @ModuleId AND 
       vrt.TableID = @TableId;"), "@ContainerName", _validationRuleDatabaseName), "@InstanceId", report.InstanceId), "@ModuleId", report.Module.ExternalCodes["DatabaseID"]), "@TableId", _tableRepository.GetByCode(tableCode).ExternalCodes["DatabaseID"]);

			using var reader = cmd.ExecuteReader();
			while (reader.Read())
				result.Add(GetValidationRuleFromReader(reader));
			return result;
		}

		/// <summary>
		/// Expects columns in the order code, severity, default enabled flag, effective enabled
		/// flag. On a cache hit, the cached rule is wrapped with this row's enabled flag and
		/// severity. Otherwise a new rule takes its SQL and message from the lazy query map and its
		/// tables from _tables, and is then cached.
		/// </summary>
		private IValidationRule GetValidationRuleFromReader(IDataReader reader)
		{
			var code = reader.GetString(0);
			var severity = reader.GetString(1);
			var isDefaultEnabled = reader.GetBoolean(2);
			var isEnabled = reader.GetBoolean(3);
			if (_validationRulesCache.ContainsKey(code))
				return new ExtendedValidationRule(_validationRulesCache[code], isEnabled, severity);
			// First access to the query map triggers both the count query and the full query load.
			var errorMessage = _validationRulesQueries.Value[code].Item2;
			var sql = _validationRulesQueries.Value[code].Item1;
			var tables = _tables[code];
			var validationRule = new ValidationRule(code, errorMessage, severity, isEnabled, isDefaultEnabled, tables, sql);
			_validationRulesCache.Add(code, validationRule);
			return validationRule;
		}

		/// <inheritdoc />
		public IValidationRule UpdateIsEnabled(IValidationRule validationRule, bool newIsEnabledValue)
		{
			using var cmd = DatabaseConnectionHelper.AddParameter(DatabaseConnectionHelper.AddParameter(DatabaseConnectionHelper.AddParameter(
				DatabaseConnectionHelper.CreateCommand(_dbConnection, @"INSERT OR IGNORE INTO ValidationRuleEnabledSetting (ValidationContainerName, IsEnabled, ValidationRuleCode) VALUES (
                                                       @ValidationRuleDatabaseName,
                                                       @NewIsEnabled,
                                                       @ValidationRuleCode
                                                   );

UPDATE ValidationRuleEnabledSetting
   SET IsEnabled = @NewIsEnabled
 WHERE ValidationContainerName = @ValidationRuleDatabaseName AND 
       ValidationRuleCode = @ValidationRuleCode;"), "@ValidationRuleDatabaseName", _validationRuleDatabaseName), "@ValidationRuleCode", validationRule.Code), "@NewIsEnabled", newIsEnabledValue);

			cmd.ExecuteNonQuery();
			var result = new ExtendedValidationRule(validationRule, newIsEnabledValue, validationRule.Severity);
			// Only codes already cached are replaced; an uncached code is left to be built on its
			// next read.
			if (_validationRulesCache.ContainsKey(validationRule.Code))
				_validationRulesCache[validationRule.Code] = result;
			return result;
		}

		/// <inheritdoc />
		public bool HasCrossReportValidations(IReport report)
		{
			return GetReportValidationReferenceIndicators(report).Any();
		}

		/// <inheritdoc />
		public IReport GetReferencedReport(IReport mainReport, IReferenceIndicator referenceIndicator)
		{
			return GetReportValidationReferenceIndicators(mainReport)
				.FirstOrDefault(x => x.ReferenceIndicator.Equals(referenceIndicator))
				?.ReferencedReport;
		}

		/// <inheritdoc />
		public IEnumerable<IReportReferenceIndicator> GetReportValidationReferenceIndicators(IReport mainReport)
		{
			using var command = DatabaseConnectionHelper.AddParameter(DatabaseConnectionHelper.AddParameter(DatabaseConnectionHelper.CreateCommand(_dbConnection, @"SELECT DISTINCT ri.ID,
                drd.ReferencedInstanceID,
                ri.ReferenceIndicator
  FROM vValidationRuleTables vrt
       JOIN
       vValidationReferenceIndicator vri ON vri.ValidationID = vrt.ValidationID
       JOIN
       vReferenceIndicator ri ON ri.ID = vri.ReferenceIndicatorID
       LEFT JOIN
       dInstanceReferenceIndicator drd ON drd.MainInstanceID = @InstanceId AND 
                                          drd.ReferenceIndicatorID = vri.ReferenceIndicatorID
WHERE vrt.ModuleID = @ModuleId;"), "@InstanceId", mainReport.InstanceId), "@ModuleId", mainReport.Module.ExternalCodes["DatabaseID"]);

			using var reader = command.ExecuteReader();
			while (reader.Read())
			{
				var referenceIndicatorID = reader.GetInt32(0);
				var referenceIndicator = reader.GetString(2);
				// NULL comes from the LEFT JOIN when no link is stored for this main instance and
				// indicator.
				var reportId = reader.IsDBNull(1) ? default(int?) : reader.GetInt32(1);

				// Single throws if the stored instance id matches no report or more than one.
				// GetAllReports is called again for each linked row.
				yield return new ReportReferenceIndicator(new ReferenceIndicator(referenceIndicatorID, referenceIndicator), mainReport, reportId is not null ? _reportRepository.GetAllReports().Single(x => x.InstanceId == reportId) : null);
			}
		}

		/// <inheritdoc />
		public IReportReferenceIndicator UpdateReportValidationReferenceIndicator(IReportReferenceIndicator reportValidationReferenceIndicator, IReport referencedReport)
		{
			if (referencedReport is not null)
				return UpdateReferencedInstance(reportValidationReferenceIndicator, referencedReport);
			return DeleteReferencedInstance(reportValidationReferenceIndicator);
		}

		/// <summary>
		/// INSERT OR REPLACE writes the link, and the UPDATE then sets ReferencedInstanceID on the
		/// row for this main instance and indicator. The returned object copies the indicator with
		/// the new referenced report.
		/// </summary>
		private IReportReferenceIndicator UpdateReferencedInstance(IReportReferenceIndicator reportValidationReferenceIndicator, IReport referencedReport)
		{
			using var command = DatabaseConnectionHelper.AddParameter(
				DatabaseConnectionHelper.AddParameter(
					DatabaseConnectionHelper.AddParameter(
						DatabaseConnectionHelper.CreateCommand(_dbConnection, @"INSERT OR REPLACE INTO dInstanceReferenceIndicator (MainInstanceID, ReferencedInstanceID, ReferenceIndicatorID) VALUES (@MainInstanceId, @ReferencedInstanceId, @ReferenceIndicatorId); UPDATE dInstanceReferenceIndicator SET ReferencedInstanceID = @ReferencedInstanceId WHERE MainInstanceID = @MainInstanceId AND ReferenceIndicatorID = @ReferenceIndicatorId;"),
						"@MainInstanceId",
						reportValidationReferenceIndicator.MainReport.InstanceId),
					"@ReferencedInstanceId",
					referencedReport.InstanceId),
				"@ReferenceIndicatorId",
				reportValidationReferenceIndicator.ReferenceIndicator.ID);

			command.ExecuteNonQuery();
			return new ReportReferenceIndicator(reportValidationReferenceIndicator, referencedReport);
		}

		/// <summary>
		/// Deleting when no row matches leaves the table unchanged and still returns the indicator
		/// with no referenced report.
		/// </summary>
		private IReportReferenceIndicator DeleteReferencedInstance(IReportReferenceIndicator reportValidationReferenceIndicator)
		{
			using var deleteCommand = DatabaseConnectionHelper.AddParameter(
				DatabaseConnectionHelper.AddParameter(
					DatabaseConnectionHelper.CreateCommand(_dbConnection, @"DELETE FROM dInstanceReferenceIndicator WHERE MainInstanceID = @MainInstanceID AND ReferenceIndicatorID = @ReferenceIndicatorID;"),
					"@MainInstanceID",
					reportValidationReferenceIndicator.MainReport.InstanceId),
				"@ReferenceIndicatorID",
				reportValidationReferenceIndicator.ReferenceIndicator.ID);

			deleteCommand.ExecuteNonQuery();
			return new ReportReferenceIndicator(reportValidationReferenceIndicator, null);
		}

		/// <inheritdoc />
		public IEnumerable<IReport> GetPossibleReferencedReports(IReport mainReport, IReferenceIndicator referenceIndicator)
		{
			var possibleInstanceIDs = new HashSet<int>();
			using var command = DatabaseConnectionHelper.AddParameter(DatabaseConnectionHelper.AddParameter(DatabaseConnectionHelper.CreateCommand(_dbConnection, @"SELECT DISTINCT i.InstanceID
  FROM vValidationRuleTables vrt
       JOIN
       vValidationRuleRelativeTaxonomy rel ON vrt.ValidationID = rel.ValidationID
       JOIN
       vValidationReferenceIndicator vri ON vri.ValidationID = rel.ValidationID
       JOIN
       mModule m ON m.TaxonomyID = rel.TaxonomyID
       JOIN
       dInstance i ON m.ModuleID = i.ModuleID
 WHERE vrt.ModuleID = @ModuleId AND 
       vri.ReferenceIndicatorID = @ReferenceIndicatorId;"), "@ReferenceIndicatorId", referenceIndicator.ID), "@ModuleId", mainReport.Module.ExternalCodes["DatabaseID"]);

			using var reader = command.ExecuteReader();
			while (reader.Read())
			{
				possibleInstanceIDs.Add(reader.GetInt32(0));
			}

			// The main report's own instance is removed, so a report is never offered as its own
			// reference.
			possibleInstanceIDs.Remove(mainReport.InstanceId);
			// Keeps the order of GetAllReports and copies the result into a list, so it does not
			// depend on the disposed reader.
			return _reportRepository.GetAllReports().Where(r => possibleInstanceIDs.Contains(r.InstanceId)).ToList();
		}
	}
}
