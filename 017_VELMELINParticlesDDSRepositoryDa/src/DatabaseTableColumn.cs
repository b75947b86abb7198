/*
 * Names a database table and column and carries the numeric id of that table.
 */
using System.Text.RegularExpressions;

namespace VELMELIN.Particles.DDS.Repository.Database
{
    public readonly record struct DatabaseTableColumn
    {
        public DatabaseTableColumn(string table, string column)
        {
            Table = table;
            Column = column;
            // The id is the run of digits after a T__ prefix and at most one character from the
            // A-z range, so T__A12 gives 12. A name without such digits leaves the group empty,
            // and the conversion throws.
            TableId = Convert.ToInt32(Regex.Match(Table, @"(?<=T__[A-z]{0,1})(?<tableId>[0-9]+)").Groups["tableId"].Value);
        }
        public DatabaseTableColumn(string table, string column, int tableId)
        {
            Table = table;
            Column = column;
            TableId = tableId;
        }

        public int TableId { get; }
        public string Table { get; }
        public string Column { get; }
    }
}
