namespace VELMELIN.RTK.Validation.Abstraction.Models
{
    /// <summary>
    /// The key under which cross-report rules refer to another report.
    /// </summary>
    public interface IValidationReferenceIndicator
    {
        int ID { get; }

        string Key { get; }
    }
}
