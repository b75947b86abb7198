/*
 * Declares the single entry point that runs over a set of DDS repositories, taking facts and
 * contexts from the two given providers.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.ImportExport.XBRL.Common;
using System.Collections.Generic;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls
{
    public interface IEtl
    {
        void Execute(IEnumerable<IDdsRepository> repositories, IFactProvider factProvider, IContextProvider contextProvider);
    }
}
