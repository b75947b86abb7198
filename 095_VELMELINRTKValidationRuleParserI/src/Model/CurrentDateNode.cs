/*
 * Represents the argument-less CurrentDate call: it supplies only its definition and the fixed
 * text CurrentDate() for printing, and holds no state of its own.
 */
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class CurrentDateNode : FunctionNode, IStringNode
    {
        public override Definition Definition => Definition.CurrentDate;

        public override string ToString()
        {
            return "CurrentDate()";
        }
    }
}
