/*
 * Builds a CreateDateNode from exactly three arguments, taken by position as year, month and day,
 * each parsed by the parser the factory resolves for it.
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;
using Irony.Parsing;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Parsers.Arithmetical
{
    internal class CreateDateParser : FunctionParser, INodeParser
    {
        public CreateDateParser(ParseTreeNode node)
            : base(node)
        {
        }

        public INode Parse()
        {
            EnsureArgCount(node, 3, 3);

            var arguments = GetArguments(node);

           // The as cast gives null for a parsed node that is not an IValueNode, and that null
           // goes on into CreateDateNode; no value check is made on these three.
           IValueNode year = _factory.Resolve(arguments.ElementAt(0))
                                       .Parse() as IValueNode;
            IValueNode month = _factory.Resolve(arguments.ElementAt(1))
                                       .Parse() as IValueNode;
            IValueNode day = _factory.Resolve(arguments.ElementAt(2))
                                       .Parse() as IValueNode;

            return new CreateDateNode(year, month, day);
        }
    }
}
