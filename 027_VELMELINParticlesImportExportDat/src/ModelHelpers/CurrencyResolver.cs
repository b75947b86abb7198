using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.DTO.Repository.Repositories;
using VELMELIN.DPM.Model.Codes;


namespace VELMELIN.Particles.ImportExport.DatapointList.Import.ModelHelpers;

/// <summary>
/// Currency resolver
/// </summary>
public class CurrencyResolver : DtoResolver<ICurrencyMember, MemberCode>, ICurrencyResolver {
	/// <summary>
	/// <see cref="CurrencyResolver"/> class constructor
	/// </summary>
	/// <param name="currencyRepository">The currency repository</param>
	/// <param name="labelRepository">The label repository</param>
	/// <param name="hierarchyNodeRepository">The hierarchy node repository</param>
	public CurrencyResolver(ICurrencyMemberRepository currencyRepository, ILabelRepository labelRepository, IHierarchyNodeRepository hierarchyNodeRepository) : base(currencyRepository, labelRepository, hierarchyNodeRepository) { }

	/// <summary>
	/// Returns the QName of a Dictionary concepts
	/// </summary>
	/// <param name="concept">The Dictionary concept</param>
	/// <returns>Returns the QName</returns>
	protected override QName GetQname(ICurrencyMember concept) => concept.ISOCurrencyCode;
}
