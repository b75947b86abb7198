/*
 * Holds an XML-style qualified name whose namespace is optional and acts as a wildcard in
 * equality. Hashing uses only the prefix and the local name, so any names that == treats as equal
 * share a hash.
 */
namespace VELMELIN.DPM.Model.Codes;

/// <summary>
///     Qualified name
///     https://en.wikipedia.org/wiki/XML_namespace
/// </summary>
public struct QName
{
    private int? _hashCode;


    public QName(string? @namespace,
                 string  prefix,
                 string  localName)
    {
        Namespace = @namespace;
        Prefix    = prefix;
        LocalName = localName;
        _hashCode = null;
    }


    /// <summary>
    /// Without a namespace, which matches any namespace (see ==).
    /// </summary>
    public QName(string prefix,
                 string localName)
        : this(null, prefix, localName)
    {
    }


    public string? Namespace { get; }
    public string  Prefix    { get; }
    public string  LocalName { get; }


    public override string ToString() =>
        $"{Prefix}:{LocalName}";


    public override bool Equals(object? obj)
    {
        // Only a boxed QName can be equal; a value of any other type returns false.
        if (obj == null || GetType() != obj.GetType())
            return false;

        return obj is QName name
               && this == name;
    }


    public override int GetHashCode()
    {
        if (_hashCode.HasValue)
            return _hashCode.Value;

        // A null or empty part contributes 0, so a null prefix and an empty prefix hash alike even
        // though == tells them apart.
        unchecked
        {
            var hash = 17;

            hash = hash * 23 + (string.IsNullOrEmpty(Prefix)    ? 0 : Prefix.GetHashCode());
            hash = hash * 23 + (string.IsNullOrEmpty(LocalName) ? 0 : LocalName.GetHashCode());

            _hashCode = hash;

            return _hashCode.Value;
        }
    }


    /// <summary>
    /// A null or empty namespace on either side matches any namespace: ("ns","p","x") equals
    /// (null,"p","x"), while ("ns1","p","x") and ("ns2","p","x") differ despite equal hashes.
    /// </summary>
    public static bool operator ==(QName x,
                                   QName y) =>
        x.GetHashCode() == y.GetHashCode()
        && (string.IsNullOrEmpty(x.Namespace) || string.IsNullOrEmpty(y.Namespace) || x.Namespace == y.Namespace)
        && x.Prefix == y.Prefix
        && x.LocalName == y.LocalName;


    public static bool operator !=(QName x,
                                   QName y) =>
        !(x == y);
}
