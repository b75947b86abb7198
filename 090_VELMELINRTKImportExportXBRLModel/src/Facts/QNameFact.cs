
/*
 * A string fact that reports its fact type as QName and passes its context ID, metric and value to
 * the string fact base.
 */
namespace VELMELIN.RTK.ImportExport.XBRL.Model.Facts
{
    public class QNameFact : StringFact
    {
        public QNameFact(string contextID, string metric, string value)
            : base(contextID, metric, value)
        {

        }

        public override FactType FactType => FactType.QName;
        

    }
}
