/*
 * Represents the argument-less EndOfYearBeforeReport call: it supplies only its definition and the
 * fixed text EndOfYearBeforeReport() for printing, with no state of its own.
 */
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class EndOfYearBeforeReportNode : FunctionNode, IStringNode
    {
        public override Definition Definition => Definition.EndOfYearBeforeReport;

        public override string ToString()
        {
            return "EndOfYearBeforeReport()";
        }
    }
}
