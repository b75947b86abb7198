using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Concepts;

namespace VELMELIN.DPM.DTO.Repository.Repositories;

/// <summary>
/// Default language and role apply only to the overload without an owner code; the owner overload
/// needs every argument.
/// </summary>
public interface ILabelRepository
{
    IEnumerable<ILabel> GetLabelsForCode(IDTOCode code);

    /// <summary>
    /// Get the label for the corresponding label type
    /// </summary>
    /// <param name="languageCode">Default value is "en"</param>
    /// <param name="role">Default value is "label"</param>
    string GetLabel(IDTOCode code, string languageCode = "en", string role = LabelRole.Label);

    /// <summary>
    /// Get the label  for the coresponding langugage, role an for the owner
    /// </summary>
    string GetLabel(IDTOCode code, string languageCode, string role, OwnerCode ownerCode);
}
/// <summary>
/// Role strings for GetLabel; Label is its default role.
/// </summary>
public static class LabelRole
{
    public const string Label = "label";
    public const string Description = "description";
}
