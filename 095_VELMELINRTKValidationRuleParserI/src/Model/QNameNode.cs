using System.Linq;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    /// <summary>
    /// Provides the model required to parse a QName: [xbrli:unit].
    /// </summary>
    public class QNameNode :
        Node,
        IQNameNode
    {
        #region Constructors

        /// <summary>
        /// Converts a Qualified Name to it's model representation.
        /// QNames must be surrounded with [] and can either be
        /// namespace prefixed, [xbrli:unit], or not namespaced, [ProfitLoss]
        /// </summary>
        public QNameNode(string qname)
        {
            // Surround with square brackets
            this.Value = $"[{qname}]";

            // QName is namespaced with prefix 
            if (qname.Contains(':'))
            {
                // The split is at the first colon, so "a:b:c" gives Prefix "a" and Suffix "b:c".
                var inx = qname.IndexOf(':');

                this.Prefix = qname.Substring(0, inx);
                this.Suffix = qname.Substring(inx + 1);
            }
            // QName is not namespaced
            else
            {
                // Without a colon, Prefix is empty and Suffix is the whole name, e.g.
                // "ProfitLoss".
                this.Prefix = string.Empty;
                this.Suffix = qname;
            }
        }

        #endregion

        #region IQNameNode
        public string Prefix { get; }
        public string Suffix { get; }
        /// <summary>
        /// Holds the bracketed form, e.g. "xbrli:unit" becomes "[xbrli:unit]", which is what
        /// ToString returns. A null qname throws when Contains is called.
        /// </summary>
        public string Value { get; }

        #endregion

        #region INode

        public override Definition Definition => Definition.QNAME;

        #endregion

        #region Object Overrides

        public override string ToString() => this.Value;

        #endregion
    }
}
