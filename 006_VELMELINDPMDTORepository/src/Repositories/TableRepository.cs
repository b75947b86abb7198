/*
 * Serves tables keyed by TableCode. Unlike the sibling repositories, it passes the base class an
 * extra map obtained from mapper.GetModuleToTableMap(), and adds no members of its own.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories
{
    public class TableRepository : RepositoryBase<ITable, TableCode>, ITableRepository
    {
        #region Constructors

        public TableRepository(IMapper mapper, ILogger<RepositoryBase<ITable, TableCode>> logger) : base(mapper, logger, mapper.GetModuleToTableMap())
        {
        }

        #endregion Constructors
    }
}
