/*
 * Declares a check, for one table, of whether a repository row is unique across the given context
 * columns.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.Readers.Helpers
{
    public interface IContextUniqnesHelper
    {
        bool IsContextUnique(TableCode tableCode, IEnumerable<IDdsContextColumn> contextColumns, IDdsRepositoryRow ddsRow);
    }
}
