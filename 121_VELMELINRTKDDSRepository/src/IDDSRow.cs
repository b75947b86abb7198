/*
 * Contract for a row with an ID, values read and written by column name, a dirty flag, and a
 * currency for each column.
 */
using System.Collections.Generic;

namespace VELMELIN.RTK.DDS.Repository
{
    public interface IDDSRow
    {
        object this[string index] { get; set; }

        int ID { get; }

        IEnumerable<object> Values { get; }

        bool IsDirty { get; }

        void SetCurrency(string index, int? currencyID);

        int? GetCurrency(string index);
    }
}
