/*
 * Fact holding text; its UID key uses the string itself, and a null string throws when UID is
 * computed.
 */
namespace VELMELIN.RTK.ImportExport.XBRL.Model.Facts
{
    public class StringFact : FactBase
    {
        private string _value;
        public StringFact(string contextID, string metric, string value) : base(contextID, metric)
        {
            _value = value;
        }

        public override FactType FactType => FactType.String;

        public override object Value => _value;
    }
}
