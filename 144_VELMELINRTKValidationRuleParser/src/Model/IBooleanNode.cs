namespace VELMELIN.RTK.Validation.RuleParser.Model
{
    /// <summary>
    /// A node that yields a condition.
    /// </summary>
    public interface IBooleanNode : INode
    {
    }
}
