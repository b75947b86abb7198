using VELMELIN.RTK.Validation.Abstraction.Models;

namespace VELMELIN.RTK.Validation.Implementation.Models
{
    /// <summary>
    /// This class represents a validation result.
    /// </summary>
    public class ValidationResult : IValidationResult
    {
        /// <summary>
        /// This constructor creates a validation result.
        /// </summary>
        /// <param name="formula">The formula evaluated.</param>
        /// <param name="expression">The expression of validation rule.</param>
        /// <param name="instanceID">The instance ID.</param>
        /// <param name="leftSide">The left side of the validation rule.</param>
        /// <param name="rightSide">The right side of the validation rule.</param>
        /// <param name="evaluationIndex">The evaluation index.</param>
        /// <param name="scope">The scope.</param>
        /// <param name="context">The context.</param>
        /// <param name="validationRule">The validation rule.</param>
        /// <param name="leftSideObject">The left side object.</param>
        /// <param name="rightSideObject">The right side object.</param>
        public ValidationResult(string formula, string expression, int instanceID, double? leftSide, double? rightSide, int evaluationIndex, string scope, string context, IValidationRule validationRule, object leftSideObject, object rightSideObject)
        {
            // Parameter order differs from the stored order: the two object sides come last, after
            // validationRule. Adjacent parameters of the same type (formula and expression, the
            // two numeric sides, scope and context) can be swapped without a compile error, so
            // callers must keep their positions.
            Formula = formula;
            Expression = expression;
            InstanceID = instanceID;
            // Numeric sides may be null, and nothing ties them to the object sides, so either form
            // can be set without the other.
            LeftSide = leftSide;
            RightSide = rightSide;
            LeftSideObject = leftSideObject;
            RightSideObject = rightSideObject;
            EvaluationIndex = evaluationIndex;
            Scope = scope;
            Context = context;
            // All values are set once here. The type has no setters, so a result never changes
            // after creation.
            ValidationRule = validationRule;
        }

        /// <summary>
        /// Gets the formula.
        /// </summary>
        public string Formula { get; }

        /// <summary>
        /// Gets the expression.
        /// </summary>
        public string Expression { get; }

        /// <summary>
        /// Gets the instance id.
        /// </summary>
        public int InstanceID { get; }

        /// <summary>
        /// Gets the left side.
        /// </summary>
        public double? LeftSide { get; }

        /// <summary>
        /// Gets the right side.
        /// </summary>
        public double? RightSide { get; }

        /// <summary>
        /// Gets the left side object.
        /// </summary>
        public object LeftSideObject { get; }

        /// <summary>
        /// Gets the right side object.
        /// </summary>
        public object RightSideObject { get; }

        /// <summary>
        /// Gets the evaluation index.
        /// </summary>
        public int EvaluationIndex { get; }

        /// <summary>
        /// Gets the scope.
        /// </summary>
        public string Scope { get; }

        /// <summary>
        /// Gets the context.
        /// </summary>
        public string Context { get; }

        /// <summary>
        /// Gets the validation rule.
        /// </summary>
        public IValidationRule ValidationRule { get; }
    }
}
