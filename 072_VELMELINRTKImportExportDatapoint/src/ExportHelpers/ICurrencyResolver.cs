/*
 * Declares a lookup that returns a currency string for a fact column, a row and a report.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ReportRepository;

namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ExportHelpers
{
    public interface ICurrencyResolver
    {
        string GetCurrency(IDDSFactColumn factColumn, IDDSRow ddsRow, IReport report);
    }
}
