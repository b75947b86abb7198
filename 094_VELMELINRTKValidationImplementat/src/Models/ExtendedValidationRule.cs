using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.Validation.Abstraction.Models;
using System.Collections.Generic;

namespace VELMELIN.RTK.Validation.Implementation.Models
{
    /// <summary>
    /// This class extends a validation rule to also contain the desired output for a result from this validation rule.
    /// </summary>
    public class ExtendedValidationRule : IValidationRule
    {
        /// <summary>
        /// Every member except IsEnabled and Severity reads through this rule. It is not checked
        /// for null, so a null rule fails only when one of those members is read.
        /// </summary>
        private readonly IValidationRule _validationRule;

        /// <summary>
        /// Constructor that takes a validation rule and its additional parameters.
        /// </summary>
        /// <param name="validationRule">The validation rule that need extra information.</param>
        /// <param name="isEnabled">Wheather the validation rule is enabled or not.</param>
        /// <param name="severity">The severity of the validation rule.</param>
        public ExtendedValidationRule(IValidationRule validationRule, bool isEnabled, string severity)
        {
            _validationRule = validationRule;
            // This sets the enabled state for this wrapper only. DefaultIsEnabled still comes from
            // the wrapped rule, so the two may differ.
            IsEnabled = isEnabled;
            // Severity is kept as given, without any check of its value.
            Severity = severity;
        }

        /// <summary>
        /// The severity of this validation rule.
        /// </summary>
        public string Severity { get; }

        /// <summary>
        /// The error message of the extended validation rule.
        /// </summary>
        public string ErrorMessage => _validationRule.ErrorMessage;

        /// <summary>
        /// The query in context of the originating report for this validation rule.
        /// </summary>
        public string Query => _validationRule.Query;

        /// <summary>
        /// The unique code of this validation rule.
        /// </summary>
        public string Code => _validationRule.Code;

        /// <summary>
        /// If this validation rule is enabled or not.
        /// </summary>
        public bool IsEnabled { get; }

        /// <summary>
        /// The tables that this validation is associated with.
        /// </summary>
        public IEnumerable<ITable> Tables => _validationRule.Tables;

        /// <summary>
        /// If this validation rule is enabled by default or not.
        /// </summary>
        public bool DefaultIsEnabled => _validationRule.DefaultIsEnabled;
    }
}
