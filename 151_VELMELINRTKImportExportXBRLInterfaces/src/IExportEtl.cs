using System.Collections.Generic;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Factory;

namespace VELMELIN.RTK.ImportExport.XBRL.Interfaces
{
    /// <summary>
    /// Reads the DDS repositories of a report and fills the context and fact factories.
    /// </summary>
    public interface IExportEtl
    {
        void PerformExportEtl(IContextFactory contextFactory, IFactFactory factFactory, IReadOnlyDictionary<IDDSStructure, IDDSRepository> repositories);
    }
}
