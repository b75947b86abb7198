namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// This CAnnOT be used in user code. Only implemented for source generators.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
