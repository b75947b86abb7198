/*
 * Represents the argument-free ReportCurrency function as a string-valued node whose text form is
 * always "ReportCurrency()".
 */
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model {
    public class ReportCurrencyNode : FunctionNode, IStringNode {
        public override Definition Definition => Definition.ReportCurrency;

        public override string ToString() {
            return "ReportCurrency()";
        }
    }
}
