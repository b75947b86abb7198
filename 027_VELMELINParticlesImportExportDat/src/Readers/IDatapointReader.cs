/*
 * Declares a contract that reads datapoints from a worksheet into the given table repositories.
 */
using VELMELIN.Particles.DDS.Repository;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.Readers
{
    public interface IDatapointReader
    {
        void ReadDatapoints(IXLWorksheet worksheet, IEnumerable<IDdsRepository> ddsRepositories);
    }
}
