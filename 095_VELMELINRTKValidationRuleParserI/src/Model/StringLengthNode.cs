/*
 * Wraps one value expression as a stringLength function node whose only child is that value.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class StringLengthNode : FunctionNode, IValueNode
    {
        public StringLengthNode(IValueNode valueNode)
        {
            // Children always holds exactly one entry, which ToString relies on through Single().
            Children = new List<INode> { valueNode };
        }


        public override IEnumerable<INode> Children { get; }

        public override Definition Definition => Definition.StringLength;

        /// <summary>
        /// The name is printed in lower case, e.g. stringLength("abc").
        /// </summary>
        public override string ToString() => $"stringLength({Children.Single().ToString()})";
    }
}
