/*
 * Serves table cells keyed by TableCellCode. It declares no members of its own, so every lookup
 * comes from RepositoryBase, which is built from the injected mapper and logger.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories
{
    public class CellRepository : RepositoryBase<ICell, TableCellCode>, ICellRepository
    {
        #region Constructors

        public CellRepository(IMapper mapper, ILogger<RepositoryBase<ICell, TableCellCode>> logger) : base(mapper, logger)
        {
        }

        #endregion Constructors
    }
}
