/*
 * Base for one dimension/value pair of a context, with a cached UID hashed from the key
 * "ContextType|Dimension|Value". Subclasses supply the type, the null flag and the chain used for
 * address mapping. Equality needs the same runtime type as well as the same UID, so two subclasses
 * holding identical values are unequal.
 */
using VELMELIN.UniqueIdentifierLibrary;
using System;
using System.Collections.Generic;
using System.Numerics;

namespace VELMELIN.RTK.ImportExport.XBRL.Model.Context {
  public abstract class ContextElement : IUniqueIdentifier {
    private Lazy<BigInteger> _uid;

    public string Dimension { get; }

    public string Value { get; }

    public abstract ContextType ContextType { get; }

    public BigInteger UID { get { return _uid.Value; } }

    public abstract bool IsNull { get; }

    public ContextElement(string dimension, string value) {
      Dimension = dimension;
      Value = value;

      _uid = new Lazy<BigInteger>(this.CalculateIdentifier);
    }

    public override bool Equals(object obj) {
      if (obj == null || GetType() != obj.GetType()) {
        return false;
      }

      return this.UID == (obj as ContextElement).UID;
    }

    public override int GetHashCode() {
      return this.UID.GetHashCode();
    }

    public override string ToString() {
      return Dimension + "(" + Value + ")";
    }

    private BigInteger CalculateIdentifier() {
      var valueChain = GetHashCodeValueChain();

      var key = string.Join("|", valueChain);

      var calculator = new HashCodeUtility();
      return calculator.GetBigIntegerHashCode(key);
    }

    internal IEnumerable<string> GetHashCodeValueChain() {
      // string.Join treats a null Dimension or Value as empty, so null and "" give the same key;
      // IsNull is not part of it.
      return new List<string>() { ContextType.ToString(), Dimension, Value };
    }

    internal abstract IEnumerable<string> GetContextAddressMappingValueChain();
  }
}
