/*
 * Serves owners keyed by OwnerCode. All lookups are inherited from RepositoryBase, which receives
 * the mapper and logger.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Concepts;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories
{
    public class OwnerRepository : RepositoryBase<IOwner, OwnerCode>, IOwnerRepository
    {
        #region Constructors

        public OwnerRepository(IMapper mapper, ILogger<RepositoryBase<IOwner, OwnerCode>> logger) : base(mapper, logger)
        {
        }

        #endregion Constructors
    }
}
