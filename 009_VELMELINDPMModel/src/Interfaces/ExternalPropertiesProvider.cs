namespace VELMELIN.DPM.Model.Interfaces;

/// <summary>
/// Base class for external properties providers that use a dictionary to store the properties.
/// </summary>
public abstract class ExternalPropertiesProvider : IExternalPropertiesProvider
{
    private readonly Dictionary<string, object?> _externalProperties;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExternalPropertiesProvider" /> class.
    /// </summary>
    protected ExternalPropertiesProvider()
    {
        _externalProperties = [];
    }

    /// <summary>
    /// <para>
    /// Gets an external property.
    /// </para>
    /// <para>
    /// External properties must be documented at module level.
    /// External properties could be set by a Metadata provider, but they must be read only when a Metadata processor
    /// uses them.
    /// </para>
    /// </summary>
    public object? GetExternalProperty(string key)
    {
        // The indexer throws KeyNotFoundException for a key never set; callers should check
        // ContainsProperty first. A key set to null returns null.
        return _externalProperties[key];
    }

    /// <summary>
    /// <para>
    /// Sets an external property.
    /// </para>
    /// <para>
    /// External properties must be documented at module level.
    /// External properties could be set by a Metadata provider, but they must be read only when a Metadata processor
    /// uses them.
    /// </para>
    /// </summary>
    public void SetExternalProperty(string key, object? value)
    {
        // Each key can be written only once, so a second write throws even when the value is the
        // same or null.
        if (_externalProperties.ContainsKey(key))
        {
            throw new InvalidOperationException("Once set property cannot be overridden.");
        }

        // Indexer assignment is safe here because the duplicate check above has already rejected
        // existing keys.
        _externalProperties[key] = value;
    }

    /// <summary>
    /// Checks if the property has been set.
    /// </summary>
    public bool ContainsProperty(string key)
    {
        // This is true for keys explicitly set to null, so it tells "unset" apart from "set to
        // null".
        return _externalProperties.ContainsKey(key);
    }
}
