/*
 * Declares a parser contract whose parameterless Parse call produces an INode.
 */
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Parsing.Abstract
{
    internal interface INodeParser
    {
        INode Parse();

    }
}
