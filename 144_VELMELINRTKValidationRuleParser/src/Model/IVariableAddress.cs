using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.Validation.RuleParser.Model
{
    /// <summary>
    /// One address part of a variable; its text form is the code (or codes) it names.
    /// </summary>
    public interface IVariableAddress
    {
        HeaderOrientation Orientation { get; }
    }
}
