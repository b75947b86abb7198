/*
 * Declares selection of the decimals rule that applies to a given report.
 */
using VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers.Decimals;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers
{
    public interface IDecimalResolverFactory
    {
        IDecimalResolver GetDecimalResolver(IReport report);
    }
}
