/*
 * Typed context element whose IsNull flag is fixed at construction; address mapping uses only the
 * dimension, so ("a","1") and ("a","2") map alike.
 */
using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.XBRL.Model.Context {
  public class TypedContext : ContextElement {
    public TypedContext(string dimension, string value, bool isNull = false) : base(dimension, value) {
      IsNull = isNull;
    }

    public override ContextType ContextType => ContextType.Typed;

    public override bool IsNull { get; }

    internal override IEnumerable<string> GetContextAddressMappingValueChain() {
      return new List<string>() { Dimension };
    }
  }
}
