/*
 * Marker for value nodes yielding a string; adds no members.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Model
{
    public interface IStringNode : IValueNode
    {
    }
}
