/*
 * Declares a sink that accepts FactBase instances one at a time and exposes them through an
 * IFactProvider.
 */
using VELMELIN.Particles.ImportExport.XBRL.Common;
using VELMELIN.Particles.ImportExport.XBRL.Model;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;

namespace VELMELIN.Particles.ImportExport.XBRL.Export
{
    public interface IFactFactory
    {
        IFactProvider FactProvider { get; }

        void AddFact(FactBase fact);
    }
}
