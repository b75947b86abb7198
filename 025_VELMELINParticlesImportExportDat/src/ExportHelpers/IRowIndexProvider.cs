/*
 * Supplies per-row datapoint indexes, possibly null, that can be restarted through Reset.
 */
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.DatapointList.Export.ExportHelpers
{
	public interface IRowIndexProvider
	{
		int? GetNextIndex(IDdsStructure ddsStructure);
		void Reset();
	}
}
