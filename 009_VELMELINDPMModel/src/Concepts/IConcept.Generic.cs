using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Model.Concepts;

/// <summary>
/// A concept together with the code that identifies it.
/// </summary>
public interface IConcept<out TCode> : IConcept, ICodeProvider<TCode>
{
}
