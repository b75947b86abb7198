/*
 * Declares a contract that works on a workbook, given a read-only map from each DDS structure to a
 * repository.
 */
using System.Collections.Generic;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Exporters;

public interface ITableOfContentBuilder
{
    void Build(IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsStructure, IXLWorkbook workbook);
}
