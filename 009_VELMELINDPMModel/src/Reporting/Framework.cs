using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Model.Reporting;

/// <summary>
/// Corresponds to a Framework.
/// </summary>
public sealed class Framework(IEnumerable<ITaxonomy> taxonomies, IConcept<string> concept)
    : Concept<string>(concept), IFramework
{
    /// <inheritdoc />
    public IEnumerable<ITaxonomy> Taxonomies { get; } = taxonomies;
}
