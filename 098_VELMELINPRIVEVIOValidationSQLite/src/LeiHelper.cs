namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.LEI
{
    public class LeiHelper
    {
        // If file contains full string with LEI/123456
        // then we have to strip the "LEI/" 
        // otherwhile we take the 20 length string, because then it is only the LEI
        public string GetLei(string value)
        {
            // Every occurrence of "LEI/" is removed, not just a leading prefix; null passes
            // through unchanged.
            if (value != null && value.Length != 20)
            {
                return value.Replace("LEI/", "");
            }

            return value;
        }
    }
}
