/*
 * Reads the instance row for one source instance, joined with its module code. It resolves the
 * entity identifier and module against the dimension mappings already loaded, and yields each
 * result as a Report. Rows are produced lazily while the caller enumerates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ETLHelpers;
using log4net;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ReportETLs
{
    class ReportExtractor
    {
        /// <summary>
        /// Columns are read by ordinal, so their order here must match the
        /// GetString/GetDateTime/GetInt32 indexes in ExtractReports.
        /// </summary>
        private const string SELECT_SOURCE_QUERY = @"SELECT i.EntityName, i.PeriodEndDateOrInstant, i.EntityIdentifier, i.EntityScheme, m.ModuleCode, i.InstanceID FROM dInstance i join mModule m on i.ModuleID = m.ModuleID WHERE i.InstanceID = ?;";

        private readonly ILog _logger;

        public ReportExtractor()
        {
            _logger = LogManager.GetLogger(GetType());
        }

        /// <summary>
        /// This is an iterator, so the query runs only once enumeration starts, and the reader is
        /// disposed when enumeration ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<Report> ExtractReports(IDatabase sourceDatabase, DimensionMappingHelper dimensionMappingHelper, int baseInstanceID)
        {
            using (var reader = sourceDatabase.ExecuteReader(SELECT_SOURCE_QUERY, baseInstanceID))
            {
                while (reader.Read())
                {
                    var identifier = reader.GetString(2);
                    var scheme = reader.GetString(3);
                    
                    var moduleCode = reader.GetString(4);

                    var instance = reader.GetInt32(5);
                    
                    // Single throws if no dimension entry, or more than one, matches both
                    // identifier and scheme, so the entity identifier ETL must already have loaded
                    // this pair.
                    var entityIdentifier = dimensionMappingHelper.EntityIdentifiers.Keys
                        .Single(x => x.Identifier == identifier && x.Scheme == scheme);

                    // Likewise throws unless exactly one loaded module has this code.
                    var module = dimensionMappingHelper.Modules.Keys
                        .Single(x => x.Code == moduleCode);
                    
                    var report = new Report(reader.GetString(0), reader.GetDateTime(1), entityIdentifier, module, instance);
                    
                    if (_logger.IsDebugEnabled)
                    {
                        _logger.DebugFormat("Extracted report {0}", report);
                    }
                    
                    yield return report;
                }
            }
        }
    }
}
