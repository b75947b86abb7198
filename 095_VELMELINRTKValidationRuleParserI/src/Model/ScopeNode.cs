/*
 * Represents a Scope function over a sequence of variable nodes, exposing them as its children and
 * printing them as a comma-separated list.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class ScopeNode : FunctionNode, IBooleanNode
    {
        /// <summary>
        /// The sequence is stored as given and is not copied, so Children and ToString enumerate it
        /// anew on each call.
        /// </summary>
        public ScopeNode(IEnumerable<IVariableNode> variables)
        {
            Variables = variables;
        }

        public IEnumerable<IVariableNode> Variables { get; }

        public override IEnumerable<INode> Children => Variables;

        public override Definition Definition => Definition.Scope;

        public override string ToString()
        {
            // Two variables render as "Scope(a,b)", using each variable's own ToString.
            return $"Scope({string.Join(",", Variables.Select(v => v.ToString()))})";
        }
    }
}
