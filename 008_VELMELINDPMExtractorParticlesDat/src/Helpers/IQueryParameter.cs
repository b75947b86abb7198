/*
 * A read-only key and an object value, exposed as a pair.
 */
namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

public interface IQueryParameter
{
    object Value { get; }
    string Key { get; }
}
