namespace VELMELIN.DPM.DTO.Model.Codes.Reporting;

/// <summary>
/// An interface to provide a taxonomy code.
/// </summary>
public interface ITaxonomyCodeProvider
{
    /// <summary>
    /// The code of a <see cref="Taxonomy"/>.
    /// </summary>
    TaxonomyCode TaxonomyCode { get; }
}
