/*
 * Immutable key and value pair; both are set once, in the constructor.
 */
namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

public struct QueryParameter : IQueryParameter
{
    public QueryParameter(string key, object value)
    {
        Key = key;
        Value = value;
    }

    public string Key { get; }

    public object Value { get; }
}
