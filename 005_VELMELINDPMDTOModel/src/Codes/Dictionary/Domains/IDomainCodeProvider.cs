namespace VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains;

/// <summary>
/// The IDomainCodeProvider interface defines the contract for a provider that supplies a domain code.
/// </summary>
public interface IDomainCodeProvider
{
    /// <summary>
    /// The domain code supplied by this provider.
    /// </summary>
    DomainCode DomainCode { get; }
}
