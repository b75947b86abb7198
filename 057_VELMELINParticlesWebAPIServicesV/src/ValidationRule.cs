/*
 * Immutable description of one validation rule as the service returns it. It combines repository
 * metadata with the formula and join text read from a database view.
 */
using VELMELIN.Particles.WebAPI.Services.Models;

namespace VELMELIN.Particles.WebAPI.Services.ValidationService
{
    internal sealed class ValidationRule : IValidationRule
    {
        /// <summary>
        /// Formula and join arrive as empty strings rather than null when the view holds NULL for
        /// them.
        /// </summary>
        public ValidationRule(string code, string formula, string join, string errorMessage, string severity, bool isEnabled)
        {
            this.Code = code;
            this.Formula = formula;
            this.Join = join;
            this.ErrorMessage = errorMessage;
            this.Severity = severity;
            this.IsEnabled = isEnabled;
        }

        public string Code { get; }

        public string Formula { get; }

        public string Join { get; }

        public string ErrorMessage { get; }

        public string Severity { get; }

        public bool IsEnabled { get; }
    }
}
