/*
 * Contract that answers, for a table code, some context column names and a row, whether that
 * context is unique.
 */
using VELMELIN.RTK.DDS.Repository;
using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.Readers.Helpers
{
    public interface IContextUniqnesHelper
    {
        bool IsContextUnique(string tableCode, IEnumerable<string> contextColumns, IDDSRow ddsRow);
    }
}
