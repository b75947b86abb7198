/*
 * Builds a ScopeNode from one or more variable arguments. It requires every variable to share the
 * first variable's address, comparing the string form of each address part in order.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Other
{
    internal class ScopeParser : FunctionParser, INodeParser
    {
        public ScopeParser(ParseTreeNode node) : base(node)
        {
        }

        public INode Parse()
        {
            // A null upper limit leaves the count unbounded, and the lower limit of 1 keeps First
            // below from running on an empty list.
            EnsureArgCount(node, 1, null);
            var args = GetArguments(node);
            var vars = new List<IVariableNode>();
            foreach (var arg in args)
            {
                var varNode = _factory.Resolve(arg).Parse();
                AssureCorrectDefinition(varNode, Definition.Variable, "Scope() parameter");
                vars.Add(varNode as IVariableNode);
            }

            // Addresses are compared part by part on their string forms, so order matters: parts
            // A, 1 and A, 1 match, while A, 1 and 1, A throw.
            var firstAddress = vars.First().Address.Select(a => a.ToString());
            foreach (var otherVariable in vars.Skip(1))
            {
                var otherAddress = otherVariable.Address.Select(a => a.ToString());
                if (!firstAddress.SequenceEqual(otherAddress))
                    throw new ArgumentException("Scope() function argument variables addresses must be equal");
            }

            return new ScopeNode(vars);
        }
    }
}
