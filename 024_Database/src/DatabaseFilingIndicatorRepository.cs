/*
 * Reads and writes a report's filing indicators in the dFilingIndicator table, using the extension
 * methods in QueryHelper and mapping each stored TableID to a module table through that table's
 * "DatabaseID" external code. Reading combines the stored rows, which are marked reported, with
 * unreported, unfiled entries for the module's tables that have no row. Writing chooses delete,
 * update or insert from the requested IsReported flag and from whether a row already exists. Each
 * write then reloads the full set, so the caller gets back the indicator as now stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.Particles.ReportRepository;
using Microsoft.Extensions.Logging;
using SqlKata.Execution;
using VELMELIN.DPM.DTO.Repository; namespace VELMELIN.Particles.FilingIndicatorRepository.Database;

public sealed class DatabaseFilingIndicatorRepository : IFilingIndicatorRepository
{
    private readonly QueryFactory _queryFactory;

    private readonly ITableRepository _tableRepository;

    private readonly ILogger _logger;

    public DatabaseFilingIndicatorRepository(QueryFactory queryFactory, ITableRepository tableRepository, ILogger<DatabaseFilingIndicatorRepository> logger)
    {
        _queryFactory = queryFactory;
        _tableRepository = tableRepository;
        _logger = logger;
    }

    public IEnumerable<IFilingIndicator> GetFilingIndicatorsForReport(IReport report)
    {
        if (_logger.IsEnabled(LogLevel.Debug))
            _logger.LogDebug("Fetching filing indicators for report {report}.", report);
        // Two tables with the same database ID make ToDictionary throw.
        Dictionary<int, ITable> tables = _tableRepository.GetByParent(report.Module.ModuleCode).ToDictionary(x => Convert.ToInt32(x.ExternalCodes["DatabaseID"]), x => x);
        HashSet<IFilingIndicator> filingIndicators = new HashSet<IFilingIndicator>();
        // A stored row whose TableID is not among this module's tables makes the dictionary lookup
        // throw KeyNotFoundException.
        foreach (var databaseFilingIndicator in _queryFactory.FromFilingIndicator().WhereInstanceId(report).Get<DatabaseFilingIndicator>())
            filingIndicators.Add(new FilingIndicator(true, databaseFilingIndicator.Filed, tables[databaseFilingIndicator.TableID], report));
        // ToList is needed because the Select reads filingIndicators lazily; without it, adding to
        // the set during the loop would throw.
        foreach (var table in tables.Values.Except(filingIndicators.Select(x => x.Table)).ToList())
            filingIndicators.Add(new FilingIndicator(false, false, table, report));
        return filingIndicators;
    }

    public IFilingIndicator SetFilingIndicator(IFilingIndicator filingIndicator)
    {
        // If IsReported is false, the row is deleted. If it is true and a row already exists, the
        // row is updated; otherwise a row is inserted. The existence check reloads every indicator
        // for the report.
        return !filingIndicator.IsReported ? DeleteFilingIndicator(filingIndicator) : GetFilingIndicatorByTable(filingIndicator.Report, filingIndicator.Table).IsReported ? UpdateFilingIndicator(filingIndicator) : InsertFilingIndicator(filingIndicator);
    }

    private IFilingIndicator DeleteFilingIndicator(IFilingIndicator filingIndicator)
    {
        if (_logger.IsEnabled(LogLevel.Debug))
            _logger.LogDebug("Deleting filing indicator {filingIndicator}.", filingIndicator);
        _queryFactory.FromFilingIndicator().WhereInstanceId(filingIndicator).WhereTableId(filingIndicator).AsDelete().Delete();
        // After the delete, the table comes back as a placeholder with IsReported and IsFiled both
        // false.
        return GetFilingIndicatorByTable(filingIndicator.Report, filingIndicator.Table);
    }

    private IFilingIndicator UpdateFilingIndicator(IFilingIndicator filingIndicator)
    {
        if (_logger.IsEnabled(LogLevel.Debug))
            _logger.LogDebug("Updating filing indicator {filingIndicator}.", filingIndicator);
        _queryFactory.FromFilingIndicator().WhereInstanceId(filingIndicator).WhereTableId(filingIndicator).Update(new DatabaseFilingIndicator(filingIndicator));
        return GetFilingIndicatorByTable(filingIndicator.Report, filingIndicator.Table);
    }

    private IFilingIndicator InsertFilingIndicator(IFilingIndicator filingIndicator)
    {
        if (_logger.IsEnabled(LogLevel.Debug))
            _logger.LogDebug("Inserting filing indicator {filingIndicator}.", filingIndicator);
        _queryFactory.FromFilingIndicator().Insert(new DatabaseFilingIndicator(filingIndicator));
        return GetFilingIndicatorByTable(filingIndicator.Report, filingIndicator.Table);
    }

    private IFilingIndicator GetFilingIndicatorByTable(IReport report, ITable table)
    {
        // Single throws if the table is not one of the report module's tables.
        return GetFilingIndicatorsForReport(report).Single(x => x.Table.Equals(table));
    }
}
