/*
 * Represents an if-then-else expression made of three boolean nodes, all parent-linked to this
 * node. Because the parts are private, callers reach them only through Children, in the order
 * condition, then-part, else-part.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class IfThenElseNode : Node, IBooleanNode
    {

        public IfThenElseNode(IBooleanNode ifpart, IBooleanNode thenpart, IBooleanNode elsePart)
        {
            (ifpart as Node).Parent = (thenpart as Node).Parent = (elsePart as Node).Parent = this;
            If = ifpart;
            Then = thenpart;
            Else = elsePart;
        }

        private IBooleanNode If { get; }

        private IBooleanNode Then { get; }

        private IBooleanNode Else { get; }

        /// <summary>
        /// List&lt;IBooleanNode&gt; converts to IEnumerable&lt;INode&gt; through interface
        /// covariance, and a fresh list is made on each read.
        /// </summary>
        public override IEnumerable<INode> Children => new List<IBooleanNode> {If, Then, Else};

        public override Definition Definition => Definition.IfThenElse;

        public override string ToString()
        {
            // Parts are printed without brackets, as if c then t else e.
            return "if " + If.ToString() + " then " + Then.ToString() + " else " + Else.ToString();
        }
    }
}
