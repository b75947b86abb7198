/*
 * Serves frameworks keyed by FrameworkCode. It adds no members, so all lookup behaviour is
 * inherited from RepositoryBase, which is set up with the mapper and logger passed in.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories
{
    public class FrameworkRepository : RepositoryBase<IFramework, FrameworkCode>, IFrameworkRepository
    {
        #region Constructors

        public FrameworkRepository(IMapper mapper, ILogger<RepositoryBase<IFramework, FrameworkCode>> logger) : base(mapper, logger)
        {
        }

        #endregion Constructors
    }
}
