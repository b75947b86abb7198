/*
 * Marker for value nodes yielding a QName; adds no members.
 */
namespace VELMELIN.RTK.Validation.RuleParser.Model
{
    public interface IQNameNode : IValueNode
    {
    }
}
