/*
 * Represents an ExDimVal call over a single qualified-name string node, which it parent-links and
 * lists as its only child. The subclass taking a variable reuses this constructor and the same
 * definition.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class ExDimValNode : FunctionNode, IQNameNode
    {
        public ExDimValNode(IStringNode qname)
        {
            (qname as Node).Parent = this;
            QName = qname;
        }

        public IStringNode QName { get; }

        /// <summary>
        /// A new one-element list is built on every read.
        /// </summary>
        public override IEnumerable<INode> Children => new List<INode> {QName};

        public override Definition Definition => Definition.ExDimVal;

        public override string ToString()
        {
            return "ExDimVal(" + QName.ToString() + ")";
        }
    }
}
