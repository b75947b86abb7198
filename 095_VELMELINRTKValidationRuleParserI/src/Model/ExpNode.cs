/*
 * Represents an Exp call with any number of value arguments, which become its children and get
 * this node as their parent.
 */
using System.Linq;
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class ExpNode : FunctionNode, INumericNode
    {
        public ExpNode(IEnumerable<IValueNode> children)
        {
            // ToList reads the incoming sequence once, so the children and the parent links set
            // below refer to one fixed list of objects.
            Children = children.ToList();
            foreach (var child in Children)
                (child as Node).Parent = this;
        }

        public override IEnumerable<INode> Children { get; }

        public override Definition Definition => Definition.Exp;

        /// <summary>
        /// Two children printing as x and 2 give Exp(x,2).
        /// </summary>
        public override string ToString() => "Exp(" + string.Join(",", Children.Select(a => a.ToString())) + ")";
    }
}
