/*
 * Holds one row as a map from column name to value, fixed when the row is built, plus a separate
 * currency ID for each multi-currency column. Any successful write of a value or a currency marks
 * the row dirty. Reading or writing a column the row does not have throws instead of adding that
 * column. Until the repository assigns an internal ID, the row reports an ID taken from a new
 * Guid's hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.DDS.Repository.Implementation.InMemory
{
    public class DDSRow : IDDSRow
    {
        private readonly Dictionary<string, object> _values;
        private readonly Dictionary<string, int?> _currencies;
        private readonly int _dummyID;
        public DDSRow(IEnumerable<string> columns, IEnumerable<string> multiCurrencyColumns)
        {
            _values = new Dictionary<string, object>();
            // Every column starts as null, and a repeated column name makes Add throw, so column
            // names must be unique.
            foreach (var col in columns)
                _values.Add(col, null);
            InternalID = null;
            // Fixed for this instance, so an unsaved row keeps the same ID until InternalID is
            // set.
            _dummyID = Guid.NewGuid().GetHashCode();
            // Currency keys are built separately from the value columns, so a name may appear here
            // without being a value column; every currency starts unset.
            _currencies = multiCurrencyColumns.ToDictionary(x => x, x => default(int?));
        }

        public object this[string index]
        {
            get
            {
                if (_values.ContainsKey(index))
                    return _values[index];
                throw new VELMELIN.RTK.DDS.Repository.Exception.ColumnNotFoundException(index);
            }

            set
            {
                if (_values.ContainsKey(index))
                {
                    _values[index] = value;
                    // Set even when the new value equals the old one.
                    IsDirty = true;
                }
                else
                    throw new VELMELIN.RTK.DDS.Repository.Exception.ColumnNotFoundException(index);
            }
        }

        internal int? InternalID { get; set; }

        public int ID
        {
            get
            {
                return InternalID ?? _dummyID;
            }
        }

        public bool IsDirty { get; internal set; }

        public IEnumerable<object> Values
        {
            get
            {
                return _values.Values;
            }
        }

        public void SetCurrency(string index, int? currencyID)
        {
            if (_currencies.ContainsKey(index))
            {
                _currencies[index] = currencyID;
                IsDirty = true;
            }
            else
                throw new VELMELIN.RTK.DDS.Repository.Exception.ColumnDoesNotSupportMultiCurrency(index);
        }

        public int? GetCurrency(string index)
        {
            if (_currencies.ContainsKey(index))
                return _currencies[index];
            throw new VELMELIN.RTK.DDS.Repository.Exception.ColumnDoesNotSupportMultiCurrency(index);
        }
    }
}
