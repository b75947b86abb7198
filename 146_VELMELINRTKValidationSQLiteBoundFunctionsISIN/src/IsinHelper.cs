namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.ISIN
{
    public class IsinHelper
    {
        // If file contains full string with ISIN/XS1234567890
        // then we have to strip the "ISIN/"
        // otherwhile we take the 12 length string, because then it is only the ISIN
        public string GetIsin(string value)
        {
            if (value != null && value.Length != 12)
            {
                return value.Replace("ISIN/", "");
            }

            return value;
        }
    }
}
