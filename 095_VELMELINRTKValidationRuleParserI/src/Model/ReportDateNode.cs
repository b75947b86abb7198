/*
 * Represents the argument-free ReportDate function as a string-valued node whose text form is
 * always "ReportDate()".
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model {
    public class ReportDateNode : FunctionNode, IStringNode {
        public override Definition Definition => Definition.ReportDate;

        public override string ToString() {
            return "ReportDate()";
        }
    }
}
