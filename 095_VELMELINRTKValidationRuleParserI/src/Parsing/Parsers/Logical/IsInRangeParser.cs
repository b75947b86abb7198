/*
 * Builds a closed- or open-range test from a three-argument call. The definition passed to the
 * constructor fixes both the error label and which range node Parse returns. The first argument
 * must be a variable and the other two numeric bounds.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Logical
{
    internal class IsInRangeParser : FunctionParser, INodeParser
    {
        /// <summary>
        /// Label used in definition errors. It stays null for any definition other than the two
        /// range kinds, because the switch below has no default.
        /// </summary>
        readonly string _placement;
        readonly Definition _definition;
        /// <summary>
        /// Any definition is accepted here; one that is not a range kind only fails later, in
        /// Parse, after all three arguments have been parsed.
        /// </summary>
        public IsInRangeParser(ParseTreeNode node, Definition definition) : base(node)
        {
            switch (definition)
            {
                case Definition.IsInClosedRange:
                    _placement = "IsInClosedRange argument";
                    break;
                case Definition.IsInOpenRange:
                    _placement = "IsInOpenRange argument";
                    break;
            }
            _definition = definition;
        }

        public INode Parse()
        {
            // Exactly three arguments, in the order variable, lower bound, upper bound.
            EnsureArgCount(node, 3, 3);
            var args = GetArguments(node);

            var variableNode = _factory.Resolve(args.First()).Parse();
            AssureCorrectDefinition(variableNode, Definition.Variable, _placement);

            // Each argument is checked right after it is parsed, so a bad variable stops parsing
            // before the bounds are read.
            var lowerBoundNode = _factory.Resolve(args.ElementAt(1)).Parse();
            AssureCorrectDefinition(lowerBoundNode, Definition.Numeric, _placement);

            var upperBoundNode = _factory.Resolve(args.ElementAt(2)).Parse();
            AssureCorrectDefinition(upperBoundNode, Definition.Numeric, _placement);

            // The same definition chosen at construction picks the node type. Bounds are passed in
            // argument order, and their relative size is not checked here.
            switch (_definition)
            {
                case Definition.IsInClosedRange:
                    return new IsInClosedRangeNode(variableNode as IVariableNode, lowerBoundNode as INumericNode, upperBoundNode as INumericNode);
                case Definition.IsInOpenRange:
                    return new IsInOpenRangeNode(variableNode as IVariableNode, lowerBoundNode as INumericNode, upperBoundNode as INumericNode);
                default:
                    throw new NotImplementedException("Definition is not IsInRange definition");
            }
        }
    }
}
