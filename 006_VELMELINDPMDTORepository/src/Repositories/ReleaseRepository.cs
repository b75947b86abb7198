/*
 * Serves releases keyed by ReleaseCode. With only a constructor here, every lookup comes from
 * RepositoryBase, built with the mapper and logger.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories
{
    public class ReleaseRepository : RepositoryBase<IRelease, ReleaseCode>, IReleaseRepository
    {
        #region Constructors

        public ReleaseRepository(IMapper mapper, ILogger<RepositoryBase<IRelease, ReleaseCode>> logger) : base(mapper, logger)
        {
        }

        #endregion Constructors
    }
}
