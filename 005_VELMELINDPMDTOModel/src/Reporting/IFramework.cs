using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Concepts;

// ReSharper disable IdentifierTypo

namespace VELMELIN.DPM.DTO.Model.Reporting;

/// <summary>
/// A concept that represents a framework of <see cref="Taxonomy"/>.
/// </summary>
public interface IFramework : IConcept, IFrameworkCodeProvider
{    
    /// <summary>
    /// Codes of all the <see cref="Taxonomy"/>s child enumerated.
    /// </summary>
    IEnumerable<TaxonomyCode> TaxonomyCodes { get; }
}
