/*
 * Declares conversion of one column value in a row into a fact for a context id, or null.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers
{
    public interface IFactResolver
    {
        FactBase? ResolveFact(IDdsFactColumn factColumn, IDdsRepositoryRow row, string contextId, IReport report);
    }
}
