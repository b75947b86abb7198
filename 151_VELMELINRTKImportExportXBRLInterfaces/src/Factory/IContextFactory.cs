using VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;

namespace VELMELIN.RTK.ImportExport.XBRL.Interfaces.Factory
{
    /// <summary>
    /// Collects contexts and names them; the provider holds what was added.
    /// </summary>
    public interface IContextFactory
    {
        IContextProvider ContextProvider { get; }

        void AddContext(Context context);
    }
}
