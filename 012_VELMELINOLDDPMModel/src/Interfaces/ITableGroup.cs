/*
 * Settable collections of tables and of nested table groups, so groups can contain groups.
 */
using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model.Interfaces
{
    public interface ITableGroup
    {
        IEnumerable<Table> Tables { get; set; }

        IEnumerable<TableGroup> TableGroups { get; set; }
    }
}
