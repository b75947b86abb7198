/*
 * Numbers rows consecutively from 1, giving a number only to structures with context columns;
 * others get null and leave the counter unchanged.
 */
using System.Linq;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.DatapointList.Export.ExportHelpers
{
    public sealed class RowIndexProvider : IRowIndexProvider
    {
        private int rowIndex;

        public RowIndexProvider()
        {
            this.Reset();
        }

        public void Reset()
        {
            rowIndex = 1;
        }

        public int? GetNextIndex(IDdsStructure ddsStructure)
        {
            if (ddsStructure.ContextColumns.Any())
                return this.rowIndex++;

            return null;
        }
    }
}
