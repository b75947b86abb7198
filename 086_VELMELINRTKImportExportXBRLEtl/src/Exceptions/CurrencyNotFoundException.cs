/*
 * Exception for a failed lookup between a member ID and its currency, in either direction, naming
 * the value that was looked up.
 */
namespace VELMELIN.RTK.ImportExport.XBRL.Etl.Exceptions
{
    public class CurrencyNotFoundException : System.Exception
    {
        public CurrencyNotFoundException(int memberID)
            : base($"Unable to find currency for member {memberID}")
        { }

        public CurrencyNotFoundException(string currency)
            : base($"Unable to find member ID coresponding to currency {currency}")
        { }
    }
}
