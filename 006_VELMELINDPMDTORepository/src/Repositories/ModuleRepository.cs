/*
 * Serves modules keyed by ModuleCode. It declares nothing beyond a constructor, so retrieval
 * behaviour lives wholly in RepositoryBase, configured with the injected mapper and logger.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories
{
    public class ModuleRepository : RepositoryBase<IModule, ModuleCode>, IModuleRepository
    {
        #region Constructors

        public ModuleRepository(IMapper mapper, ILogger<RepositoryBase<IModule, ModuleCode>> logger) : base(mapper, logger)
        {
        }

        #endregion Constructors
    }
}
