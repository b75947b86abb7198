/*
 * Stores reports as rows of the dInstance table through SqlKata and turns rows back into IReport
 * objects. Writes map a report to column values: the module becomes its "DatabaseID" external
 * code, the date becomes "yyyy-MM-dd" text and the currency becomes its ISO code local name. Reads
 * select a fixed column list into DatabaseReport, then rebuild the module by searching the module
 * repository and the currency by ISO code lookup. Create and update read the row back after
 * writing. Delete reads the row before removing it and returns that earlier copy. Each of these
 * returns null when no row matches.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.DPM.DTO.Repository;
using SqlKata;
using SqlKata.Execution;

namespace VELMELIN.Particles.ReportRepository.Database
{
    public sealed class DatabaseReportRepository : IReportRepository
    {
        /// <summary>
        /// Dates are written in this form and parsed back with Convert.ToDateTime, so a report date
        /// of 31 March 2024 is stored as "2024-03-31".
        /// </summary>
        private const string REFERENCE_DATE_STRING_FORMAT = "yyyy-MM-dd";

        private const string TABLE_NAME = "dInstance";
        private const string INSTANCE_ID_COLUMN_NAME = "InstanceID";

        /// <summary>
        /// InstanceID is listed by its column name and the rest by DatabaseReport property names,
        /// so every selected column lands on a property of the same name.
        /// </summary>
        private readonly string[] _selectColumns = new string[] { INSTANCE_ID_COLUMN_NAME }
            .Concat(new string[] { nameof(DatabaseReport.ModuleID), nameof(DatabaseReport.FileName), nameof(DatabaseReport.EntityName),
                nameof(DatabaseReport.EntityScheme), nameof(DatabaseReport.EntityIdentifier), nameof(DatabaseReport.PeriodEndDateOrInstant),
                nameof(DatabaseReport.EntityCurrency), }
            ).ToArray();

        private readonly QueryFactory _queryFactory;
        private readonly IModuleRepository _moduleRepository;
        private readonly ICurrencyRepository _currencyRepository;

        public DatabaseReportRepository(QueryFactory queryFactory, IModuleRepository moduleRepository, ICurrencyRepository currencyRepository)
        {
            this._queryFactory = queryFactory;
            this._moduleRepository = moduleRepository;
            this._currencyRepository = currencyRepository;
        }

        public IReport CreateNewReport(IReport report)
        {
            // The GUID string becomes the stored file name; UpdateReport carries it forward
            // instead of replacing it.
            string generatedFileName = Guid.NewGuid().ToString();

            // InstanceID is left out so the database assigns it.
            var databaseReport = new Dictionary<string, object>()
            {
                { nameof(DatabaseReport.ModuleID), report.Module.ExternalCodes["DatabaseID"]},
                { nameof(DatabaseReport.FileName), generatedFileName},
                { nameof(DatabaseReport.EntityName), report.Name},
                { nameof(DatabaseReport.EntityScheme), report.Scheme},
                { nameof(DatabaseReport.EntityIdentifier), report.Identifier},
                { nameof(DatabaseReport.PeriodEndDateOrInstant), report.Date.ToString(REFERENCE_DATE_STRING_FORMAT)},
                { nameof(DatabaseReport.EntityCurrency), report.Currency.ISOCurrencyCode.LocalName},
            };

            // InsertGetId returns the generated key, and the row is then read back so the caller
            // gets the stored report with its new InstanceId.
            int generatedInstanceId = _queryFactory.Query(TABLE_NAME)
                .InsertGetId<int>(databaseReport);

            return GetReportById(generatedInstanceId);
        }

        public void CreateNewReport(IDraftReport draftReport)
        {
            // The draft is saved as an ordinary report, then given the InstanceId of the inserted
            // row.
            IReport newReport = CreateNewReport((IReport)draftReport);
            draftReport.SetInstanceId(newReport.InstanceId);
        }

        public IReport DeleteReport(IReport report)
        {
            // Get the report to be deleted.
            IReport reportToBeDeleted = GetReportById(report.InstanceId);

            // When no row exists, the method returns null without issuing a delete.
            if (reportToBeDeleted is not null)
            {
                // Delete the requested report.
                _queryFactory.Query(TABLE_NAME)
                    .Where(INSTANCE_ID_COLUMN_NAME, "=", report.InstanceId)
                    .AsDelete()
                    .Delete();

                /*
                 * This deletion is equivalent to the following SQL query:
                 * 
                 * DELETE FROM dInstance WHERE InstanceID = report.InstanceID
                 */

                return reportToBeDeleted;
            }

            return null;
        }

        public IEnumerable<IReport> GetAllReports()
        {
            List<IReport>? reports = new();

            // Every row goes through GetReport, so each row loads the full module list and makes
            // its own currency lookup.
            foreach (var databaseReport in _queryFactory.Query(TABLE_NAME)
                .Select(_selectColumns)
                .Get<DatabaseReport>())
                reports.Add(GetReport(databaseReport));

            return reports;
        }
 
        public IReport GetReportById(int instanceId)
        {
            var databaseReport = _queryFactory.Query(TABLE_NAME)
                .Select(_selectColumns)
                .Where(INSTANCE_ID_COLUMN_NAME, instanceId)
                .FirstOrDefault<DatabaseReport>();

            // Returns null when no row has that InstanceID.
            return databaseReport is null ? null : GetReport(databaseReport);
        }

        public IReport UpdateReport(IReport report)
        {
            // The whole row is rewritten; the stored file name, which the mapped record leaves
            // unset, is read first and carried over.
            DatabaseReport databaseReport = GetDatabaseReport(report);
            // If the row is missing, FileName comes back null and the update below matches
            // nothing, so the method returns null.
            databaseReport.FileName = _queryFactory.Query(TABLE_NAME).Where(INSTANCE_ID_COLUMN_NAME, report.InstanceId)
                .Select(nameof(DatabaseReport.FileName))
                .FirstOrDefault<string>();

            int updated = _queryFactory.Query(TABLE_NAME).Where(INSTANCE_ID_COLUMN_NAME, report.InstanceId)
                .Update(databaseReport);

            // Update returns the affected-row count; zero means no row had this InstanceId.
            return updated < 1 ? null : GetReportById(report.InstanceId);
        }

        private IReport GetReport(DatabaseReport databaseReport)
        {
            // Single throws unless exactly one module has a "DatabaseID" code equal to the row's
            // ModuleID.
            IModule? module = _moduleRepository.GetAll().Single(x => x.ExternalCodes["DatabaseID"].Equals(databaseReport.ModuleID));
            // The currency is found from the ISO code text stored in EntityCurrency.
            ICurrency? currency = _currencyRepository.GetByISOCode(databaseReport.EntityCurrency);

            // The stored "yyyy-MM-dd" text is parsed back into the report's DateTime.
            return new Report(databaseReport.InstanceID, module, databaseReport.EntityName, databaseReport.EntityScheme,
                databaseReport.EntityIdentifier, Convert.ToDateTime(databaseReport.PeriodEndDateOrInstant), currency);
        }

        private DatabaseReport GetDatabaseReport(IReport report)
        {
            // FileName stays null here, so callers that write this row must fill it in first;
            // ModuleID goes through Convert.ToInt32 to match the int column.
            return new DatabaseReport()
            {
                InstanceID = report.InstanceId,
                EntityCurrency = report.Currency.ISOCurrencyCode.LocalName,
                EntityIdentifier = report.Identifier,
                EntityScheme = report.Scheme,
                EntityName = report.Name,
                PeriodEndDateOrInstant = report.Date.ToString(REFERENCE_DATE_STRING_FORMAT),
                ModuleID = Convert.ToInt32(report.Module.ExternalCodes["DatabaseID"]),
            };
        }
    }
}
