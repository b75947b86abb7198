namespace VELMELIN.RTK.Validation.RuleParser.Model
{
    /// <summary>
    /// A node that yields a value (number, string, name or cell), as opposed to a condition.
    /// </summary>
    public interface IValueNode : INode
    {
    }
}
