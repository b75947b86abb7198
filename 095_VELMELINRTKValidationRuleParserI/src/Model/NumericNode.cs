/*
 * Holds a decimal literal of a rule expression and prints it in a fixed format.
 */
using System.Globalization;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class NumericNode : Node, INumericNode
    {
        public NumericNode(decimal number)
        {
            Value = number;
        }

        public decimal Value { get; }

        public override Definition Definition => Definition.Number;

        public override string ToString()
        {
            // A fresh NumberFormatInfo with "." as the decimal separator keeps the output the same
            // under any current culture; 3.50m prints as "3.50".
            NumberFormatInfo fmt = new NumberFormatInfo();
            fmt.NumberDecimalSeparator = ".";
            return Value.ToString(fmt);
        }
    }
}
