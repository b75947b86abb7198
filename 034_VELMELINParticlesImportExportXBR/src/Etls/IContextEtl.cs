/*
 * Declares one operation that takes a repository row, a sequence of DDS context columns and a
 * split context, and returns nothing.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using System.Collections.Generic;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls
{
    public interface IContextEtl
    {
        void ImportContext(IDdsRepositoryRow ddsRepositoryRow, IEnumerable<IDdsContextColumn> contextColumns, SplittedContext splitedContext);
    }
}
