/*
 * Wraps one boolean expression as a Not function node and links that argument back to this node as
 * its parent.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class NotNode : FunctionNode, IBooleanNode
    {
        /// <summary>
        /// The argument is cast to Abstract.Node so that its Parent can point back to this node.
        /// </summary>
        public NotNode(IBooleanNode argument)
        {
            (argument as Abstract.Node).Parent = this;
            Argument = argument;
        }

        public IBooleanNode Argument { get; }

        /// <summary>
        /// A new one-element list is built on every read, holding only Argument.
        /// </summary>
        public override IEnumerable<INode> Children => new List<INode> { Argument };

        public override Definition Definition => Definition.Not;

        public override string ToString()
        {
            return $"Not({Argument.ToString()})";
        }
    }
}
