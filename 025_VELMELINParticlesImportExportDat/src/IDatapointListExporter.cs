/*
 * Contract for writing a report and its DDS repositories to an output stream.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.DatapointList.Export
{
	public interface IDatapointListExporter
	{
		void Export(IReport report, IEnumerable<IDdsRepository> ddsRepositories, Stream output);
	}
}
