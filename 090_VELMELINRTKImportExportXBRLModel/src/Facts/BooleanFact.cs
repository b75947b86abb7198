/*
 * Fact holding a boolean; its UID key begins with "True" or "False" from the value's ToString.
 */
namespace VELMELIN.RTK.ImportExport.XBRL.Model.Facts
{
    public class BooleanFact : FactBase
    {
        private bool _value;
        public BooleanFact(string contextID, string metric, bool value) : base(contextID, metric)
        {
            _value = value;
        }

        public override FactType FactType => FactType.Boolean;

        public override object Value => _value;
    }
}
