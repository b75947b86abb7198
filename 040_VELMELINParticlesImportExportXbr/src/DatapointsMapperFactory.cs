/*
 * Builds the datapoint mapper that matches a table mapping type. The repositories, QName helper
 * and logger are injected once, and each new mapper receives only what it needs. Row/column
 * mappers get just the ordinate repository, while the dimension-based mapper gets the
 * categorisation and dimension repositories, the QName helper and its logger. The DORA row/column
 * mapper differs from the plain one only through the equality comparer it overrides.
 */
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.Interfaces;
using VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.RowColumnBasedMapping;
using DimensionDatapointsMapper =
    VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.DimensionBasedMapping.DimensionDatapointsMapper;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;

public class DatapointsMapperFactory : IFactory<IDatapointsMapper>
{
    private readonly ICategorisationRepository _categorisationRepository;
    private readonly IDimensionRepository _dimensionRepository;
    private readonly ILogger<DimensionDatapointsMapper> _dimensionLogger;
    private readonly IOrdinateRepository _ordinateRepository;
    private readonly IQNameMappingHelper _qnameMappingHelper;

    public DatapointsMapperFactory(
        IOrdinateRepository ordinateRepository,
        ICategorisationRepository categorisationRepository,
        IQNameMappingHelper qnameMappingHelper,
        IDimensionRepository dimensionRepository,
        ILogger<DimensionDatapointsMapper> dimensionLogger)
    {
        _ordinateRepository = ordinateRepository;
        _categorisationRepository = categorisationRepository;
        _qnameMappingHelper = qnameMappingHelper;
        _dimensionRepository = dimensionRepository;
        _dimensionLogger = dimensionLogger;
    }

    /// <summary>
    /// Every call creates a new mapper, and any enum value outside the three handled ones throws
    /// ArgumentException naming that value.
    /// </summary>
    public IDatapointsMapper CreateObject(TableMappingType mappingType)
    {
        return mappingType switch
        {
            TableMappingType.RcBased => new RCDatapointMapper(_ordinateRepository),
            TableMappingType.DimensionsBased => new DimensionDatapointsMapper(_categorisationRepository, _qnameMappingHelper,
                _dimensionLogger, _dimensionRepository),
            TableMappingType.DoraRcBased => new DoraRCDatapointMapper(_ordinateRepository),
            _ => throw new ArgumentException($"Unknown table mapping type: {mappingType}")
        };
    }
}
