using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Model.Reporting;

/// <summary>
/// Corresponds to a taxonomy.
/// </summary>
public sealed class Taxonomy(
    IEnumerable<IModule> modules,
    DateTime? publicationDate,
    string? technicalStandard,
    IConcept<TaxonomyCode> concept)
    : Concept<TaxonomyCode>(concept), ITaxonomy
{
    /// <inheritdoc />
    public IEnumerable<IModule> Modules { get; } = modules;

    /// <inheritdoc />
    public DateTime? PublicationDate { get; } = publicationDate;

    /// <inheritdoc />
    public string? TechnicalStandard { get; } = technicalStandard;
}
