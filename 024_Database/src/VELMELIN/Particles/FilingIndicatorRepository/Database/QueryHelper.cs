/*
 * Provides SqlKata extension methods that start a query on dFilingIndicator and add equality
 * filters on InstanceID and TableID. Callers chain these methods before calling Get, Update,
 * Insert or Delete.
 */
using VELMELIN.Particles.ReportRepository;
using SqlKata;
using SqlKata.Execution;

namespace VELMELIN.Particles.FilingIndicatorRepository.Database;

internal static class QueryHelper
{
    public static Query FromFilingIndicator(this QueryFactory queryFactory)
    {
        return queryFactory.Query("dFilingIndicator");
    }

    public static Query WhereInstanceId(this Query query, IFilingIndicator filingIndicator)
    {
        return query.WhereInstanceId(filingIndicator.Report);
    }

    public static Query WhereInstanceId(this Query query, IReport report)
    {
        return query.Where("InstanceID", report.InstanceId);
    }

    public static Query WhereTableId(this Query query, IFilingIndicator filingIndicator)
    {
        // Passes the DatabaseID code as stored, without the Convert.ToInt32 that
        // DatabaseFilingIndicator applies.
        return query.Where("TableID", filingIndicator.Table.ExternalCodes["DatabaseID"]);
    }
}
