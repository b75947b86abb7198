/*
 * Declares one method that returns a DDS repository row for a split context within a given
 * repository.
 */
using VELMELIN.Particles.DDS.Repository;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls
{
    public interface IContextRowMapper
    {
        IDdsRepositoryRow GetDdsRepositoryRow(SplittedContext  splittedContext, IDdsRepository ddsRepository);
    }
}
