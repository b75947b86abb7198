/*
 * Loads the table and column code pairs from T__MultiCurrencyColumn once, when the object is
 * constructed, and answers whether a given pair is in that set. Each pair is kept as its two codes
 * joined with no separator, and lookups join the arguments the same way.
 */
namespace VELMELIN.RTK.DDS.Structure.Builder
{
    using VELMELIN.DAL.Connector;
    using RTK.DDS.Structure.Fabric;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public sealed class MultiCurrencyHelper : IMultiCurrencyHelper
    {
        private const string QUERY = "SELECT * FROM T__MultiCurrencyColumn;";

        private IEnumerable<string> _cache;

        public MultiCurrencyHelper(IDatabase database)
        {
            try
            {
                using (var reader = database.ExecuteReader(QUERY))
                {
                    var cache = new HashSet<string>();
                    while (reader.Read())
                        cache.Add(GetString(reader[0]) + GetString(reader[1]));
                    _cache = cache;
                }
            }
            catch (Exception ex)
            {
                // A failed load does not throw. It is kept in StartupException, and the cache
                // becomes empty, so every lookup then returns false.
                this.StartupException = ex;
                _cache = Enumerable.Empty<string>();
            }
        }

        private string GetString(object value)
        {
            if (value is DBNull || value == null)
                return string.Empty;

            string strVal = value as string;
            if (strVal != null)
                return strVal;

            return value.ToString();
        }

        public Exception StartupException { get; }

        public bool IsMultiCurrency(string tableCode, string columnCode)
        {
            // For example, table "T1" with column "0010" looks up "T10010".
            return _cache.Contains(tableCode + columnCode);
        }
    }
}
