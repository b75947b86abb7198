namespace VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;

/// <summary>
/// An interface to provide a ordinate code.
/// </summary>
public interface IOrdinateCodeProvider
{
    /// <summary>
    /// The code of a <see cref="Ordinate"/>.
    /// </summary>
    OrdinateCode OrdinateCode { get; }
}
