/*
 * Base for reported facts: each carries a context ID and a metric, and subclasses supply the value
 * and the fact type. UID hashes "Value|FactType|Metric|ContextID" and is computed once, on first
 * use; MetricAddressMappingUID hashes the metric alone, so facts of one metric share it across
 * contexts. Equality needs the same runtime type and the same UID.
 */
using VELMELIN.UniqueIdentifierLibrary;
using System;
using System.Collections.Generic;
using System.Numerics;

namespace VELMELIN.RTK.ImportExport.XBRL.Model.Facts {
  public abstract class FactBase : IUniqueIdentifier {
    private Lazy<BigInteger> _uid;
    private Lazy<BigInteger> _metricAddressMappingUID;
    public string ContextID { get; }
    public string Metric { get; }
    public BigInteger UID { get { return _uid.Value; } }
    public BigInteger MetricAddressMappingUID { get { return _metricAddressMappingUID.Value; } }
    public abstract object Value { get; }

    public abstract FactType FactType { get; }

    public FactBase(string contextID, string metric) {
      ContextID = contextID;
      Metric = metric;

      _uid = new Lazy<BigInteger>(this.CalculateUID);
      _metricAddressMappingUID = new Lazy<BigInteger>(this.CalculateMetricAddressMappingUID);
    }

    public override bool Equals(object obj) {
      if (obj == null || GetType() != obj.GetType()) {
        return false;
      }

      return this.UID == (obj as FactBase).UID;
    }

    public override int GetHashCode() {
      return this.UID.GetHashCode();
    }

    /// <summary>
    /// Subclasses may extend this chain; e.g. StringFact("c1","m","x") gives "x|String|m|c1". A
    /// null Value makes ToString throw when UID is first read.
    /// </summary>
    protected virtual IEnumerable<string> GetHashCodeValueChain() {
      var list = new List<string>();

      list.Add(Value.ToString());
      list.Add(this.FactType.ToString());
      list.Add(Metric);
      list.Add(ContextID);

      return list;
    }

    private BigInteger CalculateUID() {
      var valueChain = GetHashCodeValueChain();
      string key = string.Join("|", valueChain);


      var calculator = new HashCodeUtility();
      return calculator.GetBigIntegerHashCode(key);
    }

    private BigInteger CalculateMetricAddressMappingUID() {
      var calculator = new HashCodeUtility();
      // A null Metric makes the encoding step throw when this value is first read.
      return calculator.GetBigIntegerHashCode(Metric);
    }

    public override string ToString() {
      return Metric;
    }
  }
}
