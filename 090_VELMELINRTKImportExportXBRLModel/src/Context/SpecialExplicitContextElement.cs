/*
 * Takes an explicit context's dimension and value; its address-mapping chain holds only the
 * dimension, so the value is ignored there.
 */
using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.XBRL.Model.Context {
  public class SpecialExplicitContextElement : ExplicitContext {
    public SpecialExplicitContextElement(ExplicitContext explicitContext)
      : base(explicitContext.Dimension, explicitContext.Value) {
    }

    internal override IEnumerable<string> GetContextAddressMappingValueChain() {
      return new List<string>() { Dimension };
    }
  }
}
