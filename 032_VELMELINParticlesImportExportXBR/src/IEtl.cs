/*
 * Declares a single step that reads a set of DDS repositories for one report and returns the
 * context and fact providers built from them.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.ImportExport.XBRL.Common;
using VELMELIN.Particles.ImportExport.XBRL.Model;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XBRL.Export
{
    public interface IEtl
    {
        (IContextProvider, IFactProvider) Perform(IEnumerable<IDdsRepository> repositories, IReport report);
    }
}
