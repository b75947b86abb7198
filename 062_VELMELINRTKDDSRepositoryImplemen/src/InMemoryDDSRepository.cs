/*
 * Keeps the rows of one DDS table in memory and tracks rows removed since the last commit, so they
 * can be read through DeletedRows. A row made by CreateNewRow is not stored until AddRow is
 * called. DeleteRow moves a row from the live list to the deleted list, and AddRow moves it back.
 * CommitChanges empties the deleted list and clears the dirty flag on DDSRow instances, which
 * marks the current state as saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.DDS.Repository.Implementation.InMemory
{
    public class InMemoryDDSRepository : IDDSRepository
    {

        protected readonly List<IDDSRow> _rows;
        protected readonly List<IDDSRow> _deletedRows;
        private readonly IEnumerable<string> _factColumns;
        private readonly IEnumerable<string> _contextColumns;
        private readonly IEnumerable<string> _allColumns;
        private readonly IEnumerable<string> _multiCurrencyColumns;

        public InMemoryDDSRepository(
            IDDSRepositoryCode code,
            IEnumerable<string> factColumns,
            IEnumerable<string> contextColumns,
            IEnumerable<string> multiCurrencyColumns
            )
        {
            Code = code;
            _rows = new List<IDDSRow>();
            _deletedRows = new List<IDDSRow>();
            _factColumns = factColumns;
            _contextColumns = contextColumns;
            // Concat is deferred, so the fact and context sequences are enumerated again each time
            // the columns are read, with fact columns first.
            _allColumns = _factColumns.Concat(_contextColumns);
            _multiCurrencyColumns = multiCurrencyColumns;
        }

        public IDDSRepositoryCode Code { get; private set; }

        public IEnumerable<IDDSRow> Rows
        {
            get
            {
                // Returns the live list, not a copy.
                return _rows;
            }
        }

        public IEnumerable<IDDSRow> DeletedRows
        {
            get
            {
                return _deletedRows;
            }
        }

        public void AddRow(IDDSRow row)
        {
            // Duplicates are not checked; re-adding a deleted row takes it off the deleted list,
            // so it is no longer reported as removed.
            _rows.Add(row);
            if (_deletedRows.Contains(row))
                _deletedRows.Remove(row);
        }

        public virtual void CommitChanges()
        {
            foreach (var row in _rows)
                if (row is DDSRow)
                    (row as DDSRow).IsDirty = false;
            _deletedRows.Clear();
        }

        public IDDSRow CreateNewRow()
        {
            return new DDSRow(_allColumns, _multiCurrencyColumns);
        }

        public void DeleteRow(IDDSRow row)
        {
            // A row that is not in the live list, including one already deleted, throws
            // RowNotFoundException.
            if (_rows.Contains(row))
            {
                _rows.Remove(row);
                if (!_deletedRows.Contains(row))
                    _deletedRows.Add(row);
            }
            else
                throw new VELMELIN.RTK.DDS.Repository.Exception.RowNotFoundException();
        }

        public IEnumerable<string> GetColums()
        {
            return _allColumns;
        }

        public IEnumerable<string> GetContextColumns()
        {
            return _contextColumns;
        }

        public IEnumerable<string> GetFactColumns()
        {
            return _factColumns;
        }

        public IEnumerable<string> GetMultiCurrencyColumns() => _multiCurrencyColumns;
    }
}
