using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;

namespace VELMELIN.DPM.Model.Dictionary.Domains;

/// <summary>
/// A domain is a concept with a qualified-name code; explicit, typed and metric domains derive from it.
/// </summary>
public interface IDomain : IConcept<QName>
{
}
