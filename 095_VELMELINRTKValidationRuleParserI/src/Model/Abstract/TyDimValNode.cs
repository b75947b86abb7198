/*
 * Base for value-producing function nodes built from one QName string node. That node becomes the
 * only child and has its Parent set to this node.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract
{
    public abstract class TyDimValNode : FunctionNode, IValueNode
    {
        public TyDimValNode(IStringNode qname)
        {
            (qname as Node).Parent = this;
            QName = qname;
        }

        public IStringNode QName { get; }

        public override IEnumerable<INode> Children => new List<INode> { QName };
    }
}
