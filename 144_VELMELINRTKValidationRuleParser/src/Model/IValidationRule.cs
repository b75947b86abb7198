namespace VELMELIN.RTK.Validation.RuleParser.Model
{
    /// <summary>
    /// The parsed parts of one rule; a part that was not given is null.
    /// </summary>
    public interface IValidationRule
    {
        INode Formula { get; }

        INode Filter { get; }

        INode Prerequisites { get; }

        INode Scope { get; }

        INode Join { get; }

        INode CustomMargin { get; }

        bool Evaluate();
    }
}
