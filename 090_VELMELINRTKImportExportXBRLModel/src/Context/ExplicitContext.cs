/*
 * Models an explicit context element that pairs a dimension with a value; it always reports itself
 * as non-null.
 */
using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.XBRL.Model.Context
{
    public class ExplicitContext : ContextElement
    {
        public ExplicitContext(string dimension, string value) :
            base(dimension, value)
        {

        }

        public override ContextType ContextType => ContextType.Explicit;

        public override bool IsNull => false;

        internal override IEnumerable<string> GetContextAddressMappingValueChain()
        {
            // The address mapping chain always has two entries, the dimension first and then its
            // value.
            return new List<string>() { Dimension, Value };
        }

    }
}
