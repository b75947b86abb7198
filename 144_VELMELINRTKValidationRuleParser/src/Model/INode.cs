using System.Collections.Generic;

namespace VELMELIN.RTK.Validation.RuleParser.Model
{
    /// <summary>
    /// One node of a parsed rule tree.
    /// </summary>
    public interface INode
    {
        Definition Definition { get; }

        INode Parent { get; }

        IEnumerable<INode> Children { get; }
    }
}
