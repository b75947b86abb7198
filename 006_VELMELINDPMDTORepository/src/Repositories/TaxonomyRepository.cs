/*
 * Serves taxonomies keyed by TaxonomyCode. Only a constructor is declared, so every lookup is
 * inherited from RepositoryBase, configured with the mapper and logger supplied.
 */
using VELMELIN.DPM.DTO.Mapper;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using Microsoft.Extensions.Logging;

namespace VELMELIN.DPM.DTO.Repository.Repositories
{
    public class TaxonomyRepository : RepositoryBase<ITaxonomy, TaxonomyCode>, ITaxonomyRepository
    {
        #region Constructors

        public TaxonomyRepository(IMapper mapper, ILogger<RepositoryBase<ITaxonomy, TaxonomyCode>> logger) : base(mapper, logger)
        {
        }

        #endregion Constructors
    }
}
