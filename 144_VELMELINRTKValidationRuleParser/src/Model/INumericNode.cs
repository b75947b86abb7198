/*
 * Marker for value nodes yielding a number; adds no members.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Model
{
    public interface INumericNode : IValueNode
    {
    }
}
