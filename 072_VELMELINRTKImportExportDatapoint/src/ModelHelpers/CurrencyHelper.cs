/*
 * Reads the currency mapping view once, in the constructor, into an ID-to-label cache. Rows with a
 * null currency are excluded. Later lookups only read the cache.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ModelHelpers
{
    using VELMELIN.DAL.Connector;
    using System.Collections.Generic;
    using System.Data;

    public sealed class CurrencyHelper : ICurrencyHelper
    {
        private readonly IReadOnlyDictionary<int, string> _cache;

        public CurrencyHelper(IDatabase database)
        {
            Dictionary<int, string> dictionary = new Dictionary<int, string>();

            using (IDataReader dataReader = database.ExecuteReader($"SELECT * FROM vwMemberCurrencyMapping WHERE Currency IS NOT NULL"))
            {
                // Column 0 is read as the int ID and column 1 as the label, so the view's column
                // order matters. A repeated ID makes Add throw.
                while (dataReader.Read())
                    dictionary.Add(dataReader.GetInt32(0), dataReader.GetString(1));
            }

            _cache = dictionary;
        }

        public string GetCurrencyLabel(int currencyID)
        {
            // An ID missing from the view throws KeyNotFoundException.
            return _cache[currencyID];
        }
    }
}
