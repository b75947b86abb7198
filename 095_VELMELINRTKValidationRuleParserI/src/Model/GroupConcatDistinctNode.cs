/*
 * Represents a GroupConcatDistinct call over one variable node, parenting that variable and
 * holding it as the only child.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;


namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class GroupConcatDistinctNode : FunctionNode, IValueNode
    {
        public GroupConcatDistinctNode(IVariableNode variableNode)
        {
            (variableNode as Node).Parent = this;
            Variable = variableNode;
            // The list is fixed here, and the variable is also kept in Variable for typed access.
            Children = new List<INode> { variableNode };
        }

        public IVariableNode Variable { get; }

        public override IEnumerable<INode> Children { get; }

        public override Definition Definition => Definition.GroupConcatDistinct;

        public override string ToString()
        {
            // Interpolation calls the variable's ToString, so a variable printing as v gives
            // GroupConcatDistinct(v).
            return $"GroupConcatDistinct({Variable})";
        }
    }
}
