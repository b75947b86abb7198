/*
 * Declares how the unit QName of a fact is picked from its row, column and report.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers
{
    public interface ICurrencyResolver
    {
        QName ResolveCurrency(IDdsRepositoryRow row, IDdsFactColumn factColumn, IReport report);
    }
}
