/*
 * Fact holding a DateTime; its UID key uses the value's ToString, which follows the current
 * culture.
 */
using System;

namespace VELMELIN.RTK.ImportExport.XBRL.Model.Facts {
  public class DateFact : FactBase {
    private DateTime _value;

    public DateFact(string contextID, string metric, DateTime value)
      : base(contextID, metric) {
      _value = value;
    }

    public override FactType FactType => FactType.Date;
    public override object Value => _value;
  }
}
