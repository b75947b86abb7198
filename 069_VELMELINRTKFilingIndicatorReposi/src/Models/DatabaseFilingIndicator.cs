/*
 * Holds one stored dFilingIndicator row and turns it into a reported filing indicator for the
 * matching table, named by that table's "FI" external code.
 */
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.FilingIndicatorRepository.SQLite.Models
{
    internal class DatabaseFilingIndicator
    {
        public DatabaseFilingIndicator(int tableID, bool filled)
        {
            TableID = tableID;
            Filled = filled;
        }

        public int TableID { get; }
        public bool Filled { get; }

        public IFilingIndicator GetFilingIndicator(ITable table)
        {
            return new FilingIndicator(table.ExternalCodes["FI"], true, Filled, table);
        }
    }
}
