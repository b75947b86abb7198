using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider;

namespace VELMELIN.RTK.ImportExport.XBRL.Interfaces.Factory
{
    /// <summary>
    /// Collects facts; the provider holds what was added.
    /// </summary>
    public interface IFactFactory
    {
        IFactProvider FactProvider { get; }
    }
}
