/*
 * Parses an ExDimVal call with one or two arguments, whose last argument is always a string
 * dimension. With one argument an ExDimValNode is built from the dimension alone. With two, the
 * first must parse to a variable, which is copied into a new VariableNode and paired with the
 * dimension in an ExDimValWithVariableNode.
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
    internal class ExDimValParser : FunctionParser, INodeParser

    {
        public ExDimValParser(ParseTreeNode node)
            : base(node)
        {
        }

        public INode Parse()
        {
            EnsureArgCount(node, 1, 2);

            var arguments = GetArguments(node);
            var argCount = arguments.Count();

            if (argCount == 1)
            {
                var arg1 = GetDimArgument(arguments.Single());
                return new ExDimValNode(arg1);
            }
            else
            {
                // The dimension, the last argument, is resolved and checked before the first one,
                // so in ExDimVal(v, d) the d argument is parsed first.
                var arg2 = GetDimArgument(arguments.Last());
                var valueParser = _factory.Resolve(arguments.First());
                var param1 = valueParser.Parse();

                AssureCorrectDefinition(param1, Definition.VARIABLE, "ExDimVal() argument");

                var parsedVariable = param1 as IVariableNode;
                // Only Table, ReferenceIndicator and DefaultValue are copied from the parsed
                // variable; the fourth constructor argument is null here.
                var variableNode = new VariableNode(parsedVariable.Table, parsedVariable.ReferenceIndicator, parsedVariable.DefaultValue, null);

                return new ExDimValWithVariableNode(variableNode, arg2);
            }
        }

        private IStringNode GetDimArgument(ParseTreeNode node)
        {
            INodeParser valueParser = _factory.Resolve(node);

            INode param = valueParser.Parse();
            AssureCorrectDefinition(param, Definition.STRING, "ExDimVal() argument");

            return param as IStringNode;
        }
    }
}
