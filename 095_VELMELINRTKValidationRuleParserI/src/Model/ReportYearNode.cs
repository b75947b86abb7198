/*
 * Represents the argument-free ReportYear function as a numeric node whose text form is always
 * "ReportYear()".
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class ReportYearNode : FunctionNode, INumericNode
    {
        public override Definition Definition => Definition.ReportYear;

        public override string ToString()
        {
            return $"ReportYear()";
        }
    }
}
