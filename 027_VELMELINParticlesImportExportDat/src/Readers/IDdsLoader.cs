/*
 * Declares a contract that fills one repository row from a group of worksheet rows.
 */
using VELMELIN.Particles.DDS.Repository;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.Readers
{
    public interface IDdsLoader
    {
        void FillDdsRow(IDdsRepositoryRow ddsRow, IEnumerable<IXLRow> rowGroup);
    }
}
