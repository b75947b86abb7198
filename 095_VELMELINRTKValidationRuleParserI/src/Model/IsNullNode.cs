/*
 * Represents an IsNull test on one value node, making that node its parent-linked sole child.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class IsNullNode : FunctionNode, IBooleanNode
    {
        /// <summary>
        /// The argument must derive from Node, otherwise the as-cast yields null and setting Parent
        /// throws a NullReferenceException.
        /// </summary>
        public IsNullNode(IValueNode val)
        {
            (val as Node).Parent = this;
            Value = val;
        }

        public IValueNode Value { get; }

        public override IEnumerable<INode> Children => new List<INode> {Value};

        public override Definition Definition => Definition.IsNull;

        public override string ToString()
        {
            return "IsNull(" + Value.ToString() + ")";
        }
    }
}
