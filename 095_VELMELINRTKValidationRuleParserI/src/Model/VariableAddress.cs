/*
 * Models header addresses of rule variables, each tied to a header orientation. An enumeration
 * address splits its text parts into single and range addresses, keeps them in input order, and
 * exposes each kind through a filtered view.
 */
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.Validation.RuleParser.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public abstract class VariableAddress : IVariableAddress
    {
        public VariableAddress(HeaderOrientation orientation)
        {
            Orientation = orientation;
        }

        public HeaderOrientation Orientation { get; }
    }

    public class VariableEnumerationAddress : VariableAddress
    {
        private IEnumerable<VariablePartialEnumerationAddress> _addresses;

        /// <summary>
        /// A part that contains a dash, such as "A - C", becomes a range from "A" to "C" with both
        /// ends trimmed. Any other part becomes one trimmed single address. Only the text before
        /// the first dash and the text between the first and second dash are used.
        /// </summary>
        public VariableEnumerationAddress(HeaderOrientation orientation, params string[] parts) : base(orientation)
        {
            var list = new List<VariablePartialEnumerationAddress>();
            foreach(var p in parts)
            {
                if(p.Contains('-'))
                {
                    var r = p.Split('-');
                    list.Add(new VariableRangeAddress(orientation, r[0].Trim(), r[1].Trim()));
                }
                else
                {
                    list.Add(new VariableSingleAddress(orientation, p.Trim()));
                }
            }

            _addresses = list;
        }

        /// <summary>
        /// Filters by runtime type and keeps input order, so parts "A", "B-C", "D" yield singles A
        /// and D.
        /// </summary>
        public IEnumerable<VariableSingleAddress> SingleAddresses => _addresses.Where(a => a is VariableSingleAddress).Cast<VariableSingleAddress>();

        public IEnumerable<VariableRangeAddress> RangeAddresses => _addresses.Where(a => a is VariableRangeAddress).Cast<VariableRangeAddress>();
        public override string ToString()
        {
            // Each part prints with its own ToString, and the results are joined with ";" and no
            // spaces.
            return string.Join(";", _addresses.Select(a => a.ToString()));
        }
    }
}
