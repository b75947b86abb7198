/*
 * Declares a contract that splits a worksheet's rows into groups per table repository, after
 * skipping a number of leading rows.
 */
using VELMELIN.Particles.DDS.Repository;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.ExcelHelpers
{
    public interface IRowGroupingHelper
    {
        IReadOnlyDictionary<IDdsRepository, IEnumerable<IEnumerable<IXLRow>>> GroupByTable(IXLWorksheet worksheet, IEnumerable<IDdsRepository> ddsRepositories, int skipRows = 1);
    }
}
