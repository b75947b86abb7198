/*
 * Represents an if-then expression of two boolean nodes, parent-linked to this node. From outside
 * they can be read only through Children, with the condition first and then the consequence.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class IfThenNode : Node, IBooleanNode
    {

        public IfThenNode(IBooleanNode ifpart, IBooleanNode thenpart)
        {
            (ifpart as Node).Parent = (thenpart as Node).Parent = this;
            If = ifpart;
            Then = thenpart;
        }

        private IBooleanNode If { get; }

        private IBooleanNode Then { get; }

        public override IEnumerable<INode> Children => new List<IBooleanNode> {If, Then};

        public override Definition Definition => Definition.IfThen;

        public override string ToString()
        {
            // With no else branch this prints as if c then t.
            return "if " + If.ToString() + " then " + Then.ToString();
        }
    }
}
