/*
 * Contract for printing datapoints from DDS repositories onto one worksheet.
 */
using VELMELIN.Particles.DDS.Repository;
using ClosedXML.Excel;

namespace VELMELIN.Particles.ImportExport.DatapointList.Export
{
	public interface IDatapointListPrinter
	{
		void PrintDatapoints(IXLWorksheet worksheet, IEnumerable<IDdsRepository> ddsRepositories);
	}
}
