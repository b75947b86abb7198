using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.Validation.Abstraction.Models;
using System.Collections.Generic;

namespace VELMELIN.RTK.Validation.Implementation
{
    /// <summary>
    /// Represents a Validation Rule
    /// </summary>
    public class ValidationRule : IValidationRule
    {
        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="code"></param>
        /// <param name="errorMessage"></param>
        /// <param name="severity"></param>
        /// <param name="isEnabled"></param>
        /// <param name="defaultIsEnabled"></param>
        /// <param name="tables"></param>
        /// <param name="query"></param>
        public ValidationRule(string code, string errorMessage, string severity, bool isEnabled, bool defaultIsEnabled, IEnumerable<ITable> tables, string query)
        {
            // Values are stored exactly as given. No argument is checked, so Code, Query or Tables
            // may be null if the caller passes null.
            Code = code;
            ErrorMessage = errorMessage;
            Severity = severity;
            IsEnabled = isEnabled;
            Tables = tables;
            Query = query;
            DefaultIsEnabled = defaultIsEnabled;
        }

        /// <summary>
        /// Code of the validation rule
        /// </summary>
        public string Code { get; }

        /// <summary>
        /// Error message of the validation rule
        /// </summary>
        public string ErrorMessage { get; }

        /// <summary>
        /// Severity of the validation rule
        /// </summary>
        public string Severity { get; }

        /// <summary>
        /// Flag indicating whether the validation rule is enabled or not
        /// </summary>
        public bool IsEnabled { get; }

        /// <summary>
        /// Tables related to the validation rule
        /// </summary>
        public IEnumerable<ITable> Tables { get; }

        /// <summary>
        /// Query that produces the results of the validation rule
        /// </summary>
        public string Query { get; }
        /// <summary>
        /// Stored alongside IsEnabled without being compared to it. The validator filters rules on
        /// IsEnabled only, so this flag does not decide whether a rule runs.
        /// </summary>
        public bool DefaultIsEnabled { get; }
    }
}
