/*
 * Builds, for one report, a lookup from the DDS structure of each table in the report's module to
 * a repository bound to that report and structure. The table repository supplies the tables for
 * the module code. Each table code goes to the structure factory, and that structure, with the
 * report, goes to the repository factory.
 */
namespace VELMELIN.Particles.DDS.MappingUtility;

using DPM.DTO.Model.Codes.Reporting.Tables;

using DDS.Repository;
using DDS.Repository.Factory;
using DDS.Structure;
using DDS.Structure.Factory;

using Microsoft.Extensions.Logging;

using ReportRepository;

using DtoModel = VELMELIN.DPM.DTO.Model;
using DtoRepository = VELMELIN.DPM.DTO.Repository;

public sealed class DdsMappingUtility : IDdsMappingUtility
{
    private readonly ILogger _logger;
    private readonly DtoRepository::ITableRepository _tableRepository;
    private readonly IDdsStructureFactory _ddsStructureFactory;
    private readonly IDdsRepositoryFactory _ddsRepositoryFactory;

    public DdsMappingUtility(ILogger<DdsMappingUtility> logger, DtoRepository::ITableRepository tableRepository, IDdsStructureFactory ddsStructureFactory, IDdsRepositoryFactory ddsRepositoryFactory)
    {
        this._logger = logger;
        this._tableRepository = tableRepository;
        this._ddsStructureFactory = ddsStructureFactory;
        this._ddsRepositoryFactory = ddsRepositoryFactory;
    }

    public
        IReadOnlyDictionary<IDdsStructure, IDdsRepository>
        GetDdsMapping(IReport report)
    {
        var result = new Dictionary<IDdsStructure, IDdsRepository>();

        // Gives one entry per returned table; when the module has no tables, an empty dictionary
        // is returned.
        foreach (DtoModel::Reporting.Tables.ITable table in this._tableRepository.GetByParent(report.Module.ModuleCode))
        {
            if (this._logger.IsEnabled(LogLevel.Debug))
            {
                this._logger.LogDebug("Creating DDS mapping for table {table}.", table);
            }

            IDdsStructure ddsStructure = this._ddsStructureFactory
                                             .GetDdsStructureForTable(table.TableCode);

            IDdsRepository ddsRepository = this._ddsRepositoryFactory
                                               .GetRepository(report, ddsStructure);

            // Add throws if two tables yield structures that compare equal as keys, so the whole
            // mapping fails rather than keeping either.
            result.Add(ddsStructure, ddsRepository);
        }

        return result;
    }
}
