/*
 * A read-only address made of an integer table id, a column name and a sequence of
 * dimension-member entries.
 */
using System.Collections.Generic;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping.Model
{
    public interface IAddress
    {
        int TableId { get; }

        string ColumnName { get; }

        IEnumerable<IDimensionMembers> DimensionMembers { get; }
    }
}
