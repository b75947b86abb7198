/*
 * Declares the contract that splits a worksheet's used rows into row groups per repository, after
 * skipping a given number of leading rows.
 */
using VELMELIN.RTK.DDS.Repository;
using ClosedXML.Excel;
using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.ExcelHelpers
{
    public interface IRowGroupingHelper
    {
        IReadOnlyDictionary<IDDSRepository, IEnumerable<IEnumerable<IXLRow>>> GroupByTable(IXLWorksheet worksheet, IEnumerable<IDDSRepository> ddsRepositories, int skipRows = 1);
    }
}
