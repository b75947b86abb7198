/*
 * Immutable record of one evaluated validation rule. It carries the rule's code, severity and
 * message, the pass or fail outcome, the formula and context texts, and the two compared side
 * values. It can be built from a validation library result plus texts the caller supplies, or
 * rebuilt by Json.NET from a cached results file.
 */
using VELMELIN.Particles.WebAPI.Services.Models;
using Newtonsoft.Json;

namespace VELMELIN.Particles.WebAPI.Services.ValidationService
{
    internal class ValidationResult : IValidationResult
    {
        /// <summary>
        /// Flattens the library result into the full constructor. Code, severity and error message
        /// come from its ValidationRule; expression, sides, side objects and scope come from the
        /// result itself.
        /// </summary>
        public ValidationResult(VELMELIN.RTK.Validation.Abstraction.Models.IValidationResult validationResult, bool result, string context, string parsableContext, string formula, string parsableFormula)
            : this(validationResult.ValidationRule.Code,
                result,
                formula,
                parsableFormula,
                validationResult.Expression,
                validationResult.LeftSide,
                validationResult.RightSide,
                validationResult.Scope,
                context,
                parsableContext,
                validationResult.ValidationRule.Severity,
                validationResult.ValidationRule.ErrorMessage,
                validationResult.LeftSideObject,
                validationResult.RightSideObject)
        {
        }

        /// <summary>
        /// Json.NET matches JSON property names to these parameters by name, ignoring case.
        /// Renaming a parameter without its property stops that value from being restored when
        /// ValidateReport reads a cached file.
        /// </summary>
        [JsonConstructor]
        public ValidationResult(string code, bool result, string formula, string parsableFormula, string expression, double? leftSide, double? rightSide, string scope, string context, string parsableContext, string severity, string errorMessage, object leftSideObject, object rightSideObject)
        {
            this.Code = code;
            this.Result = result;
            this.Formula = formula;
            this.ParsableFormula = parsableFormula;
            this.Expression = expression;
            this.LeftSide = leftSide;
            this.RightSide = rightSide;
            this.Scope = scope;
            this.Context = context;
            this.ParsableContext = parsableContext;
            this.Severity = severity;
            this.ErrorMessage = errorMessage;
            this.LeftSideObject = leftSideObject;
            this.RightSideObject = rightSideObject;
        }

        public string Code { get; }

        public bool Result { get; }

        public string Formula { get; }

        public string ParsableFormula { get; }

        public string Expression { get; }

        public double? LeftSide { get; }

        public double? RightSide { get; }

        /// <summary>
        /// Computed on each read, not stored. With sides 10 and 7.5 it gives 2.5, and it is null
        /// when either side is null.
        /// </summary>
        public double? Difference => LeftSide != null && RightSide != null ? LeftSide - RightSide : null;

        public string Scope { get; }

        public string Context { get; }

        public string ParsableContext { get; }

        public string Severity { get; }

        public string ErrorMessage { get; }
        public object RightSideObject { get; }
        public object LeftSideObject { get; }
    }
}
