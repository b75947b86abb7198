/*
 * Builds an IsinChecksumNode from a call with exactly one argument, which must parse to a value
 * node.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Logical
{
    internal class IsinChecksumParser : FunctionParser, INodeParser
    {
        public IsinChecksumParser(ParseTreeNode node) : base(node)
        {
        }

        public INode Parse()
        {
            EnsureArgCount(node, 1, 1);
            var args = GetArguments(node);
            var argNode = args.Single();
            var parser = _factory.Resolve(argNode);
            var argValue = parser.Parse();
            // The typed result of the check is discarded here, and the node is cast again with as
            // on the next line.
            AssureValueDefinition(argValue, "IsinChecksum() argument");
            return new IsinChecksumNode(argValue as IValueNode);
        }
    }
}
