/*
 * Builds a GroupConcatNode from a call with exactly two arguments, one a variable and one a
 * string, accepted in either order because each is picked out by its type.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using System;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Arithmetical
{
    internal class GroupConcatParser : FunctionParser, INodeParser
    {
        public GroupConcatParser(ParseTreeNode node)
            : base(node)
        {
        }

        public INode Parse()
        {
            EnsureArgCount(node, 2, 2);

            var arguments = GetArguments(node);

            // Select is lazy, so each Single call below resolves and parses both arguments again.
            var nodes = arguments.Select(x => _factory.Resolve(x)
                                                      .Parse());

            // Single throws unless exactly one parsed argument is an IVariableNode, so two
            // variables or none both fail here.
            var variableNode = nodes.Single(x => x is IVariableNode) as IVariableNode;
            var stringNode = nodes.Single(x => x is IStringNode) as IStringNode;

            AssureCorrectDefinition(variableNode, Definition.VARIABLE, "GroupConcat() function parameter");
            AssureCorrectDefinition(stringNode, Definition.STRING, "GroupConcat() function parameter");

            return new GroupConcatNode(variableNode, stringNode);
        }
    }
}
