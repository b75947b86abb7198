/*
 * Contract for reading datapoints from a worksheet into repositories, each paired with its
 * structure in the mapping.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using ClosedXML.Excel;
using System.Collections.Generic;

namespace VELMELIN.RTK.ImportExport.DatapointList.Import.Readers
{
    public interface IDatapointReader
    {
        void ReadDatapoints(IXLWorksheet worksheet, IDictionary<IDDSStructure, IDDSRepository> ddsMapping);
    }
}
