/*
 * Represents a GetLabel call on one variable node, which becomes its sole child and gets this node
 * as parent.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class GetLabelNode : FunctionNode, IValueNode
    {
        public GetLabelNode(IVariableNode variableNode)
        {
            (variableNode as Node).Parent = this;
            EnumerationVariable = variableNode;
            // Stored once, unlike the nodes that rebuild their child list on each read.
            Children = new List<INode> {variableNode};
        }

        public IVariableNode EnumerationVariable { get; }

        public override IEnumerable<INode> Children { get; }

        public override Definition Definition => Definition.GetLabel;

        /// <summary>
        /// Printing a variable that prints as v gives GetLabel(v).
        /// </summary>
        public override string ToString() => "GetLabel(" + EnumerationVariable.ToString() + ")";
    }
}
