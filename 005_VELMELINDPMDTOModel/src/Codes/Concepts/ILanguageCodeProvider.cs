/*
 * Exposes a language code string for types that carry one.
 */
namespace VELMELIN.DPM.DTO.Model.Codes.Concepts;

public interface ILanguageCodeProvider
{
    string LanguageCode { get; }
}
