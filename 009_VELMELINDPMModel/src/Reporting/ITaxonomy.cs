/*
 * Taxonomy coded by TaxonomyCode, with its modules, an optional publication date and a technical
 * standard.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Model.Reporting;

public interface ITaxonomy : IConcept<TaxonomyCode>
{
	IEnumerable<IModule> Modules { get; }
	DateTime? PublicationDate { get; }
	string TechnicalStandard { get; }
}
