/*
 * Root of the model tree. Each node reports its Definition, its Parent and its children, which
 * default to an empty list for leaves.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;


namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract
{
    public abstract class Node : INode
    {
        public abstract Definition Definition { get; }        

        public INode Parent
        {
            get;
            // Parent can only be assigned inside this assembly. The constructors shown set it on
            // each child they receive.
            internal set;
        }

        public virtual IEnumerable<INode> Children => new List<INode>();
    }
}
