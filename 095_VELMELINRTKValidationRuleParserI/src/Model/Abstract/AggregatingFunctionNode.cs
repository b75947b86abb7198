/*
 * Base for function nodes that take a variable-length argument list. Each argument becomes a child
 * and has its Parent set to this node. The list can later be changed by replacing one variable
 * with its expansion.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract
{
    public abstract class AggregatingFunctionNode : FunctionNode, IAggregatingFunction
    {
        private List<IValueNode> _arguments;

        public AggregatingFunctionNode(IEnumerable<IValueNode> arguments)
        {
            // Each argument must be a Node; otherwise the cast yields null and setting Parent
            // throws.
            foreach (IValueNode argument in arguments)
                (argument as Node).Parent = this;

            _arguments = arguments.ToList();
        }

        public IEnumerable<IValueNode> Arguments => _arguments;

        public override IEnumerable<INode> Children => new List<INode>(Arguments);

        /// <summary>
        /// Replaces one variable argument with its expanded variables at the same position. For
        /// example, [a, R, b] with R expanded to [r1, r2] becomes [a, r1, r2, b]. IndexOf uses
        /// Equals, so for variables the match follows VariableNode equality. If oldNode is absent,
        /// index is -1 and InsertRange throws.
        /// </summary>
        public void ReplaceRangeVariable(IVariableNode oldNode, IEnumerable<IVariableNode> expandedNodes)
        {
            int index = _arguments.IndexOf(oldNode);

            _arguments.Remove(oldNode);
            _arguments.InsertRange(index, expandedNodes);
        }
    }
}
