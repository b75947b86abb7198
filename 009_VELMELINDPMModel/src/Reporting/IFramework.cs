/*
 * Framework concept with a string code, grouping taxonomies.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Model.Reporting;

public interface IFramework : IConcept<string>
{
	IEnumerable<ITaxonomy> Taxonomies { get; }
}
