/*
 * Read-only access to the collected facts, as a plain sequence.
 */
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;

namespace VELMELIN.Particles.ImportExport.XBRL.Common
{
    public interface IFactProvider
    {
        IEnumerable<FactBase> Facts { get; }
    }
}
