/*
 * Numeric fact that also carries decimals and a unit, both appended to the UID key.
 */
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.ImportExport.XBRL.Model.Facts {
  public class NumberFact : FactBase {
    public NumberFact(string contextID, string metric, object value, int @decimal, string unit)
      : base(contextID, metric) {
      Value = value;
      Decimal = @decimal;
      Unit = unit;
    }

    public override object Value { get; }
    public int Decimal { get; }
    public string Unit { get; }
    public override FactType FactType => FactType.Number;

    /// <summary>
    /// E.g. value 1000, decimals 2, unit "EUR", metric "m" and context "c1" give the key
    /// "1000|Number|m|c1|2|EUR".
    /// </summary>
    protected override IEnumerable<string> GetHashCodeValueChain() {
      return base.GetHashCodeValueChain().Concat(new List<string> {
        Decimal.ToString(),
        Unit
      });
    }
  }
}
