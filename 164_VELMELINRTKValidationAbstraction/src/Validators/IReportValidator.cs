namespace VELMELIN.RTK.Validation.Abstraction.Validators
{
    /// <summary>
    /// Validates a whole report.
    /// </summary>
    public interface IReportValidator : IValidator
    {
    }
}
