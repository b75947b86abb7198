using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.DTO.Repository.Repositories;


namespace VELMELIN.Particles.ImportExport.DatapointList.Import.ModelHelpers;

/// <summary>
/// Dimension resolver
/// </summary>
public sealed class DimensionResolver : DtoResolver<IDimension, DimensionCode>, IDimensionResolver {
	/// <summary>
	/// <see cref="DimensionResolver"/> class constructor
	/// </summary>
	/// <param name="dimensionRepository">The dimension repository</param>
	/// <param name="labelRepository">The label repository</param>
	/// <param name="hierarchyNodeRepository">The hierarchy node repository</param>
	public DimensionResolver(IDimensionRepository dimensionRepository, ILabelRepository labelRepository, IHierarchyNodeRepository hierarchyNodeRepository) : base(dimensionRepository, labelRepository, hierarchyNodeRepository) { }
}
