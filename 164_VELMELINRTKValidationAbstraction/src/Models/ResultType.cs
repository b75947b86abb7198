namespace VELMELIN.RTK.Validation.Abstraction.Models
{
    /// <summary>
    /// The kind of results a result repository holds.
    /// </summary>
    public enum ResultType
    {
        Pass,
        Fail,
        Error,
        Ignored
    }
}
