/*
 * Contract for filling the sheet row at rowID for one DDS column, given its optional index.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.DatapointList.Export.ExportHelpers
{
	public interface ICommonColumnsPrinter
	{
		void PopulateCommonColumns(IXLWorksheet worksheet, int? rowIndex, int rowID, IDdsRepository repository, IDdsRepositoryRow ddsRow, IDdsColumn column);
	}
}
