/*
 * Repository of dimensions keyed by DimensionCode; the constructor only forwards the mapper and
 * the base-typed logger, so any query logic lives in RepositoryBase.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories;

public class DimensionRepository : RepositoryBase<IDimension, DimensionCode>, IDimensionRepository
{
    public DimensionRepository(IMapper mapper, ILogger<RepositoryBase<IDimension, DimensionCode>> logger) : base(mapper, logger)
    {
    }
}
