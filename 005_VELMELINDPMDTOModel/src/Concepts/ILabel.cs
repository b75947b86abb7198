using VELMELIN.DPM.DTO.Model.Codes.Concepts;

namespace VELMELIN.DPM.DTO.Model.Concepts;

/// <summary>
/// An interface that represents a label.
/// <br/>
/// Label text can be of any format or informative value.
/// </summary>
public interface ILabel : ILanguageCodeProvider, IOwnerCodeProvider
{
    /// <summary>
    /// The text of the label.
    /// </summary>
    string Role { get; }

    /// <summary>
    /// The text of the label.
    /// </summary>
    string Text { get; }
}
