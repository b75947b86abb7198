/*
 * Builds a SubstringNode from two or three arguments taken by position: the value, the start index
 * and an optional length, each parsed by the parser the factory resolves for it.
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
    internal class SubstringParser : FunctionParser, INodeParser

    {
        public SubstringParser(ParseTreeNode node)
            : base(node)
        {
        }

        public INode Parse()
        {
            EnsureArgCount(node, 2, 3);

            var arguments = GetArguments(node);

            IValueNode value = _factory.Resolve(arguments.ElementAt(0))
                                       .Parse() as IValueNode;
            // The start index and length are cast with as to INumericNode, which gives null for an
            // argument of another kind; no definition check is made.
            INumericNode startIndex = _factory.Resolve(arguments.ElementAt(1))
                                              .Parse() as INumericNode;
            // With two arguments the length is null, so Substring(s, 2) passes null; a third
            // argument is parsed only when it is present.
            INumericNode length = arguments.Count() == 2
                ? null
                : _factory.Resolve(arguments.ElementAt(2)).Parse() as INumericNode;

            return new SubstringNode(value, startIndex, length);
        }
    }
}
