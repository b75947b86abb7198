/*
 * Repository of table ordinates keyed by OrdinateCode, implementing IOrdinateRepository;
 * construction requires an IMapper and a logger typed on the closed base, both passed to
 * RepositoryBase unchanged.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories;

public class OrdinateRepository : RepositoryBase<IOrdinate, OrdinateCode>,
                                  IOrdinateRepository
{
    public OrdinateRepository(IMapper mapper, ILogger<RepositoryBase<IOrdinate, OrdinateCode>> logger) : base(mapper, logger)
    {
    }
}
