using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser
{
    /// <summary>
    /// Turns the text parts of one rule into a rule object; a null or empty part stays null.
    /// </summary>
    public interface IParser
    {
        IValidationRule Parse(string validationRule, string filter, string prerequisites, string scope, string join);

        IValidationRule Parse(string validationRule, string filter, string prerequisites, string scope, string join, string customMargin);
    }
}
