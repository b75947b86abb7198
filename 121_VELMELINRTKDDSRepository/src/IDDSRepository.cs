/*
 * Contract for a repository identified by a code: it exposes its rows, creates, adds and deletes
 * rows, commits changes, and lists its columns, split into context, fact and multi-currency
 * groups.
 */
using System.Collections.Generic;

namespace VELMELIN.RTK.DDS.Repository
{
    public interface IDDSRepository
    {
        IDDSRepositoryCode Code { get; }

        IEnumerable<IDDSRow> Rows { get; }

        IDDSRow CreateNewRow();

        void AddRow(IDDSRow row);

        void DeleteRow(IDDSRow row);

        void CommitChanges();

        /// <summary>
        /// The name GetColums is part of the contract, so implementers must use it exactly as
        /// written.
        /// </summary>
        IEnumerable<string> GetColums();

        IEnumerable<string> GetContextColumns();

        IEnumerable<string> GetFactColumns();

        IEnumerable<string> GetMultiCurrencyColumns();
    }
}
