namespace VELMELIN.RTK.Validation.Abstraction.Models
{
    /// <summary>
    /// One row that a rule's SQL returned for an instance.
    /// </summary>
    public interface IValidationResult
    {
        string Formula { get; }

        string Expression { get; }

        int InstanceID { get; }

        double? LeftSide { get; }

        double? RightSide { get; }

        object LeftSideObject { get; }

        object RightSideObject { get; }

        int EvaluationIndex { get; }

        string Scope { get; }

        string Context { get; }

        IValidationRule ValidationRule { get; }
    }
}
