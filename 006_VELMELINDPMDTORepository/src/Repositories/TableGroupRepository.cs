/*
 * Serves table groups keyed by TableGroupCode. It adds no members, so lookup behaviour comes
 * entirely from RepositoryBase, which is set up from the injected mapper and logger.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories
{
    public class TableGroupRepository : RepositoryBase<ITableGroup, TableGroupCode>, ITableGroupRepository
    {
        #region Constructors

        public TableGroupRepository(IMapper mapper, ILogger<RepositoryBase<ITableGroup, TableGroupCode>> logger) : base(mapper, logger)
        {
        }

        #endregion Constructors
    }
}
