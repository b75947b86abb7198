/*
 * Repository of table axes keyed by AxisCode; it adds no members and passes the mapper and a
 * logger typed on the closed base class to RepositoryBase.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories;

public class AxisRepository : RepositoryBase<IAxis, AxisCode>,
                              IAxisRepository
{
    public AxisRepository(IMapper mapper, ILogger<RepositoryBase<IAxis, AxisCode>> logger) : base(mapper, logger)
    {
    }
}
