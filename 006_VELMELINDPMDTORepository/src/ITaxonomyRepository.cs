using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Reporting;

namespace VELMELIN.DPM.DTO.Repository;

/// <summary>
/// Taxonomies by code.
/// </summary>
public interface ITaxonomyRepository : IRepository<ITaxonomy, TaxonomyCode>
{
}
