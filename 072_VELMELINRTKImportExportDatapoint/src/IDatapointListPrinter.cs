/*
 * Contract for writing a report's datapoint list onto one worksheet, using each DDS structure
 * paired with the repository that holds its rows.
 */
namespace VELMELIN.RTK.ImportExport.DatapointList.Export
{
    using VELMELIN.RTK.DDS.Repository;
    using VELMELIN.RTK.DDS.Structure.Model;
    using VELMELIN.RTK.ReportRepository;
    using ClosedXML.Excel;
    using System.Collections.Generic;

    public interface IDatapointListPrinter
    {
        void PrintDatapoints(IXLWorksheet worksheet, IReadOnlyDictionary<IDDSStructure, IDDSRepository> ddsStructures, IReport report);
    }
}
