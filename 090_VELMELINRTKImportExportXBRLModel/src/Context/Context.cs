/*
 * Groups context elements and derives two cached 128-bit identifiers from them: UID from each
 * element's type, dimension and value, and ContextAddressMappingUID from each element's own
 * mapping chain. Both sort the elements by Dimension first, so the input order never changes the
 * result, and both are computed only on first access. Equality and hashing rest solely on UID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using VELMELIN.UniqueIdentifierLibrary;

namespace VELMELIN.RTK.ImportExport.XBRL.Model.Context {
  public class Context : IUniqueIdentifier {
    private Lazy<BigInteger> _uid;
    private Lazy<BigInteger> _contextAddressMappingUID;
    public IEnumerable<ContextElement> Elements { get; }

    public BigInteger UID { get { return _uid.Value; } }
    public BigInteger ContextAddressMappingUID { get { return _contextAddressMappingUID.Value; } }

    public Context(IEnumerable<ContextElement> elements) {
      Elements = elements;

      // Lazy defers reading Elements until UID is first requested; e.g. TypedContext("b","2") and
      // TypedContext("a","1") give the key "Typed|a|1|Typed|b|2".
      _uid = new Lazy<BigInteger>(this.CalculateUID);
      _contextAddressMappingUID = new Lazy<BigInteger>(this.CalculateContextAddressMappingUID);
    }

    public Context(ContextElement element)
      : this(new List<ContextElement>() { element }) {
    }

    public override bool Equals(object obj) {
      if (obj == null || GetType() != obj.GetType()) {
        return false;
      }

      return this.UID == (obj as Context).UID;
    }

    public override int GetHashCode() {
      return this.UID.GetHashCode();
    }

    private BigInteger CalculateUID() {
      var valueChain = Elements.OrderBy(x => x.Dimension)
          .Select(x => string.Join("|", x.GetHashCodeValueChain()));
      string key = string.Join("|", valueChain);

      var calculator = new HashCodeUtility();
      return calculator.GetBigIntegerHashCode(key);
    }

    private BigInteger CalculateContextAddressMappingUID() {
      var valueChain = Elements.OrderBy(x => x.Dimension)
          .Select(x => string.Join("|", x.GetContextAddressMappingValueChain()));
      string key = string.Join("|", valueChain);

      var calculator = new HashCodeUtility();
      return calculator.GetBigIntegerHashCode(key);
    }
  }
}
