/*
 * Wraps a required taxonomy code with an optional version, and stores a null version as empty.
 */
using System.Runtime.CompilerServices;
using System.Text;


namespace VELMELIN.DPM.Model.Codes;

public record TaxonomyCode
{
    private readonly string _code;
    private readonly string _version;

    public TaxonomyCode(string  code,
                        string? version)
    {
        if (string.IsNullOrEmpty(code))
            throw new ArgumentNullException(nameof(code), "Taxonomy code cannot be null or empty.");

        _code    = code;
        // Record equality compares these fields, so codes built with a null version and with an
        // empty version are equal.
        _version = version ?? string.Empty;
    }

    public string Code => _code;

    public string Version => _version;

    public override string ToString() => $"code: {Code} version: {Version}";


    /// <summary>
    /// Writes the member text used by the generated ToString of derived records; returning true
    /// tells them that members were written.
    /// </summary>
    protected virtual Boolean PrintMembers(StringBuilder builder)
    {
        RuntimeHelpers.EnsureSufficientExecutionStack();

        builder.Append("Code = ");
        builder.Append(Code);
        builder.Append(", Version = ");
        builder.Append(Version);

        return true;
    }
}
