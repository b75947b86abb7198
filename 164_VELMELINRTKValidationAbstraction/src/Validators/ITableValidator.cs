namespace VELMELIN.RTK.Validation.Abstraction.Validators
{
    /// <summary>
    /// Validates one table of a report.
    /// </summary>
    public interface ITableValidator : IValidator
    {
    }
}
