using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Concepts;

namespace VELMELIN.DPM.DTO.Model.Reporting;

/// <summary>
/// Provides a concept that represents a <see cref="Framework"/> of <see cref="Module"/>.
/// </summary>
public interface ITaxonomy : IConcept, ITaxonomyCodeProvider
{
    /// <summary>
    /// The codes of the list of <see cref="Model.Reporting.Module"/> associated with this <see cref="Taxonomy"/>.
    /// </summary>
    IEnumerable<ModuleCode> ModuleCodes { get; }
    
    /// <summary>
    /// The publication date of the <see cref="Model.Reporting.Taxonomy"/>.
    /// </summary>
    DateTime? PublicationDate { get; }

    /// <summary>
    /// The technical standard to which the taxonomy is published.
    /// <br/>
    /// E.G XBRL, ISO/IEC 19505 (UML), etc.
    /// </summary>
    string? TechnicalStandard { get; }

    /// <summary>
    /// The version of the <see cref="Model.Reporting.Taxonomy"/>.
    /// </summary>
    string Version { get; }
}
