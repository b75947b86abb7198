using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;

/// <summary>
/// A <see cref="Member"/>is a member of an <see cref="Domain"/> and has a specific semantic. A <see cref="Member"/> can be categorized in a <see cref="Dimensions.Dimension"/> or a <see cref="Domain"/>.
/// </summary>
public interface ICurrencyMember : IMember
{    
    /// <summary>
    /// ISO code.
    /// </summary>
    public VELMELIN.DPM.Model.Codes.QName ISOCurrencyCode { get; }
}
