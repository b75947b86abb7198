/*
 * Represents the argument-free ReportingLevel function as a string-valued node whose text form is
 * always "ReportingLevel()".
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class ReportingLevelNode : FunctionNode, IStringNode
    {
        public override Definition Definition => Definition.ReportingLevel;

        public override string ToString()
        {
            return $"ReportingLevel()";
        }
    }
}
